/*
 * Closes the tutorial overlay. It restores the button image, shows the main menu screen and the
 * ship parent, and then hides the tutorial screen.
 */
using UnityEngine;

public class TutorialCloseButton : UIButton
{
    public GameObject tutorialScreen;
    public GameObject mainMenuScreen;
    public GameObject shipParent;

    public override void OnTouchDown()
    {
        base.OnTouchDown();
    }

    public override void OnTouchCancel()
    {
        base.OnTouchCancel();
    }
    public override void OnTouchUp()
    {
        SetOriginalImage();
        mainMenuScreen.SetActive(true);
        tutorialScreen.SetActive(false);
        shipParent.SetActive(true);
    }
}
