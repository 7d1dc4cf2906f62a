/*
 * Gate-attacker behaviour. The enemy starts aimed at the gate and switches to the player while the
 * player is within 20 units, rechecking every second and returning to the gate once the player is
 * farther away. A hit starts that check. So does the player coming within 5 units, polled every
 * second after 3 seconds, unless a coin toss at start turned that off.
 */
using UnityEngine;

public class Mission2AI : MonoBehaviour
{
	Transform gateTransform;
	Transform playerTransform;
	Transform myTransform;
	AIController ai;
	bool hit;
	float d = 20f;
	/// <summary>
	/// Starts at -1 so the first SetTarget call always reaches the controller; later calls with the
	/// same value are skipped.
	/// </summary>
	int setTarget = -1;
	bool noSetTarget;

	public void MyStart (Transform gate)
	{
		ai = GetComponent<AIController> ();
		gateTransform = gate;
		playerTransform = FindObjectOfType<PlayerHealth> ().gameObject.transform;
		myTransform = transform;
		ai.onHit.AddListener (SetHit);
		myTransform.parent = null;
		SetTarget (0);
		gameObject.SetActive (true);
		Invoke ("NearTarget", 3f);
		NoSetTarget ();
	}

	void NoSetTarget ()
	{
		int j = Random.Range (0, 100);
		if (j < 50) {
			noSetTarget = true;
			Debug.Log ("noSetTarget");
		}
	}

	public void SetHit ()
	{
		if (!hit) {
			hit = true;
			CheckTarget ();
		}
	}

	public void CheckTarget ()
	{
		if (Vector3.Distance (myTransform.position, playerTransform.position) < d) {
			SetTarget (1);
			Invoke ("CheckTarget", 1f);
		} else {
			SetTarget (0);
			hit = false;
		}
	}

	public void SetTarget (int a)
	{
		if (a != setTarget) {
			if (a == 0) {
				ai.SetTarget (gateTransform.gameObject);
			} else {
				ai.SetTarget (playerTransform.gameObject);
			}
			setTarget = a;
		}
	}

	public void NearTarget ()
	{
		if (noSetTarget) {
			return;
		}

		if (Vector3.Distance (myTransform.position, playerTransform.position) < 5f) {
			CheckTarget ();
		} else {
			Invoke ("NearTarget", 1f);
		}
	}
}
