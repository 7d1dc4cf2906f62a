/*
 * A mission built around a main AI with escorts, all hidden until StartMission activates and
 * detaches them. The first hit on any of them clears every escort's follow target. The main AI's
 * health bar updates on each hit, and its death completes the mission.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Mission10 : MissionBase
{
	public GameObject mainAI;
	public List<GameObject> ais;
	public int missionMoney = 1000;
	public int mainAIHealth = 100;
	Mission10AIC mainAIController;
	HealthBar mainAIHB;
	bool setAITarget;

	private void Awake ()
	{
		foreach (var a in ais) {
			a.SetActive (false);
		}
		mainAI.SetActive (false);
	}

	public void Start ()
	{
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
		cMissionMoney = missionMoney;
	}

	public override void StartMission ()
	{
		SetMainAI ();
		foreach (var a in ais) {
			a.SetActive (true);
			a.transform.parent = null;
			a.GetComponent<AICControllerBase> ().onHit.AddListener (SetAITarget);
		}
		transform.Find ("MapObjects").gameObject.SetActive (false);
		FindObjectOfType<MyGameMenu> ().onMStart.RemoveAllListeners ();
		activeM = true;
	}

	void SetMainAI ()
	{
		mainAI.GetComponent<AICControllerBase> ().onHit.AddListener (SetAITarget);
		mainAI.SetActive (true);
		mainAI.transform.parent = null;
		mainAIController = mainAI.GetComponent<Mission10AIC> ();
		// The health is set before the bar starts, so the bar's full value matches mainAIHealth.
		mainAIController.aiHealth = mainAIHealth;
		mainAIController.onDie.AddListener (DoneMission);
		mainAIHB = mainAI.GetComponentInChildren<HealthBar> ();
		mainAIHB.SetStartAIHealth (mainAIController.aiHealth);
		mainAIController.onHit.AddListener (MainAIHB);
		mainAI.transform.Find ("arrow_2").GetComponent<ArrowAnimation> ().MyStartR (0.55f);
	}

	public void SetAITarget ()
	{
		// Only the first hit has an effect; later hits leave the targets unchanged.
		if (!setAITarget) {
			setAITarget = true;
			foreach (var a in ais) {
				a.GetComponent<AICController> ().fallowTarget = null;
			}
		}
	}

	public void MainAIHB ()
	{
		mainAIHB.SetHealth (mainAIController.aiHealth);
	}

	public override void PreDoneMission ()
	{
		// Removes whatever remains. Objects already destroyed test false and are skipped.
		if (mainAI) {
			Destroy (mainAI);
		}
		foreach (var a in ais) {
			if (a) {
				Destroy (a);
			}
		}
	}
}
