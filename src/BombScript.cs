/*
 * A destructible bomb. When its health reaches zero, it disables its colliders, swaps its model
 * for a particle effect, damages the player and nearby enemies, notifies Mission4, and removes
 * itself after three seconds.
 */
using UnityEngine;

public class BombScript : MonoBehaviour
{
	public GameObject booParticle, booModel;
	public int health = 10;
	bool isBoo;

	public void GetDamage (int d)
	{
		health -= d;
		// isBoo makes the explosion run only once, even if damage keeps arriving.
		if (health <= 0 && !isBoo) {
			MakeBoo ();
		}
	}

	void MakeBoo ()
	{
		isBoo = true;
		if (gameObject.GetComponent<BoxCollider> ()) {
			gameObject.GetComponent<BoxCollider> ().enabled = false;
		}
		if (gameObject.GetComponent<CapsuleCollider> ()) {
			gameObject.GetComponent<CapsuleCollider> ().enabled = false;
		}
		booModel.SetActive (false);
		booParticle.SetActive (true);
		// The player takes a flat 300 damage within 5 units. Enemies take damage that falls with
		// distance: at 3.7 units, (int) gives 6, and 6 * 20 = 120.
		var cols = Physics.OverlapSphere (transform.position, 10);
		foreach (Collider h in cols) {
			if (h.tag == "Player") {
				var dmg = Vector3.Distance (transform.position, h.transform.position);
				if (dmg < 5) {
					FindObjectOfType<PlayerHealth> ().ApplyDamage (300);
				}
			}
			if (h.tag == "Enemy") {
				var dmg = Vector3.Distance (transform.position, h.transform.position);
				int d = (int)(10 - dmg) * 20;
				// Enemies receive damage by message, so any component on them with a
				// GetDamage(int) method gets it.
				h.SendMessage ("GetDamage", d);
			}
		}
		FindObjectOfType<Mission4> ().CheckMissionBomb ();
		// The delay leaves the particle effect visible before the object goes.
		Destroy (gameObject, 3f);
	}
}
