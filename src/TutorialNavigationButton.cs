/*
 * On release, restores its image and asks the tutorial script to move in this button's direction.
 */
using UnityEngine;

public class TutorialNavigationButton : UIButton
{
    public TutorialScript tutorialScript;
    public NavigationButtonType navigationButtonType;

    public override void OnTouchUp()
    {
        SetOriginalImage();
        tutorialScript.NavigationAction(navigationButtonType);
    }
}
