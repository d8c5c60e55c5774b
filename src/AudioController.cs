/*
 * Holds static music and sound flags read from PlayerPrefs at Start, and provides coroutines that
 * ramp an AudioSource's volume with Mathf.Lerp. Callers run these coroutines with StartCoroutine
 * on their own MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour {
    internal static bool isMusicOn;
    internal static bool isSoundOn;

	void Start ()
    {
        // GetInt returns 0 for a missing key, so both flags stay false until the settings store 1.
        isMusicOn = PlayerPrefs.GetInt("Music") == 1;
        isSoundOn = PlayerPrefs.GetInt("Sound") == 1;
    }
	
	public static IEnumerator FadeOut(AudioSource audioSource, float timer)
    {
        float start = audioSource.volume;
        float end = 0.0f;
        float i = 0.0f;
        // i grows by deltaTime/timer each frame, so the fade lasts about timer seconds; e.g. timer
        // 5 with 0.02 s frames takes 250 frames. Lerp clamps i, so the last step lands exactly on
        // 0, and timer 0 gives infinity and ends in one step.
        float step = 1.0f / timer;

        while (i < 1.00f)
        {
            i += step * Time.deltaTime;
            audioSource.volume = Mathf.Lerp(start, end, i);

            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    public static IEnumerator FastFadeIn(AudioSource audioSource)
    {
        float start = 0.0f;
        float end = 1.0f;
        float i = 0.0f;
        float step = 0.2f;

        while (i < 1.00f)
        {
            // The rate is 0.2 × 12 = 2.4 per second, so the fade takes about 0.42 s. It always
            // ends at volume 1, whatever the level was before.
            i += step * Time.deltaTime * 12.0f;
            audioSource.volume = Mathf.Lerp(start, end, i);

            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    public static IEnumerator FastFadeOut(AudioSource audioSource)
    {
        float start = audioSource.volume;
        float end = 0.0f;
        float i = 0.0f;
        float step = 0.2f;

        while (i < 1.00f)
        {
            i += step * Time.deltaTime * 12.0f;
            audioSource.volume = Mathf.Lerp(start, end, i);

            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }
}
