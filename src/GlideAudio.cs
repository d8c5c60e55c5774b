/*
 * Finds the AudioSource on the object named GlideSound at Start. Its two private methods start
 * AudioController's quick fade-in and fade-out coroutines on that source.
 */
using UnityEngine;

public class GlideAudio : MonoBehaviour {
    private AudioSource _glideAudioSource;

    void Start ()
    {
        _glideAudioSource = GameObject.Find("GlideSound").GetComponent<AudioSource>();
    }
	
	void GlideSoundFadeIn ()
    {
        StartCoroutine(AudioController.FastFadeIn(_glideAudioSource));
    }

    void GlideSoundFadeOut ()
    {
        StartCoroutine(AudioController.FastFadeOut(_glideAudioSource));
    }
}
