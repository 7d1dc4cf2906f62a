/*
 * Runs a defend mission: starting it reveals Targets and starts each Mission15Target, counting
 * them in c, and each finished target calls CheckMission until the count reaches zero.
 */
using UnityEngine;
using UnityEngine.Events;

public class Mission15 : MissionBase {
	public int missionMoney = 1000;
	GameObject targetsObject;
	int c = 0;
	

	void Awake(){
		targetsObject = transform.Find("Targets").gameObject;
		targetsObject.SetActive(false);
	}

	public void Start () {
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider>().size = new Vector3 (3f, 3f, 3f);
	}

	public override void StartMission(){
		transform.Find("MapObjects").gameObject.SetActive(false);
		targetsObject.SetActive(true);
		Mission15Target[] mTargets = targetsObject.GetComponentsInChildren<Mission15Target>();
		foreach(Mission15Target m in mTargets)
		{c++;
		m.MyStart();
		}
		FindObjectOfType<MyGameMenu>().onMStart.RemoveAllListeners();
		activeM = true;
	}

	public void CheckMission(){
		c--;
		if(c == 0)
		DoneMission();
	}

	/// <summary>
	/// Before completion every Mission15AI in the scene is destroyed and the targets are hidden.
	/// </summary>
	public override void PreDoneMission(){
		Mission15AI[] ais = FindObjectsOfType<Mission15AI>();
		foreach(Mission15AI a in ais)
		{
			Destroy(a.gameObject);
		}
		targetsObject.SetActive(false);
	}
}
