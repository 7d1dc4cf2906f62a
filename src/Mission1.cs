/*
 * A mission that releases the enemies under ais when it starts. After the first of them dies, it
 * spawns the spawnList entries one per spawnInterval, and it completes when all of them have died.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Mission1 : MissionBase
{
	public GameObject ais;
	public List<GameObject> spawnList;
	public int missionMoney = 1000;
	public float spawnInterval = 1f;
	private int spawnc, c;
	bool startSpawn;

	// Use this for initialization
	public void Start ()
	{
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
		cMissionMoney = missionMoney;
	}

	public override void StartMission ()
	{
		AISpawner.instance.AddSpawnPoint (ais);
		var container = ais.transform;
		c = container.childCount;
		// Each detach removes the child from the container, so index 0 always holds the next
		// enemy.
		for (int i = 0; i < c; i++) {
			var e = container.GetChild (0).gameObject;
			e.transform.parent = null;
			var ep = e.GetComponent<ZType> ().ActivateZ ();
			ep.GetComponent<AIController> ().onDie.AddListener (OnDieAI);
		}
		transform.GetChild (0).gameObject.SetActive (false);
		FindObjectOfType<MyGameMenu> ().onMStart.RemoveAllListeners ();
		activeM = true;
	}

	public void SpawnAI ()
	{
		if (spawnc < spawnList.Count) {
			var e = AISpawner.instance.SpawnAI (spawnList [spawnc]);
			var ep = e.GetComponent<ZType> ().ActivateZ ();
			ep.GetComponent<AIController> ().onDie.AddListener (OnDieAI);
			spawnc++;
			Invoke ("SpawnAI", spawnInterval);
		}
	}

	public void OnDieAI ()
	{
		if (!startSpawn) {
			startSpawn = true;
			SpawnAI ();
		}
		c--; 
		// c is never raised for spawned enemies, so it goes negative. With 5 placed and 3 listed,
		// the eighth death leaves c at -3 and finishes the mission.
		if (c + spawnList.Count == 0) {
			DoneMission ();
		}
	}
}
