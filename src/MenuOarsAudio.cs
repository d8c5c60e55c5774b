/*
 * Looks up the OarsSound object's AudioSource at Start and plays it when PlayOarsSound runs.
 */
using UnityEngine;

public class MenuOarsAudio : MonoBehaviour {
    private AudioSource _oarsAudioSource;

    void Start ()
    {
        _oarsAudioSource = GameObject.Find("OarsSound").GetComponent<AudioSource>();
    }

	void PlayOarsSound ()
    {
        _oarsAudioSource.Play();
    }
}
