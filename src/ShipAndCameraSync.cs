/*
 * Relays ship animation moments to the main camera's animator and the glide animator through
 * animator parameters. It uses animators cached in Start, so Start must run before any of these
 * methods fire.
 */
using UnityEngine;

public class ShipAndCameraSync : MonoBehaviour
{
    public Animator glideAnimator;

    Animator _mainCameraAnimator;
    Animator _shipSpritesAnimator;

    // Use this for initialization
    void Start ()
    {
        _mainCameraAnimator = Camera.main.GetComponent<Animator>();
        _shipSpritesAnimator = GetComponent<Animator>();
    }

    #region Animation Events
    /// <summary>
    /// Sets the camera's shipAnimationEnded bool so its state machine can follow the ship; the
    /// False variant clears it again.
    /// </summary>
    void ShipAnimationEndedTrue()
    {
        _mainCameraAnimator.SetBool("shipAnimationEnded", true);
    }

    void ShipAnimationEndedFalse()
    {
        _mainCameraAnimator.SetBool("shipAnimationEnded", false);
    }

    void ResetTriggers()
    {
        // Clears a pending menuButtonPressed on both animators so it cannot fire a second
        // transition.
        _mainCameraAnimator.ResetTrigger("menuButtonPressed");
        _shipSpritesAnimator.ResetTrigger("menuButtonPressed");
    }

    void PlayGlideAnimation()
    {
        glideAnimator.SetTrigger("menuButtonPressed");
    }

    void Row()
    {
        _shipSpritesAnimator.SetTrigger("row");
    }
    #endregion
}
