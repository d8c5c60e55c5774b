/*
 * Options button that, on release, fires the camera's "toCredits" trigger and starts the credits
 * animator.
 */
using UnityEngine;

public class OptionsCreditsButton : UIButton
{
    #region Variables

    public Animator cameraAnimator;
    public Animator creditsAnimator;

    private bool isInCredits;

    #endregion





    #region Methods

    void OnEnable()
    {
        // Reset every time the object is enabled.
        isInCredits = false;
    }

    public override void OnTouchUp()
    {
        base.OnTouchUp();
        if (!isInCredits)
        {
            cameraAnimator.SetTrigger("toCredits");
            creditsAnimator.SetTrigger("go");
            // Runs the credits animator at normal speed, whatever speed it was left at.
            creditsAnimator.speed = 1;
        }
        else
        {
            cameraAnimator.SetTrigger("fromCredits");
        }
    }

    #endregion
}
