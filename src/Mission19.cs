/*
 * Target-destruction mission. The enemy group and the targets stay hidden until StartMission shows
 * them, gives each target its health bar and arrow animation, and records how many targets there
 * are. Each wrecked target calls CheckMissionTarget, and the count reaching zero completes the
 * mission.
 */
using UnityEngine;

public class Mission19 : MissionBase
{
	public GameObject ais;
	public int missionMoney = 1000;

	int c;
	bool doneMission;
	public GameObject targets;

	public GameObject explosionPrefab;

	void Awake ()
	{
		ais.SetActive (false);
		targets.SetActive (false);
	}

	void Start ()
	{
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
	}
	
	public override void StartMission ()
	{
		AISpawner.instance.AddSpawnPoint (ais);
		activeM = true;
		transform.Find ("MapObjects").gameObject.SetActive (false);
		FindObjectOfType<MyGameMenu> ().onMStart.RemoveAllListeners ();
		targets.SetActive (true);
		c = targets.transform.childCount;
		Mission19Target[] m19Target = targets.GetComponentsInChildren<Mission19Target> ();
		foreach (Mission19Target m19t in m19Target) {
			m19t.SetHB ();
			m19t.gameObject.transform.Find("arrow_2").gameObject.AddComponent<ArrowAnimation>().MyStartR(0.55f);
		}
		ais.SetActive (true);
	}

	public void CheckMissionTarget ()
	{
		c--;
		// doneMission is set only by PreDoneMission, so once that has run, a later zero count
		// cannot complete the mission again.
		if (c == 0 && !doneMission) {
			DoneMission ();
		}
	}

	public override void PreDoneMission ()
	{
		doneMission = true;


	}

}
