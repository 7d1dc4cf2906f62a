/*
 * Starts a reinforcement wave once the group is provoked: SetAIS records each child's position,
 * and the first qualifying event calls StartSpawnAI, which spawns spawnList one prefab per
 * interval at those positions.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class Mission14Spawn : MonoBehaviour {
public List<GameObject> spawnList;
public List<Vector3> v3sList;
public float spawnInterval = 1.0f;
int spawnc = 0;
bool startSpawn;
	public void SetAIS(){
		Transform spws = gameObject.transform;
		int c = spws.childCount;
		for (int i = 0; i < c; i++){
			GameObject ai = (spws.GetChild(i)).gameObject;
			v3sList.Add(ai.transform.position);
			// Boss children trigger on every hit and the rest on death through ZType; startSpawn
			// lets only the first call count.
			if(ai.name.Contains("Boss"))ai.GetComponent<AICControllerBase>().onHit.AddListener(StartSpawnAI);
			else{
				ZType zType = ai.GetComponent<ZType>();
				if(zType)zType.SetStartOnDie(StartSpawnAI);
			}
		}
		gameObject.SetActive(true);
	}

	public void StartSpawnAI(){
		if(!startSpawn){startSpawn = true; SpawnAI();}
	}

	public void SpawnAI(){
		if(spawnc < spawnList.Count){
			AISpawner.instance.SpawnAIV3List(spawnList[spawnc], v3sList);
			spawnc++;
			Invoke("SpawnAI", spawnInterval);
		}
	}

}
