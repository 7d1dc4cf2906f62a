/*
 * Trigger that sends its damage value through GetDamage to any touching object tagged Enemy or
 * Bochka.
 */
using UnityEngine;

public class FireBulletScript : MonoBehaviour {
	public int damage = 2;
	public void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Enemy") {
			other.SendMessage ("GetDamage", damage);
		}
		if (other.gameObject.tag == "Bochka") {
			other.SendMessage ("GetDamage", damage);
		}
	}
}
