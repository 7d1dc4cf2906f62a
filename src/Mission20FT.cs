/*
 * Drives one mission car around a waypoint loop. It moves itself off the car into world space and
 * serves as the car's follow target, stepping to another waypoint whenever the car's nav object
 * gets within 5.5 units. If the player comes within the mission's detect distance, or the car is
 * hit, the follow target is cleared once and the loop stops. It also gives the car an arrow, a
 * health bar kept in step with hits, and a screen marker, all removed when the car dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission20FT : MonoBehaviour
{
	bool setAITarget;
	public GameObject wp;
	public bool wpMoveForward = true;
	public int cwpItem;
	List<Transform> wpList;
	public Transform myTransform;
	float cwpDistance;
	GameObject arrowGameObject;
	GameObject hbGameObject;
    HealthBar hb;
    public Transform navAgentObject;
	float detectDistance;
	Transform playerTransform;
	float pDistance;
	AICController aicController;
	GameObject cai;
	GameObject screanM;

	void Start ()
	{
		detectDistance = FindObjectOfType<Mission20> ().carAIDetectDistance;
		wpList = new List<Transform> ();
		for (int i = 0; i < wp.transform.childCount; i++) {
			wpList.Add (wp.transform.GetChild (i));
		}
		aicController = gameObject.GetComponentInParent<AICController> ();
		aicController.onHit.AddListener (SetAITarget);
		aicController.onDie.AddListener (OnDieAI);
		cai = aicController.gameObject;
		cai.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl> ().SetCautiousMDistance (8f);

		myTransform = transform;
		// Unparenting keeps the follow point at the waypoints in the world instead of having it
		// move with the car it belongs to.
		myTransform.parent = null;
		myTransform.position = wpList [cwpItem].position;
		playerTransform = PlayerHealth.instance.gameObject.transform;

		arrowGameObject = Instantiate (MyGameManager.instance.arrowGameObject, cai.transform);
		arrowGameObject.GetComponent<ArrowAnimation> ().MyStart (0.45f);
		arrowGameObject.transform.localPosition = new Vector3(0, 2.5f, 0);

		hbGameObject = Instantiate (MyGameManager.instance.healthBarGameObject, cai.transform);
		hb = hbGameObject.GetComponent<HealthBar> ();
		hb.SetStartTargetHealth (aicController.aiHealth);
		hbGameObject.transform.localPosition = new Vector3(0, 2.5f, 0);
		aicController.onHit.AddListener (SetAiHB);

		screanM = Instantiate (FindObjectOfType<MyGameManager> ().screanMPoint);
		screanM.GetComponent<ScreanMarker> ().SetMarker (cai.transform);

		// Stepping back one, from the first waypoint to the last, means that, if the car starts
		// within 5.5 units, the first check advances it to the starting waypoint. In every other
		// case the target is the previous waypoint.
		cwpItem = (cwpItem + wpList.Count - 1) % wpList.Count;
		CheckTarget ();
		Invoke ("FixFT", 1f);
	}

	public void SetAiHB ()
	{
		hb.SetHealth (aicController.aiHealth);
	}

	public void SetAITarget ()
	{
		if (!setAITarget) {
			setAITarget = true;
			// Removing the listener keeps later hits from calling this again; the flag alone
			// already stops the CheckTarget loop.
			aicController.fallowTarget = null;
			aicController.onHit.RemoveListener (SetAITarget);
		}
	}

	void CheckTarget ()
	{
		if (setAITarget)
			return;
		
		cwpDistance = Vector3.Distance (myTransform.position, navAgentObject.position);
		pDistance = Vector3.Distance (playerTransform.position, navAgentObject.position);
		if (pDistance < detectDistance) {
			SetAITarget ();
		}
		
		if (cwpDistance <= 5.5f) {
			if (!wpMoveForward) {
				// When wpMoveForward is true, the index steps down. Example: with four waypoints,
				// index 0 moving forward becomes -1 and wraps to 3.
				cwpItem++;
			} else {
				cwpItem--;
			}
			if (cwpItem >= wpList.Count) {
				cwpItem = 0;
			}
			if (cwpItem < 0) {
				cwpItem = wpList.Count - 1;
			}
			myTransform.position = wpList [cwpItem].position;
		
		}
		myTransform.position = wpList [cwpItem].position;
		// Polls about every 0.15 seconds until SetAITarget has run.
		Invoke ("CheckTarget", 0.15f);
	}

	public void FixFT ()
	{
		aicController.fallowTarget = myTransform;
	}

	public void OnDieAI ()
	{
		hb.DestroyHealth ();
		arrowGameObject.SetActive (false);
		aicController.transform.Find ("MapObjects").gameObject.SetActive (false);
		if (screanM) {
			Destroy (screanM);
		}
		Destroy (gameObject);
	}

	void OnDisable ()
	{
		if (screanM) {
			Destroy (screanM);
		}
	}
}
