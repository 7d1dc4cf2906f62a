/*
 * On start, gathers the positions of the children of "Waypoints" in child order, builds a spline
 * through them, and tweens this object along it back and forth.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathSplines : MonoBehaviour {

	private LTSpline cr;
	
	
	public float moveSpeed = 20.0f;
	private GameObject avatar1; 
	private List<Vector3> path;
	// Use this for initialization
	void Start () {
		avatar1=this.gameObject;

		path = new List<Vector3>();		
		
		Transform path1 = GameObject.Find("Waypoints").transform;
		for (int i = 0; i < path1.childCount; i++)
		{
			 path.Add(path1.GetChild(i).position);
		}
		
				
		cr = new LTSpline(path.ToArray());			
		// moveSpeed is the tween's duration in seconds, so a larger value gives slower movement.
		LeanTween.move(avatar1, cr, moveSpeed).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
	}
	
}
