/*
 * Opens and closes the level map. The first time, it caches the map camera (LevelMap's first
 * child) and that camera's yaw. Each time the map opens, it turns every MapSpriteFix to that yaw.
 */
using UnityEngine;

public class MapScript : MonoBehaviour
{
	private GameObject mapCamera;
	private float r;

	public void ShowMap ()
	{
		if (!mapCamera) {
			mapCamera = GameObject.Find ("LevelMap").transform.GetChild (0).gameObject;
			r = mapCamera.transform.eulerAngles.y;
		}
		mapCamera.SetActive (true);
		transform.GetChild (0).gameObject.SetActive (true);
		var ob = FindObjectsOfType<MapSpriteFix> ();
		foreach(var a in ob){
			a.FixMapSprite(r);
		}
	}

	public void BtnX ()
	{
		transform.GetChild (0).gameObject.SetActive (false);
		GameObject.Find ("LevelMap").transform.GetChild (0).gameObject.SetActive (false);
		MyGameMenuBase.HidePanel("PanelMap");
		// Closing also hides the map panel and resumes the game.
		MyGameMenuBase.PauseGame(false);
	}
}
