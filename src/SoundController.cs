using UnityEngine;

/// <summary>
/// Plays the sound effects and the background music. OnSound mutes the effects and OnMusic the
/// music; the settings panel flips them.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Instance;

    public Sound Sound = new Sound();
    /// <summary>
    /// Effects are one-shots on SoundSource; the background track loops on MusicSource, which
    /// keeps the last clip given to PlayBg so it can be resumed.
    /// </summary>
    public AudioSource SoundSource;
    public AudioSource MusicSource;

    public bool OnSound = true;
    public bool OnMusic = true;

    private void Awake()
    {
        // Set in Awake because menus read it in their own OnEnable and Start.
        Instance = this;
    }

    public void PlaySound(AudioClip clip, float volume = 1f)
    {
        if (!OnSound)
        {
            return;
        }
        SoundSource.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// The clip is kept even while music is off, so turning music on plays the track of the
    /// current screen.
    /// </summary>
    public void PlayBg(AudioClip clip, float volume = 1f, bool loop = true)
    {
        MusicSource.clip = clip;
        MusicSource.volume = volume;
        MusicSource.loop = loop;
        if (OnMusic)
        {
            MusicSource.Play();
        }
    }

    public static void StopBackgroundSound()
    {
        Instance.MusicSource.Stop();
    }

    public static void PlayBackgroundSound()
    {
        Instance.MusicSource.Play();
    }
}
