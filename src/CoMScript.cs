/*
 * Sets the Rigidbody's centre of mass to com, in local space, at Start.
 */
using UnityEngine;

public class CoMScript : MonoBehaviour {
	public Vector3 com=Vector3.zero;
	
	void Start () {
		GetComponent<Rigidbody>().centerOfMass = com;
	}
}
