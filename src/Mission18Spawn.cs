/*
 * Turns its children into wave triggers. Each child's position becomes a spawn location. The Boss
 * child starts the waves when first hit, and any other child with a ZType starts them when it
 * dies. The waves then spawn one list entry at all recorded positions per interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission18Spawn : MonoBehaviour
{
	public List<GameObject> spawnList;
	public List<Vector3> v3sList;
	public float spawnInterval = 1f;
	int spawnc;
	bool startSpawn;

	public void SetAIS ()
	{
		Transform t = gameObject.transform;
		int z = t.childCount;
		for (int i = 0; i < z; i++) {
			GameObject g = t.GetChild (i).gameObject;
			v3sList.Add (g.transform.position);
			if (g.name.Contains ("Boss")) {
				g.AddComponent<Mission18AI> ().SetMainAI ();
				g.GetComponent<AICControllerBase> ().onHit.AddListener (StartSpawnAI);

			} else {
				ZType zt = g.GetComponent<ZType> ();
				if (zt) {
					zt.SetStartOnDie (StartSpawnAI);
				}
			}
		}
		gameObject.SetActive (true);
	}

	public void StartSpawnAI ()
	{
		if (!startSpawn) {
			startSpawn = true;
			SpawnAI ();
		}
	}

	public void SpawnAI ()
	{
		// Example: with three entries and an interval of 1, waves spawn at 0, 1 and 2 seconds, and
		// then the Invoke chain ends.
		if (spawnc < spawnList.Count) {
			AISpawner.instance.SpawnAIV3List (spawnList [spawnc], v3sList);
			spawnc++;
			Invoke ("SpawnAI", spawnInterval);
		}
	}
}
