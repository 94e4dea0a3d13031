/*
 * Keeps a static Instance set by the latest copy to wake, and adds two AudioSources to its own
 * object: one for one-shot clips, and a looping one for music that starts the start clip at once.
 * ChangeMusic plays the game clip for any type but MusicStart.
 */
using UnityEngine;

/// <summary>
/// Plays the click and effect sounds and the background music; kept across scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioClip sound_click;
    public AudioClip music_start;
    public AudioClip music_game;

    private AudioSource mSoundSource;
    private AudioSource mMusicSource;

    void Awake()
    {
        Instance = this;
        mSoundSource = gameObject.AddComponent<AudioSource>();
        mMusicSource = gameObject.AddComponent<AudioSource>();
        mMusicSource.loop = true;
        ChangeMusic(MusicType.MusicStart);
    }

    public void PlaySound(AudioClip clip)
    {
        mSoundSource.PlayOneShot(clip);
    }

    public void PlayClickSound()
    {
        PlaySound(sound_click);
    }

    public void ChangeMusic(MusicType type)
    {
        mMusicSource.clip = type == MusicType.MusicStart ? music_start : music_game;
        mMusicSource.Play();
    }
}
