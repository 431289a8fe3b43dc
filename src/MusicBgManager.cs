/*
 * Starts background music once, in Start. A coroutine picks a random clip based on the play count,
 * loads it asynchronously from Resources, waits 0.5 s and plays it looped at volume 0.3.
 * PauseMusic and ResumeMusic control the same AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicBgManager : MonoBehaviour
{
    public GameObject pianoPlayer;
    public AudioSource audioSource;

    IEnumerator LoadMusic()
    {
        int gameCount = Constants.GetGamePlayedTimes();
        ResourceRequest request;
        // Random.Range with ints excludes the upper bound, so up to two games give Music1–Music3,
        // and later games give Music4–Music9 with pianoPlayer shown.
        if (gameCount <= 2)
        {
            request = Resources.LoadAsync<AudioClip>("Music/Music" + Random.Range(1, 4));
        }
        else
        {
            pianoPlayer.SetActive(true);
            request = Resources.LoadAsync<AudioClip>("Music/Music" + Random.Range(4, 10));
        }

        while (!request.isDone)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        audioSource.clip = request.asset as AudioClip;
        audioSource.loop = true;
        audioSource.volume = 0.3f;
        audioSource.pitch = 1;
        audioSource.Play();
    }

    void Start()
    {
        StartCoroutine(LoadMusic());
    }

    public void ResumeMusic()
    {
        audioSource.Play();
    }

    public void PauseMusic()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Pause();
        }
    }
}
