/*
 * Stores the last press state passed to OnPress in a public flag.
 */
using UnityEngine;

public class BtnFire : MonoBehaviour {
	public bool pressing;
	private void OnPress(bool isPressed){
		if (isPressed) {
			pressing = true;
		} else {
			pressing = false;
		}
	}
}
