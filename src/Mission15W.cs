/*
 * Plays reactions for a character when the player is within 45 units, picking animation 0 or 1 and
 * firing trigger h; farther away it rechecks every 3 s.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class Mission15W : MonoBehaviour {
Transform wTransform;
Transform pTransform;
Animator womanAnim;
public List<AudioClip> womanSounds;
AudioSource aSource;
bool wa;
	void Start () {
		wTransform = transform;
		pTransform = PlayerHealth.instance.gameObject.transform;
		womanAnim = gameObject.GetComponentInChildren<Animator>();
		aSource = gameObject.GetComponent<AudioSource>();
		WAction();
	}

	public void WAction(){
		if(Vector3.Distance(wTransform.position, pTransform.position) < 45){
			womanAnim.SetInteger("a", Random.Range(0, 2));
			womanAnim.SetTrigger("h");
			if(wa){
				aSource.PlayOneShot(womanSounds[0]);	
				Invoke("WAction", 5);
			}else{
				wa = true;
				float t = womanSounds[1].length+5;
				aSource.PlayOneShot(womanSounds[1]);
				Invoke("WAction", t);
			}
		}else Invoke("WAction", 3);

	}
}
