/*
 * Fade plays the Animation component that Start caches from this object.
 */
using UnityEngine;

public class FadeToBlack : MonoBehaviour {

    Animation _anim;

    void Start()
    {
        _anim = GetComponent<Animation>();
    }

    public void Fade(float time = 2f)
    {
        _anim.Play();
    }

}
