/*
 * Drop-off mission with a countdown. StartMission reveals the Mission3DP drop point and adds the
 * timer UI. It also spawns a prefab jointed to the player's rigidbody, starts the timer and the
 * enemies, and switches the camera. Reaching the drop point completes the mission, and
 * PreDoneMission then stops the timer, restores the camera, and removes the UI, the drop point and
 * the jointed prefab.
 */
using UnityEngine;

public class Mission3 : MissionBase
{
	[HideInInspector]
	public GameObject player;
	public Vector3 pPosition;


	public GameObject ais;
	public GameObject pricepPrefab;
	GameObject pricep;
	public GameObject ct;
	GameObject ct1;
	UILabel timeLabel;
	public int missionTime = 50;
	bool doneMission;
	GameObject dp;
	public int missionMoney = 1000;

	void Start ()
	{
		cMissionMoney = missionMoney;
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);

		player = GameObject.FindGameObjectWithTag ("Player");
		dp = FindObjectOfType<Mission3DP> ().gameObject;
		dp.SetActive (false);
	}

	public override void StartMission ()
	{
		dp.SetActive (true);
		dp.transform.parent = null;
		ct1 = NGUITools.AddChild (FindObjectOfType<UIRoot> ().gameObject, ct);
		timeLabel = ct1.GetComponentInChildren<UILabel> ();
		// The player is frozen while the prefab is placed at pPosition in the player's local
		// space, given the player's rotation and jointed, and is released afterwards.
		player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		activeM = true;
		transform.GetChild (0).gameObject.SetActive (false);
		FindObjectOfType<MyGameMenu> ().onMStart.RemoveAllListeners ();
		pricep = Instantiate (pricepPrefab);
		pricep.transform.position = player.transform.TransformPoint (pPosition);
		pricep.transform.rotation = player.transform.rotation;
		pricep.GetComponent<ConfigurableJoint> ().connectedBody = player.GetComponent<Rigidbody> ();
		pricep.GetComponent<ConfigurableJoint> ().autoConfigureConnectedAnchor = true;
		pricep.SetActive (true);
		player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		StartTimer ();
		ais.SetActive (true);
		RCCCarCamera.instance.PCamera ();
	}

	public void StartTimer ()
	{
		// The count drops before it is shown, so a start of 50 first shows 49, and time runs out
		// after 49 more one-second ticks.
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

	public override void PreDoneMission ()
	{
		doneMission = true;

		RCCCarCamera.instance.CCamera ();

		if (dp) {
			Destroy (dp);
		}

		Destroy (ct1);
		Destroy (transform.GetChild (0).gameObject);
		player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		Destroy (pricep);
		player.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
	}

}
