/*
 * Timed mission built around a woman character. StartMission unparents and activates the enemy
 * group's members, counts them, starts the timer UI, and shows the woman with an arrow, a screen
 * marker and a call-out loop. The first enemy death starts the spawn waves, and the count reaching
 * zero completes the mission, while running out of time fails it through FMission. PreDoneMission
 * hides the UI, removes the marker and the woman, and sets doneMission, which stops the timer, the
 * call-outs and the death counting.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission5 : MissionBase
{
	public GameObject ais;
	int c;

	int spawnc;
	public List<GameObject> spawnList;
	bool startSpawn;

	public GameObject ct;
	UILabel timeLabel;
	public int missionMoney = 1000;
	public int missionTime = 50;
	bool doneMission;
	public GameObject woman;
	public List<AudioClip> womanSounds;
	Animator womanAnim;
	bool wa;
	public float spawnInterval = 1f;
	GameObject screanMW;

	// Use this for initialization
	public void Start ()
	{
		cMissionMoney = missionMoney;
		woman.SetActive (false);
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
	}
	
	public override void StartMission ()
	{
		AISpawner.instance.AddSpawnPoint (ais);
		Transform t = ais.transform;
		c = t.childCount;
		for (int i = 0; i < c; i++) {
			// Each child is unparented before the next pass, so the next one is always at index 0.
			GameObject g = t.GetChild (0).gameObject;
			g.transform.parent = null;
			g.GetComponent<ZType> ().ActivateZ ().GetComponent<AIController> ().onDie.AddListener (OnDieAI);
		}
		transform.GetChild (0).gameObject.SetActive (false);
		FindObjectOfType<MyGameMenu> ().onMStart.RemoveAllListeners ();
		activeM = true;
		ct = NGUITools.AddChild (FindObjectOfType<UIRoot> ().gameObject, ct);
		timeLabel = ct.GetComponentInChildren<UILabel> ();
		StartTimer ();
		woman.SetActive (true);
		womanAnim = woman.GetComponentInChildren<Animator> ();
		woman.transform.FindChild ("arrow_2").gameObject.AddComponent<ArrowAnimation> ().MyStart ();
		WAction ();
		screanMW = Instantiate (FindObjectOfType<MyGameManager> ().screanMPoint);
		screanMW.GetComponent<ScreanMarker> ().SetMarker (woman.transform);
	}

	public void SpawnAI ()
	{
		if (spawnc < spawnList.Count) {
			GameObject g = AISpawner.instance.SpawnAI (spawnList [spawnc]).GetComponent<ZType> ().ActivateZ ();
			g.GetComponent<AIController> ().onDie.AddListener (OnDieAI);
			spawnc++;
			Invoke ("SpawnAI", spawnInterval);
		}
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
			FMission ();

		}
	}

	public void WAction ()
	{
		if (!doneMission) {
			if (Vector3.Distance (woman.transform.position, PlayerHealth.instance.gameObject.transform.position) < 45f) {
				// Random.Range with ints excludes the upper bound, so the animation index runs
				// from 0 to the sound count minus one.
				womanAnim.SetInteger ("a", Random.Range (0, womanSounds.Count));
				womanAnim.SetTrigger ("h");
				if (wa) {
					// After the first call-out, clip 0 repeats every 5 seconds while the player
					// stays within 45 units.
					woman.GetComponent<AudioSource> ().PlayOneShot (womanSounds [0]);
					Invoke ("WAction", 5f);
				} else {
					wa = true;
					// The first call-out plays clip 1 and waits for its length plus 5 seconds; for
					// example, a 4-second clip gives a 9-second wait.
					float delay = womanSounds [1].length + 5f;
					woman.GetComponent<AudioSource> ().PlayOneShot (womanSounds [1]);
					Invoke ("WAction", delay);
				}

			} else {
				Invoke ("WAction", 3f);
			}
		}
	}

	public void OnDieAI ()
	{
		
		if (!doneMission) {
			if (!startSpawn) {
				startSpawn = true;
				SpawnAI ();
			}
			c--;
			if (c + spawnList.Count == 0) {
				DoneMission ();
				
			}
		}
	}


	public void FMission ()
	{
		if (ct) {
			ct.SetActive (false);
		}
		PlayerHealth.instance.LoadC ();
		MyGameMenuBase.ShowPanel ("PanelMissionF");
		MyGameMenuBase.PauseGame (true);
	}

	public override void PreDoneMission ()
	{
		if (ct) {
			ct.SetActive (false);
		}
		if (screanMW) {
			Destroy (screanMW);
		}
		doneMission = true;
		if (woman) {
			Destroy (woman);
		}
	}
}
