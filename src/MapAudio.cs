/*
 * Offers two parameterless methods: one plays the wind AudioSource, the other sets the animator's
 * playMessage trigger.
 */
using UnityEngine;

public class MapAudio : MonoBehaviour {
    public AudioSource windAudioSource;
    public Animator levelUnlockedMessageAnimator;
    
    void PlayWindSound ()
    {
        windAudioSource.Play();
    }

    void PlayLevelUnlockedMessage ()
    {
        levelUnlockedMessageAnimator.SetTrigger("playMessage");
    }
}
