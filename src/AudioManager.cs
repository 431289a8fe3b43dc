using UnityEngine;

/// <summary>
/// Awake overwrites _instance, so when several copies exist, the one that woke last is returned.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager _instance;

    void Awake()
    {
        _instance = this;
    }

    public static AudioManager GetInstance()
    {
        return _instance;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Plays a sound by creating an empty game object with an AudioSource
    /// and attaching it to the given transform (so it moves with the transform). Destroys it after it finished playing.
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform emitter)
    {
        return Play(clip, emitter, 1f, 1f);
    }

    /// <summary>
    /// Plays a sound by creating an empty game object with an AudioSource
    /// and attaching it to the given transform (so it moves with the transform). Destroys it after it finished playing.
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform emitter, float volume)
    {
        return Play(clip, emitter, volume, 1f);
    }

    /// <summary>
    /// Plays a sound by creating an empty game object with an AudioSource
    /// and attaching it to the given transform (so it moves with the transform). Destroys it after it finished playing.
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
    {
        //Create an empty game object
        GameObject gameObject = new GameObject("Audio: " + clip.name);
        // The position is set before parenting, so the sound starts at the emitter and then
        // follows it. Destroying the emitter also destroys the sound.
        gameObject.transform.position = emitter.position;
        gameObject.transform.parent = emitter;

        //Create the source
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        // Lifetime is clip.length scaled by pitch: at pitch 0.5, a 2 s clip takes 4 s to play.
        Destroy(gameObject, clip.length / pitch);
        return source;
    }

    /// <summary>
    /// Plays a sound at the given point in space by creating an empty game object with an AudioSource
    /// in that place and destroys it after it finished playing.
    /// </summary>
    public AudioSource Play(AudioClip clip, Vector3 point)
    {
        return Play(clip, point, 1f, 1f);
    }

    /// <summary>
    /// Plays a sound at the given point in space by creating an empty game object with an AudioSource
    /// in that place and destroys it after it finished playing.
    /// </summary>
    public AudioSource Play(AudioClip clip, Vector3 point, float volume)
    {
        return Play(clip, point, volume, 1f);
    }

    /// <summary>
    /// Plays a sound at the given point in space by creating an empty game object with an AudioSource
    /// in that place and destroys it after it finished playing.
    /// </summary>
    public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch)
    {
        //Create an empty game object
        GameObject gameObject = new GameObject("Audio: " + clip.name);
        // Not parented, so the sound stays at this point even if whatever triggered it moves or is
        // destroyed.
        gameObject.transform.position = point;

        //Create the source
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        Destroy(gameObject, clip.length / pitch);
        return source;
    }
}
