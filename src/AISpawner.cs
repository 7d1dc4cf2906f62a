/*
 * Creates enemies at points hidden from the Camera on this same object, and hands despawned
 * enemies to a distance-checking marker. SpawnAI and SpawnAIV3List use the first off-screen point
 * in a list, and fall back to SpawnAINoSpawnObject, which tries random points around the spawner.
 */
using UnityEngine;
using System.Collections.Generic;

public class AISpawner : MonoBehaviour {

	public static AISpawner instance;
	public List<Transform> spawnObjectList;
	public List<Vector3> spawnPointList;
	private Transform myTransform;
	private Transform playerTransform;
	private Camera mainC;
	private RaycastHit hitInf;


	public void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		myTransform = transform;
		playerTransform = FindObjectOfType<PlayerHealth>().gameObject.transform;
		mainC = GetComponent<Camera>();
		foreach(GameObject g in GameObject.FindGameObjectsWithTag("SpawnObject"))
		{
			spawnObjectList.Add(g.transform);
		}
	}


    #region Srawners

	public GameObject SpawnAI(GameObject spawnObject)
	{
		foreach(Vector3 v3 in spawnPointList)
		{
			Vector3 screenP = mainC.WorldToViewportPoint(v3);
			// A point counts as visible when it is in front of the camera and its viewport x and y
			// lie between 0 and 1.1. So (1.05, 0.5, 10) is visible, while (1.2, 0.5, 10) and
			// anything behind the camera are not.
			bool isVisible = (screenP.z > 0 && screenP.x > 0f && screenP.x < 1.1f && screenP.y > 0f && screenP.y < 1.1f);
			if(!isVisible)
			{
				return Instantiate(spawnObject, v3, Quaternion.identity);
			}
		}
		return SpawnAINoSpawnObject(spawnObject);
	}
	public GameObject SpawnAIV3List(GameObject spawnObject, List<Vector3> v3List)
	{
		foreach(Vector3 v3 in v3List)
		{
			Vector3 screenP = mainC.WorldToViewportPoint(v3);
			bool isVisible = (screenP.z > 0 && screenP.x > 0f && screenP.x < 1.1f && screenP.y > 0f && screenP.y < 1.1f);
			if(!isVisible)
			{
				return Instantiate(spawnObject, v3, Quaternion.identity);
			}
		}
		return SpawnAINoSpawnObject(spawnObject);
	}




	public GameObject SpawnAINoSpawnObject(GameObject spawnObject)// нету свободных точек спавна, спавним у игрока за сценой
	{
		Debug.Log("NoSpawnObject");
		bool b = false;
		int i = 0;
		Vector3 spawnPoint = new Vector3();
		// Tries up to 50 random points. Each needs an off-screen position and a linecast to 1 unit
		// above the player whose first hit is tagged Player or Enemy. On the 51st pass the enemy
		// is placed at the spawner itself.
		while(!b)
		{
			i++;
			if(i > 50)
			{
				GameObject go = Instantiate(spawnObject, myTransform.position, myTransform.rotation);
				Debug.Log("!!!", go);
				return go;
			}
			spawnPoint = myTransform.position + RandomV3(10);
			if(Physics.Linecast(spawnPoint, playerTransform.position + Vector3.up, out hitInf))
			{
				if(hitInf.collider.gameObject.tag == "Player" || hitInf.collider.gameObject.tag == "Enemy")
				{
					Vector3 screenP = mainC.WorldToViewportPoint(spawnPoint);
					bool isVisible = (screenP.z > 0 && screenP.x > 0f && screenP.x < 1.1f && screenP.y > 0f && screenP.y < 1.1f);
					if(!isVisible)
					{
						b = true;
						Debug.Log("s" + i.ToString());
					}
				}
			}
		}
		return Instantiate(spawnObject, spawnPoint, myTransform.rotation);
	}

	public Vector3 RandomV3(float a)
	{
		float b = 0; float c = 0;
		// Redraws x and z in [-a, a] until |x| + |z| is at least 3; y is always 2 below the
		// centre.
		while(Mathf.Abs(b) + Mathf.Abs(c) < 3) {b = Random.Range(-a, a); c = Random.Range(-a, a);}
		return new Vector3(b, -2, c);
	}

	public Transform GetSpawnOnject()
	{
		// Returns the spawn object nearest the player, or the first one if none is closer than
		// 1000. The list must not be empty.
		Transform t = spawnObjectList[0];
		float f = 1000;
		foreach(Transform t2 in spawnObjectList)
		{
			float f2 = Vector3.Distance(t2.position, playerTransform.position);
			if(f2 < f)
			{
				t = t2;
				f = f2;
			}
		}
		return t;
	}

	public void AddSpawnPoint(GameObject ais)
	{
		spawnPointList.Clear();
		for (int i = 0; i < ais.transform.childCount; i++)
		{
			spawnPointList.Add(ais.transform.GetChild(i).position);
		}
	}

	public static void DespawnAI(GameObject goGameObject)
	{
		// The marker starts as a child of the enemy; AIDespawn then detaches it and parks the
		// enemy under it.
		Instantiate(MyGameManager.instance.despawnerGameObject, goGameObject.transform);
	}
	#endregion

}
