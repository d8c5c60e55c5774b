/*
 * Plays the snake's three clips on one AudioSource found at Start: the growl loops, while strike
 * and devour play once. Each play call swaps the clip, so starting one replaces whatever was
 * playing. FadeOut ramps the volume down over about five seconds.
 */
using UnityEngine;

public class SnakeAudio : MonoBehaviour {
    public AudioClip growl;
    public AudioClip strike;
    public AudioClip devour;

    private AudioSource _snakeAudioSource;

    void Start ()
    {
        _snakeAudioSource = GetComponent<AudioSource>();
    }
	
	public void PlayGrowl ()
    {
        // Skips the call when the component or its GameObject is inactive, since Unity will not
        // play a disabled source.
        if (_snakeAudioSource.isActiveAndEnabled)
        {
            _snakeAudioSource.clip = growl;
            if (!_snakeAudioSource.loop)
            {
                _snakeAudioSource.loop = true;
            }

            _snakeAudioSource.Play();
        }
    }

    public void PlayStrike ()
    {
        if (_snakeAudioSource.isActiveAndEnabled)
        {
            _snakeAudioSource.clip = strike;
            if (_snakeAudioSource.loop)
            {
                _snakeAudioSource.loop = false;
            }

            _snakeAudioSource.Play();
        }
    }

    public void PlayDevour ()
    {
        if (_snakeAudioSource.isActiveAndEnabled)
        {
            _snakeAudioSource.clip = devour;
            if (_snakeAudioSource.loop)
            {
                _snakeAudioSource.loop = false;
            }

            _snakeAudioSource.Play();
        }
    }

    public void FadeOut()
    {
        // Only the volume changes here; playback and the loop flag are left as they are, so the
        // source keeps playing at volume 0.
        StartCoroutine(AudioController.FadeOut(_snakeAudioSource, 5));
    }
}
