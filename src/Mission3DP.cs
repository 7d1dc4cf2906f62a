/*
 * Drop point for Mission3. It is a 4-unit trigger with a screen marker, completes the mission the
 * first time the Player enters it, and removes its marker when disabled.
 */
using UnityEngine;

public class Mission3DP : MonoBehaviour
{
	Mission3 m3;
	bool activeM = false;
	GameObject screanM;

	void Start ()
	{
		m3 = FindObjectOfType<Mission3> ();
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (4, 4, 4);
		screanM = Instantiate (FindObjectOfType<MyGameManager> ().screanMDP);
		screanM.GetComponent<ScreanMarker> ().SetMarker (gameObject.transform);
	}

	public void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") {
			if (!activeM) {
				activeM = true;
				m3.DoneMission ();
			}
		}
	}

	void OnDisable ()
	{
		if (screanM) {
			Destroy (screanM);
		}
	}
}
