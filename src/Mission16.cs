/*
 * Runs a destroy-the-targets mission: starting it registers the ais group with AISpawner, shows
 * each Mission16Target with its health bar and arrow, and sets c to the number of direct children
 * under targets.
 */
using UnityEngine;
using UnityEngine.Events;

public class Mission16 : MissionBase {
	public int missionMoney = 1000;
	public GameObject targets;
	int c = 0;
	public GameObject explosionPrefab;
	public GameObject ais;
	
	void Awake () {
		ais.SetActive(false);
		targets.SetActive(false);
	}
	
	void Start () {
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider>().size = new Vector3 (3f, 3f, 3f);
	}
	
	public override void StartMission(){
		AISpawner.instance.AddSpawnPoint(ais);
		activeM = true;
		transform.Find("MapObjects").gameObject.SetActive(false);
		FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		targets.SetActive(true);
		c = targets.transform.childCount;
		foreach(Mission16Target m in targets.GetComponentsInChildren<Mission16Target>()){
			m.SetHB();
			m.gameObject.transform.Find("arrow_2").gameObject.AddComponent<ArrowAnimation>().MyStartR(0.55f);
		}
		ais.SetActive(true);
	}
	
	public void CheckMissionTarget(){
		c--;
		// Completes when c reaches zero; doneMission, set in PreDoneMission, then stops
		// DoneMission being called from here again.
		if(c == 0 && !doneMission) DoneMission();
	}
	bool doneMission;
	public override void PreDoneMission(){
		doneMission = true;
	}
}
