/*
 * Records the attached AudioSource's pitch at Start in a field other code can read.
 */
using UnityEngine;

public class BeerMugAudioController : MonoBehaviour {
    internal float startingPitch;
    internal float pickUpTime;

    void Start()
    {
        startingPitch = GetComponent<AudioSource>().pitch;
    }
}
