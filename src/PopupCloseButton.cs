/*
 * Closes a popup when released. It hands the shared touch handler back to the main camera, hides
 * the navigation buttons if any are assigned, and deactivates the popup.
 */
using UnityEngine;

public class PopupCloseButton : UIButton
{
    #region Variables

    public GameObject popup;
    public GameObject popupNavigationButtons;
    public ButtonTouchHandler buttonTouchHandler;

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
        buttonTouchHandler.uiCamera = Camera.main;
        // Null is allowed and skips this step.
        if (popupNavigationButtons != null)
        {
            popupNavigationButtons.SetActive(false);
        }
        popup.SetActive(false);
	}

    #endregion
}
