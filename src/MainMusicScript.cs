/*
 * Keeps one music player alive across scenes, identified by the object name mainMusic1. Later
 * copies destroy themselves in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMusicScript : MonoBehaviour
{
	public AudioClip mainMenuAudioClip, garageAudioClip;

	// Use this for initialization
	void Start ()
	{
		GameObject go = GameObject.Find ("mainMusic1");
		if (!go) {
			SceneManager.sceneLoaded += SceneManager_sceneLoaded;
			// Volume is a tenth of the saved music setting, for example 0.1 for a setting of 1.
			GetComponent<AudioSource> ().volume = 0.1f * MyGameSaver.CMusic;
			GetComponent<AudioSource> ().Play ();
			gameObject.name = "mainMusic1";
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}
	
	void SceneManager_sceneLoaded (Scene arg0, LoadSceneMode arg1)
	{
		var buildIndex = arg0.buildIndex;
		// Build indices above 3 stop the music and unhook the handler. Index 1 uses the menu clip,
		// and indices 0, 2 and 3 use the garage clip.
		if (buildIndex > 3) {
			SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
			Destroy (gameObject);
		} else {
			var audioSource = GetComponent<AudioSource> ();
			if (buildIndex == 1) {
				audioSource.clip = mainMenuAudioClip;
			} else {
				audioSource.clip = garageAudioClip;
			}
			if (!audioSource.isPlaying) {
				audioSource.Play ();
			}
		}
	}

	public void RefreshVolume ()
	{
		GetComponent<AudioSource> ().volume = 0.1f * MyGameSaver.CMusic;
	}
	
}
