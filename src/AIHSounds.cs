/*
 * Plays a ranged enemy's sounds on its AudioSource, picking a random clip from each array. Hit
 * sounds play at most once per second per enemy, and the detect sound is throttled across all
 * enemies.
 */
using UnityEngine;
using System.Collections;

public class AIHSounds : MonoBehaviour {

    private AudioSource a;


    public AudioClip moveSound;
    public AudioClip[] damageSound;
    public AudioClip[] detectSound;
    public AudioClip[] dieSound;
    public AudioClip attackSound;

    private bool startDamageSound;
    /// <summary>
    /// Static, so all AIHSounds share it: the time of the last detect sound, so at most one plays
    /// per 10 seconds across every enemy.
    /// </summary>
    public static float detectSoundTime = -10;

    private void OnEnable()
	{
		a = gameObject.GetComponent<AudioSource>();
	}


    public void MoveSound()
    {

    }

    public void DamageSound() {
        if(!startDamageSound)
            StartCoroutine("StartDamageSound");
    }

    public void DieSound()
    {
        a.Stop();
        // Each clip array must be non-empty, because Random.Range(0, 0) returns 0 and indexing an
        // empty array throws. Current playback stops and the source switches to linear falloff
        // over 50 units before the death clip.
        int g = Random.Range(0, dieSound.Length);
        a.rolloffMode = AudioRolloffMode.Linear;
        a.spatialBlend = 0.25f;
        a.maxDistance = 50;
        a.PlayOneShot(dieSound[g]);
    }

    public void AttackSound()
    {
        a.PlayOneShot(attackSound);
    }

    public void DetectSound() {
        if(Time.time >= detectSoundTime + 10)
            StartDetectSound();
    }


    public IEnumerator StartDamageSound()
    {
        startDamageSound = true;
        int g = Random.Range(0, damageSound.Length);
        a.PlayOneShot(damageSound[g]);
        yield return new WaitForSeconds(1);
        startDamageSound = false;
    }

    public void StartDetectSound()
    {
        detectSoundTime = Time.time;
        int g = Random.Range(0, detectSound.Length);
        // The detect clip plays from a separate, unparented object at the enemy's current
        // position. That object is destroyed after the clip's length, so the clip does not depend
        // on this object's AudioSource.
        AudioSource source = new GameObject { transform = { position = gameObject.transform.position } }.AddComponent<AudioSource>();
        source.rolloffMode = AudioRolloffMode.Linear;
        source.spatialBlend = 0.25f;
        source.maxDistance = 50;
        source.PlayOneShot(detectSound[g]);
        Destroy(source.gameObject, detectSound[g].length);
    }
}
