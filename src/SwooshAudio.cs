/*
 * Starts the swoosh loop at Start and fades it in or out when the two private methods run, but
 * only when the stored Sound setting is 1.
 */
using UnityEngine;

public class SwooshAudio : MonoBehaviour {
    public AudioClip swooshLoop;

    private AudioSource _swooshAudioSource;

    void Start ()
    {
        _swooshAudioSource = GetComponent<AudioSource>();

        _swooshAudioSource.clip = swooshLoop;
        _swooshAudioSource.Play();
    }

    void PlaySwooshIntro () //To start when animation clip plays
    {
        // A missing Sound key reads as 0, so no fade happens. Either way, the loop keeps playing
        // at its current volume.
        if (PlayerPrefs.GetInt("Sound") == 1)
            StartCoroutine(AudioController.FastFadeIn(_swooshAudioSource));
    }

    void PlaySwooshOutro () //To stop when animation clip ends
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
            StartCoroutine(AudioController.FastFadeOut(_swooshAudioSource));
    }
}
