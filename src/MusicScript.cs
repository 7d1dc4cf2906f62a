/*
 * Plays the level or mission playlist on its AudioSource, polling every 2 seconds and moving to
 * the next clip whenever playback has stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicScript : MonoBehaviour
{
    public List<AudioClip> levelMusicClips;
    public List<AudioClip> missionMusicClips;
    private AudioSource a;
    private int c;
    private int cml;
    private int cmm;

    void Start()
    {
        a = GetComponent<AudioSource>();
        a.volume = .1f * MyGameSaver.CMusic;

        cml = levelMusicClips.Count - 1;
        cmm = missionMusicClips.Count - 1;

        StartLevelMusic();
    }

    public void StartLevelMusic()
    {
        // CancelInvoke stops the other playlist's polling, so only one list drives the source.
        CancelInvoke();
        a.Stop();
        // Playback begins at the clip after the random pick, because the check increments c before
        // using it; with three clips and a pick of 2, c wraps to 0.
        c = Random.Range(0, cml + 1);

        InvokeRepeating("LevelMusicCheck", 0.1f, 2f);
    }
    private void LevelMusicCheck()
    {
        if (!a.isPlaying)
        {
            c++;
            if (c > cml)
            {
                c = 0;
            }
            a.clip = levelMusicClips[c];
            a.Play();
        }
    }

    public void StartMissionMusic()
    {
        CancelInvoke();
        a.Stop();
        c = Random.Range(0, cmm + 1);

        InvokeRepeating("MissionMusicCheck", 0.1f, 2f);
    }
    private void MissionMusicCheck()
    {
        if (!a.isPlaying)
        {
            c++;
            if (c > cmm)
            {
                c = 0;
            }
            a.clip = missionMusicClips[c];
            a.Play();
        }
    }
}
