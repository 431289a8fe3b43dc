/*
 * Spawns a temporary GameObject with an AudioSource for each clip, either parented to an emitter
 * Transform or placed at a world point, and schedules it for destruction once the clip has
 * finished. The shorter overloads fill in a volume and pitch of 1 and forward to the four-argument
 * forms. Only the Vector3 Play overloads check Constants.IsUseAudio() and return null when it is
 * false; the emitter, delayed and looping paths play regardless.
 */
using UnityEngine;

/// <summary>
/// Plays clips on throwaway GameObjects that are destroyed once the clip has played.
/// </summary>
public class BaseAudioController : MonoBehaviour
{
    public AudioSource Play(AudioClip clip, Transform emitter)
    {
        return Play(clip, emitter, 1f, 1f);
    }

    public AudioSource Play(AudioClip clip, Transform emitter, float volume)
    {
        return Play(clip, emitter, volume, 1f);
    }

    public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
    {
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = emitter.position;
        // The position is set before parenting, so the sound starts at the emitter and then
        // follows it as it moves; destroying the emitter also removes this child object.
        go.transform.parent = emitter;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        // The lifetime is divided by pitch because a higher pitch plays the clip faster: a 2 s
        // clip at pitch 2 ends after 1 s.
        Destroy(go, clip.length / pitch);
        return source;
    }

    public AudioSource Play(AudioClip clip, Vector3 point)
    {
        return Play(clip, point, 1f, 1f);
    }

    public AudioSource Play(AudioClip clip, Vector3 point, float volume)
    {
        return Play(clip, point, volume, 1f);
    }

    public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch)
    {
        if (!Constants.IsUseAudio())
        {
            return null;
        }
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = point;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        Destroy(go, clip.length / pitch);
        return source;
    }

    public AudioSource PlayDelay(AudioClip clip, Vector3 point, float delay)
    {
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = point;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.PlayDelayed(delay);
        // The delay is added so the object outlives the clip: a 2 s clip delayed 0.5 s is
        // destroyed at 2.5 s.
        Destroy(go, clip.length + delay);
        return source;
    }

    public AudioSource PlayLoop(AudioClip clip, Vector3 point)
    {
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = point;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        source.Play();
        // No destruction is scheduled here, so the caller owns the looping source and must stop
        // and remove its GameObject.
        return source;
    }
}
