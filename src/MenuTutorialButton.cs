/*
 * Opens the tutorial from the main menu. On release it hides the swipe hint, shows the tutorial
 * screen, and hides the main menu screen and the ship parent. It then hands those two hidden
 * objects to the TutorialCloseButton in the scene.
 */
using UnityEngine;

public class MenuTutorialButton : UIButton
{
    #region Variables

    public GameObject tutorialScreen;
    public GameObject mainMenuScreen;
    public GameObject shipParent;
    public GameObject shipSwipeIndicator;

    #endregion





    #region Methods

    public override void OnTouchDown()
	{
		base.OnTouchDown ();
	}

	public override void OnTouchCancel()
	{
		base.OnTouchCancel ();
	}

	public override void OnTouchUp()
	{
		SetOriginalImage();
        shipSwipeIndicator.SetActive(false);
        EnableTutorialScreen();
        DisableMainMenuScreen();
        DisableShipParent();
    }

    private void DisableMainMenuScreen()
    {
        mainMenuScreen.SetActive(false);
    }

    private void DisableShipParent()
    {
        shipParent.SetActive(false);
    }

    private void EnableTutorialScreen()
    {
        // On iPad the screen is moved to x = 1.5, y = 0; elsewhere it keeps its scene position.
        if(ApplicationManager.instance.isIpad)
            tutorialScreen.transform.position = new Vector3(1.5f, 0);
        tutorialScreen.SetActive(true);
        // FindObjectOfType only returns active objects, so the tutorial screen is activated first;
        // a TutorialCloseButton must be active in the scene, or this line throws.
        FindObjectOfType<TutorialCloseButton>().mainMenuScreen = mainMenuScreen;
        FindObjectOfType<TutorialCloseButton>().shipParent = shipParent;
    }

    #endregion
}
