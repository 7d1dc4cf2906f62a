/*
 * Tracks damage to a mission target, shows its health bar and screen marker, and at zero health
 * gives it a destroyed look and reports to Mission7. SetHB must run before GetDamage or MakeBoo,
 * because it assigns the bar and the mission reference.
 */
using UnityEngine;

public class BakScript : MonoBehaviour
{
	private Mission7 m7;
	public int health = 100;
	private HealthBar hb;
	private bool isBoo;
	public static bool spawnAI;
	private GameObject screanM;

	// Use this for initialization
	public void Start ()
	{
		// spawnAI is static, so across all instances the first hit triggers Mission7.SpawnAI only
		// once until Start clears it again.
		spawnAI = false;
	}

	public void SetHB ()
	{
		hb = GetComponentInChildren<HealthBar> ();
		hb.SetStartHealth (health);
		screanM = Instantiate (MyGameManager.instance.screanMDP);
		screanM.GetComponent<ScreanMarker> ().SetMarker (gameObject.transform);
		m7 = FindObjectOfType<Mission7> ();
		// Only objects whose name contains "2" get a map object. It is placed at this object's
		// position and then moved under this object's parent.
		if (name.Contains ("2")) {
			m7.aaaaa = Instantiate (MyGameManager.instance.mapGameObject, gameObject.transform);
			m7.aaaaa.transform.localPosition = Vector3.zero;
			m7.aaaaa.transform.parent = gameObject.transform.parent;
		}
	}

	public void GetDamage (int d)
	{
		// Once destroyed, an object takes no further damage.
		if (!isBoo) {
			if (!spawnAI) {
				spawnAI = true;
				FindObjectOfType<Mission7> ().SpawnAI ();
			}
			health -= d;
			hb.SetHealth (health);
			if (health <= 0) {
				hb.DestroyHealth ();
				MakeBoo ();
			}
		}
	}

	public void MakeBoo ()
	{
		isBoo = true;
		Instantiate (m7.explosionPrefab, transform.position + Vector3.up, Quaternion.identity);
		gameObject.transform.Find ("arrow_2").gameObject.SetActive (false);
		if (screanM) {
			Destroy (screanM);
		}
		if (m7.booMaterial) {
			gameObject.GetComponent<Renderer> ().material = m7.booMaterial;
		}
		m7.CheckMissionBak ();
	}
}
