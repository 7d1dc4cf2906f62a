/*
 * Sets this object's world rotation to a pure yaw of the given angle.
 */
using UnityEngine;

public class MapSpriteFix : MonoBehaviour
{
	public void FixMapSprite(float a){
		transform.rotation = Quaternion.Euler(new Vector3(0, a, 0));
	}
}
