/*
 * Timed bomb mission. StartMission adds the timer UI, reveals the bombs with an arrow animation on
 * each, counts them, and then starts the countdown and the enemies. Each CheckMissionBomb call
 * counts one bomb off, and the last one completes the mission; if time runs out first, the failure
 * panel shows and the game pauses.
 */
using UnityEngine;

// bomb
public class Mission4 : MissionBase
{
	[HideInInspector]
	public GameObject pricep;
	public GameObject ais;
	public GameObject ct;
	UILabel timeLabel;
	public int missionTime = 50;
	bool doneMission;
	public GameObject bombs;
	int c;
	public int missionMoney = 1000;

	void Start ()
	{
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
		bombs.SetActive (false);
	}

	public override void StartMission ()
	{
		// ct is replaced by the created UI instance, so PreDoneMission destroys that instance
		// rather than the prefab.
		ct = NGUITools.AddChild (FindObjectOfType<UIRoot> ().gameObject, ct);
		timeLabel = ct.GetComponentInChildren<UILabel> ();
		activeM = true;
		transform.GetChild (0).gameObject.SetActive (false);
		FindObjectOfType<MyGameMenu> ().onMStart.RemoveAllListeners ();
		bombs.SetActive (true);
		c = bombs.transform.childCount;
		for (int i = 0; i < c; i++) {
			bombs.transform.GetChild (i).Find("Bomb Prefab/arrow_2").gameObject.AddComponent<ArrowAnimation>().MyStart();
		}
		StartTimer ();
		
		ais.SetActive (true);
	}

	public void StartTimer ()
	{
		missionTime--;
		timeLabel.text = "Time: " + missionTime.ToString ();
		if (missionTime > 0) {
			if (!doneMission) {
				Invoke ("StartTimer", 1f);
			}
		} else {
			PlayerHealth.instance.LoadC ();
			MyGameMenuBase.ShowPanel ("PanelMissionF");
			MyGameMenuBase.PauseGame (true);

		}
	}

	public void CheckMissionBomb ()
	{
		c--;
		if (c == 0) {
			DoneMission ();
		}
	}

	public override void PreDoneMission ()
	{
		doneMission = true;
		Destroy (ct);
		Destroy (transform.GetChild (0).gameObject);
	}
}
