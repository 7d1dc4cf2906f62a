/*
 * Gate-defence mission. StartMission gives the gate a TargetHealth, then makes one pass per child
 * of the group. Each pass activates the ZType of the group's first child and adds a Mission2AI
 * aimed at the gate, and every enemy death goes through OnDieAI. The first death starts a chain
 * that spawns the spawn list one entry per interval, each wired the same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission2 : MissionBase
{
	public Transform gate;
	public int gateHealth = 200;
	public GameObject ais;
	int c;
	public int missionMoney = 1000;
	public float spawnInterval;
	public List<GameObject> spawnList;
	int spawnc;
	bool startSpawn;
	AISpawner aiSpawner;

	public void Start ()
	{
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
	}

	public override void StartMission ()
	{
		AISpawner.instance.AddSpawnPoint (ais);
		aiSpawner = FindObjectOfType<AISpawner> ();
		Transform t = ais.transform;
		c = t.childCount;
		gate.gameObject.AddComponent<TargetHealth> ().SetHealth (gateHealth);
		for (int i = 0; i < c; i++) {
			GameObject g = t.GetChild (0).gameObject.GetComponent<ZType> ().ActivateZ ();
			Mission2AI m2ai = g.AddComponent<Mission2AI> ();
			m2ai.MyStart (gate);
			g.GetComponent<AIController> ().onDie.AddListener (OnDieAI);
		}
		transform.GetChild (0).gameObject.SetActive (false);
		FindObjectOfType<MyGameMenu> ().onMStart.RemoveAllListeners ();
		activeM = true;
	}

	public void SpawnAI ()
	{
		if (spawnc < spawnList.Count) {
			GameObject g = aiSpawner.SpawnAI (spawnList [spawnc]).GetComponent<ZType> ().ActivateZ ();
			Mission2AI m2ai = g.AddComponent<Mission2AI> ();
			m2ai.MyStart (gate);
			g.GetComponent<AIController> ().onDie.AddListener (OnDieAI);
			spawnc++;
			Invoke ("SpawnAI", spawnInterval);
		}
	}

	public void OnDieAI ()
	{
		// Only the first death starts the spawn chain; later deaths only lower the count.
		if (!startSpawn) {
			SpawnAI ();
			startSpawn = true;
		}
		c--;
		if (c + spawnList.Count == 0) {
			DoneMission ();
		}
	}

	public override void PreDoneMission ()
	{
		// FindObjectOfType returns a single HealthBar, so only that one bar is removed.
		HealthBar hb = FindObjectOfType<HealthBar> ();
		if (hb) {
			hb.DestroyHealth ();
		}
	}
}
