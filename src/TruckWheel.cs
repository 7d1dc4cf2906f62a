using UnityEngine;

public class TruckWheel : MonoBehaviour {
	public Transform wTransform;
	Transform myTransform;
	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the world rotation of wTransform every frame, so wTransform has to be assigned.
		myTransform.rotation = wTransform.rotation;
	}
}
