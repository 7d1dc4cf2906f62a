/*
 * Doubles a garage weapon model when its saved upgrade level is 2 or more, with the car and weapon
 * indices parsed from names like car3 and W2 on its ancestors.
 */
using UnityEngine;

public class Garage2Weapons : MonoBehaviour {
	public void Start () {
		if (!transform.parent.parent.parent.gameObject.name.Contains ("car")) {
			return;
		}
		// Names are one-based, so car3 and W2 give indices 2 and 1.
		int a = int.Parse (transform.parent.parent.parent.gameObject.name.Replace ("car", string.Empty)) - 1;
		int b = int.Parse (transform.parent.gameObject.name.Replace ("W", string.Empty)) - 1;
		int c = MyGameSaver.LoadWeaponUpgrade (a, b);
		if (c >= 2) {
			Set2W ();
		}
	}

	/// <summary>
	/// Moves this object out from under its parent while the parent's transform is reset, puts it
	/// back, then clones the parent as a flipped copy rotated 180 degrees about z under this
	/// object.
	/// </summary>
	public void Set2W(){
		GameObject go = gameObject.transform.parent.gameObject;
		gameObject.transform.parent = go.transform.parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		gameObject.transform.parent = go.transform;
		// Disabled before cloning so the copy of this script in the clone never runs Start and
		// doubles the model again.
		enabled = false;
		GameObject go2 = Instantiate (go, go.transform.position, go.transform.rotation);
		go2.transform.parent = go.transform.parent;
		go2.transform.localRotation = Quaternion.Euler (new Vector3(0, 0, 180));
		go2.transform.localScale = new Vector3 (1, -1, 1);
		go2.transform.parent = transform;
		Destroy (this);
	}
}
