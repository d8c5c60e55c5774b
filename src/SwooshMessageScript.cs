/*
 * Animation-event helpers for a swoosh message. They toggle its animator's animationFinished bool
 * and hide the object when it is done.
 */
using UnityEngine;

public class SwooshMessageScript : MonoBehaviour
{
    private Animator _swooshMessageAnimator;
	
	void Start ()
    {
        _swooshMessageAnimator = GetComponent<Animator>();
	}

    #region Animation Events
    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    void SetAnimationFinishedToTrue()
    {
        _swooshMessageAnimator.SetBool("animationFinished", true);
    }

    void SetAnimationFinishedToFalse()
    {
        _swooshMessageAnimator.SetBool("animationFinished", false);
    }
    #endregion
}
