/*
 * A destructible satellite: the first hit starts its timed enemy spawns, damage drains the health
 * shown on its bar, and at zero it explodes, swaps material, removes its markers and reports to
 * Mission6. SetHB must run before any damage, since it sets up the health bar reference and the
 * markers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SateliteScript : MonoBehaviour
{
	public int health = 100;
	private HealthBar hb;
	
	public Material booMaterial;
	bool isBoo;
	
	private GameObject mapMarker;
	
	
	private GameObject screanM;
	
	public void SetHB()
	{
		hb = GetComponentInChildren<HealthBar>();
		hb.SetStartHealth(health);
		
		mapMarker = Instantiate(MyGameManager.instance.mapGameObject, gameObject.transform);
		mapMarker.transform.localPosition = Vector3.zero;
		
		screanM = Instantiate(MyGameManager.instance.screanMDP);
		screanM.GetComponent<ScreanMarker>().SetMarker(gameObject.transform);
	}
	
	public void GetDamage(int d)
	{
		// Once the satellite is destroyed, further hits are ignored, so MakeBoo and the mission
		// countdown run only once per satellite.
		if (isBoo)
			return;
			
		if (!spawnAI)
		{
			SpawnAI();
		}
		
		health -= d;
		hb.SetHealth(health);
		
		// With 100 health and hits of 30, health goes 70, 40, 10 and then -20, so the fourth hit
		// destroys it.
		if (health <= 0)
		{
			hb.DestroyHealth();
			MakeBoo();
		}
	}
	
	public List<GameObject> spawnList;
	bool spawnAI;
	int spawnc;
	public float spawnInterval;

	public void SpawnAI()
	{
		spawnAI = true;
		if (spawnc < spawnList.Count)
		{
			AISpawner.instance.SpawnAI(spawnList[spawnc]).GetComponent<ZType>().ActivateZ();
			spawnc++;
			Invoke("SpawnAI", spawnInterval);
		}
	}
	
	public void MakeBoo()
	{
		isBoo = true;
		Instantiate(FindObjectOfType<Mission6>().explosionPrefab, 
					transform.position + Vector3.up,
					Quaternion.identity);
		gameObject.transform.GetChild(0).gameObject.SetActive(false);
		gameObject.GetComponent<Renderer>().material = booMaterial;
		mapMarker.SetActive(false);
		Destroy(screanM);
		
		FindObjectOfType<Mission6>().CheckMissionSatelite();
	}
}
