/*
 * Plays all game audio through one AudioSource. The menu and gameplay music replace its clip and
 * loop it, while the fire, hit and game-over sounds go through PlayOneShot and leave the looping
 * clip set.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource audioSource;
    public AudioClip gameMenuClip;
    public AudioClip gamePlayClip;
    public AudioClip fireClip;
    public AudioClip hitClip;
    public AudioClip gameOverClip;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void PlayGameMenuAudioLoop()
    {
        PlayLoop(gameMenuClip);
    }

    public void PlayGamePlayAudioLoop()
    {
        PlayLoop(gamePlayClip);
    }

    void PlayLoop(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void PlayFireAudio()
    {
        audioSource.PlayOneShot(fireClip);
    }

    public void PlayHitAudio()
    {
        audioSource.PlayOneShot(hitClip);
    }

    public void PlayGameOverAudio()
    {
        audioSource.PlayOneShot(gameOverClip);
    }

    /// <summary>
    /// Halts the looping music; a later PlayOneShot does not restart it.
    /// </summary>
    public void Stop()
    {
        audioSource.Stop();
    }
}
