/*
 * Destroy waits the length of this object's AudioSource clip and then deactivates the object, so
 * the splash sound can finish.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour {

	AudioClip _splashAudioClip;

	// Use this for initialization
	void Start () {
		_splashAudioClip = GetComponent<AudioSource>().clip;
	}

	void Destroy()
	{
		Invoke("DisableSplash", _splashAudioClip.length);
	}

	void DisableSplash()
	{
		gameObject.SetActive(false);
	}

}
