/*
 * Runs a mission with several enemy groups: starting it calls SetAIS on each group's
 * Mission18Spawn, and CheckDoneMission completes the mission on its third call, since c starts at
 * 3 whatever the size of ais.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class Mission18 : MissionBase {
	public int missionMoney = 1000;
	public List<GameObject> ais;
	int c = 3;

	void Awake(){
		foreach(GameObject ai in ais)ai.SetActive(false);
	}

	public void Start () {
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider>().size = new Vector3 (3f, 3f, 3f);
	}

	public override void StartMission(){
		foreach(GameObject ai in ais)ai.GetComponent<Mission18Spawn>().SetAIS();
		transform.Find("MapObjects").gameObject.SetActive(false);
		FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		activeM = true;
	}

	public void CheckDoneMission(){
		c--;
		if(c == 0) DoneMission();
	}
}
