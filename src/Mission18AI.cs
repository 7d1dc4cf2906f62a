/*
 * Runtime add-on for a mission's boss enemy. SetMainAI is called by Mission18Spawn right after
 * AddComponent, so it runs before Start. It hooks the boss's death to Mission18's completion check
 * and to cleanup, and its hits to the child health bar. Start seeds that bar from the controller's
 * health and creates one screen marker that tracks the boss.
 */
using UnityEngine;

public class Mission18AI : MonoBehaviour
{
	GameObject mainAI;
	AIController mainAIController;
	HealthBar mainAIHB;
	GameObject screanM;

	public void Start ()
	{
		mainAIHB = GetComponentInChildren<HealthBar> ();
		mainAIHB.SetStartAIHealth (GetComponent<AIController> ().aiHealth);

		if (!screanM) {
			screanM = Instantiate (FindObjectOfType<MyGameManager> ().screanMPoint);
			screanM.GetComponent<ScreanMarker> ().SetMarker (gameObject.transform);
		}
	}

	public void SetMainAI ()
	{
		Debug.Log ("set");
		mainAI = gameObject;
		mainAIController = mainAI.GetComponent<AIController> ();
		mainAIController.onDie.AddListener (FindObjectOfType<Mission18> ().CheckDoneMission);
		mainAIController.onDie.AddListener (DieAI);
		mainAIController.onHit.AddListener (MainAIHB);
		mainAI.transform.Find ("arrow_2").GetComponent<ArrowAnimation> ().MyStartR (0.55f);

	}

	public void MainAIHB ()
	{
		mainAIHB.SetHealth (mainAIController.aiHealth);
	}

	public void DieAI ()
	{
		Destroy(mainAI.transform.Find("arrow_2").gameObject);
		Destroy(mainAI.transform.Find("MapObject").gameObject);
		Destroy (screanM);
	}
}
