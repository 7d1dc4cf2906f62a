/*
 * Reacts to collisions of the car's rigidbody: objects tagged Enemy are messaged when contact
 * starts and ends, objects tagged Bochka get 50 damage, and every collision plays a hit sound
 * scaled by impact speed. Start must run first, since it caches the rigidbody and builds the child
 * audio source that HitSound plays through.
 */
using UnityEngine;

public class CollisionDamadeScript : MonoBehaviour {
	Rigidbody playerRigid;
	Transform playerRigidTransform;
	AudioSource aSource;
	bool startPlaySound;
	public AudioClip carHitSound;
	float damageVolume;
	public void Start () {
		damageVolume = MyGameManager.instance.collisionDamadeVolume;
		playerRigid = GetComponent<Rigidbody> ();
		playerRigidTransform = playerRigid.transform;
		GameObject go = new GameObject ();
		go.transform.parent = playerRigidTransform;
		go.transform.localPosition = Vector3.zero;
		aSource = go.AddComponent<AudioSource> ();
		aSource.playOnAwake = false;
		aSource.clip = carHitSound;
	}

	public void OnCollisionEnter (Collision collision) {
		if(collision.gameObject.CompareTag("Enemy")) {
			collision.gameObject.SendMessage ("GetCollisinDamage", true);
			foreach (var item in collision.contacts) {
				Debug.Log (item.otherCollider.contactOffset);
			}
		}
		if(collision.gameObject.CompareTag("Bochka")) {
			collision.gameObject.SendMessage ("GetDamage", 50);
		}
		HitSound (collision.relativeVelocity.magnitude);
	}
	public void OnCollisionExit(Collision collision) {
		if (collision.gameObject.CompareTag ("Enemy")) {
			collision.gameObject.SendMessage ("GetCollisinDamage", false);
		}
	}
	[Range(0,3)]
	public float collisionDamage = 1;
	public int GetCollisionDamage() {
		// Counts only speed along the body's local z axis; at 10 with collisionDamage 1.5 it
		// returns 15, and at 3 or less it returns 0.
		float speed = Mathf.Abs (playerRigidTransform.InverseTransformDirection (playerRigid.velocity).z);
		if (speed > 3) {
			return (int)(speed * collisionDamage);
		} else {
			return 0;
		}
	}
	public void HitSound(float speed) {
		if (!startPlaySound) {
			speed = Mathf.Abs(speed);
			// An impact speed of 10 gives volume 0.5; speeds are floored at the manager's volume
			// setting and capped at 20.
			speed = Mathf.Clamp (speed, damageVolume, 20);
			aSource.volume = speed / 20f;
			StartCoroutine ("StartPlaySound");
		}
	}
	/// <summary>
	/// Blocks further hit sounds for 0.35 seconds after each one starts.
	/// </summary>
	public System.Collections.IEnumerator StartPlaySound() {
		startPlaySound = true;
		aSource.Play ();
		yield return new WaitForSeconds (0.35f);
		startPlaySound = false;
	}
}
