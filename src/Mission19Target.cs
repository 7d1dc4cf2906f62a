/*
 * A destructible mission target. Its first damage starts its own spawn chain, and each hit lowers
 * health and updates the bar. Health at or below zero wrecks it through MakeBoo, after which isBoo
 * makes all further damage be ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission19Target : MonoBehaviour
{
	HealthBar hb;
	public int health = 100;
	public float spawnInterval;
	public List<GameObject> spawnList;
	int spawnc;
	public Material booMaterial;
	[HideInInspector]
	public bool isBoo;
	bool spawnAI;
	GameObject screanM;

	void Start ()
	{
		screanM = Instantiate (FindObjectOfType<MyGameManager> ().screanMPoint);
		screanM.GetComponent<ScreanMarker> ().SetMarker (gameObject.transform);
	}

	public void SetHB ()
	{
		hb = GetComponentInChildren<HealthBar> ();
		hb.SetStartTargetHealth (health);
	}

	public void GetDamage (int d)
	{
		if (!isBoo) {
			if (!spawnAI) {
				SpawnAI ();
			}
			// Example: with health 100 and hits of 30, health goes to 70, 40, 10 and then -20, so
			// the fourth hit wrecks the target.
			health -= d;
			hb.SetHealth (health);
			if (health <= 0) {
				hb.DestroyHealth ();
				MakeBoo ();
			}
		}
	}

	public void SpawnAI ()
	{
		spawnAI = true;
		if (spawnc < spawnList.Count) {
			AISpawner.instance.SpawnAI (spawnList [spawnc]).GetComponent<ZType> ().ActivateZ ();
			spawnc++;
			Invoke ("SpawnAI", spawnInterval);
		}
	}

	public void MakeBoo ()
	{
		isBoo = true;
		Instantiate (FindObjectOfType<Mission19> ().explosionPrefab, transform.position + Vector3.up, Quaternion.identity);
		Destroy (transform.Find ("arrow_2").gameObject);
		Destroy (transform.Find ("MapObjects").gameObject);
		if (screanM) {
			Destroy (screanM);
		}
		Renderer[] rs = transform.Find ("model").gameObject.GetComponentsInChildren<Renderer> ();
		foreach (Renderer r in rs) {
			r.material = booMaterial;
		}

		// Reported last, after the visuals change, so each wreck counts exactly once toward
		// Mission19's remaining targets.
		FindObjectOfType<Mission19> ().CheckMissionTarget ();
	}
}
