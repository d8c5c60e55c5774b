/*
 * On release, fires the camera's "fromCredits" trigger and freezes the credits animation by
 * setting its speed to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsOptionsButton : UIButton
{
    public Animator cameraAnimator, creditsAnimator;
    public override void OnTouchUp()
    {
        base.OnTouchUp();
        cameraAnimator.SetTrigger("fromCredits");
        creditsAnimator.speed = 0;
    }
}
