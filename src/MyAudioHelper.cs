/*
 * Three play methods each pass one public clip field to the inherited Play, together with
 * Vector3.zero and two fixed numbers.
 */
using UnityEngine;

public class MyAudioHelper : BaseAudioController
{

    public AudioClip zombie_coming;
    public AudioClip fail_audio;
    public AudioClip boom_audio;

    public void PlayZombieComing()
    {
        Play(zombie_coming, Vector3.zero, 0.7f, 1.2f);
    }
    public void PlayFailAudio()
    {
        Play(fail_audio, Vector3.zero, 0.5f, 1.0f);
    }

    public void PlayBoomAudio()
    {
        Play(boom_audio, Vector3.zero, 0.6f, 1.0f);
    }
}
