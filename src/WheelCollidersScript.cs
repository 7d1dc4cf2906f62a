/*
 * Skid sound for the car. Start adds a half-volume AudioSource with the SkidClip resource, and a
 * WheelEffects on every child. The sound keeps playing as long as PlayAudio is called at least
 * every 0.1 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;

public class WheelCollidersScript : MonoBehaviour {
	private bool pl=false;
	AudioSource m_AudioSource;
	bool playingAudio=false;
	// Use this for initialization
	void Start () {

		
		m_AudioSource = gameObject.AddComponent<AudioSource>();
		m_AudioSource.volume = 0.5f;
		m_AudioSource.playOnAwake = false;
		m_AudioSource.clip = Resources.Load<AudioClip>("SkidClip");
		for(int i=0;i<transform.childCount;i++)
		{
			transform.GetChild(i).gameObject.AddComponent<WheelEffects>();
		}
		
	}
	
	public void PlayAudio()
    {
		pl=true;
        if (!playingAudio)
        {
            m_AudioSource.Play();
            playingAudio = true;
			StartCoroutine("StartPlayAudio");
        }
    }

    public void StopAudio()
    {
        if (playingAudio)
        {
            m_AudioSource.Stop();
            playingAudio = false;
        }
    }
	
	/// <summary>
	/// Clears pl and waits 0.1 seconds; if PlayAudio set pl again in the meantime it repeats,
	/// otherwise it stops the sound.
	/// </summary>
	public IEnumerator StartPlayAudio()
	{
			pl=false;
			yield return new WaitForSeconds(.1f);
			if(pl)
			{
				StartCoroutine("StartPlayAudio");
			}
			else
			{
				StopAudio();
			}
	}

}
