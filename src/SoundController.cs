/*
 * Each play method hands one clip field to one of two AudioSources; both sources and the clips
 * must be assigned before use, and the static instance is set only once Awake has run.
 */
using UnityEngine;

/// <summary>
/// Plays the gameplay music on its own source and every effect as a one-shot on the other.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController instance;

    public AudioSource musicSource;
    public AudioSource effectsSource;
    public AudioClip gamePlayBG;
    public AudioClip levelFail;
    public AudioClip levelComplete;
    public AudioClip normalClick;
    public AudioClip horn;
    public AudioClip timeInc;

    void Awake()
    {
        instance = this;
    }

    public void playBGGamePlay()
    {
        // Setting loop before Play keeps the background track repeating.
        musicSource.clip = gamePlayBG;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void levelFailSound()
    {
        // PlayOneShot leaves effectsSource.clip unchanged, so effects can overlap.
        effectsSource.PlayOneShot(levelFail);
    }

    public void levelCompleteSound()
    {
        effectsSource.PlayOneShot(levelComplete);
    }

    public void playNormalClickSound()
    {
        effectsSource.PlayOneShot(normalClick);
    }

    public void hornSound()
    {
        effectsSource.PlayOneShot(horn);
    }

    public void playTimeIncSound()
    {
        effectsSource.PlayOneShot(timeInc);
    }
}
