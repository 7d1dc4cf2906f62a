/*
 * Tracks one destructible target: the first damage starts its enemy wave, each hit lowers the
 * health bar, and at zero MakeBoo explodes it, removes its arrow, map objects and marker, swaps
 * model materials to booMaterial and reports to Mission16.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class Mission16Target : MonoBehaviour {
HealthBar hb;
public int health = 100;
public Material booMaterial;
[HideInInspector] public bool isBoo;
public float spawnInterval;
public List<GameObject> spawnList;
int spawnc = 0;
bool spawnAI;
GameObject screanM;
	void Start () {
		screanM = Instantiate(FindObjectOfType<MyGameManager>().screanMPoint);
		screanM.GetComponent<ScreanMarker>().SetMarker(gameObject.transform);
	}
	
	public void SetHB(){
		hb = GetComponentInChildren<HealthBar>();
		hb.SetStartHealth(health);
	}

	public void GetDamage(int d){
		// isBoo blocks further damage, so a destroyed target reports to the mission only once.
		if(!isBoo){
			if(!spawnAI)SpawnAI();
			health -= d;
			hb.SetHealth(health);
			if(health <= 0){
				hb.DestroyHealth();
				MakeBoo();
			}
		}
	}


	public void SpawnAI(){
		spawnAI = true;
		// spawnAI is set even with an empty spawnList, so the wave starts once; each step spawns
		// and activates one prefab.
		if(spawnc < spawnList.Count){
			GameObject ai = AISpawner.instance.SpawnAI(spawnList[spawnc]);
			ai.GetComponent<ZType>().ActivateZ();
			spawnc++;
			Invoke("SpawnAI", spawnInterval);
		}
	}
	
	public void MakeBoo(){
		isBoo = true;
		Instantiate(FindObjectOfType<Mission16>().explosionPrefab, transform.position+Vector3.up, Quaternion.identity);
		Destroy(transform.Find("arrow_2").gameObject);
		Destroy(transform.Find("MapObjects").gameObject);
		if(screanM)Destroy(screanM);
		Renderer[] rs = transform.Find("model").gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in rs){
			r.material = booMaterial;
		}
		FindObjectOfType<Mission16>().CheckMissionTarget();
	}
}
