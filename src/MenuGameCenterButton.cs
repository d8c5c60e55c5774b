/*
 * Opens the platform's score screen when released. On iPhone it shows the social leaderboard UI.
 * On Android it points the shared touch handler at the UI camera and opens a popup, and
 * PopupCloseButton later hands input back to the main camera.
 */
using UnityEngine;

public class MenuGameCenterButton : UIButton
{
    #region Variables

    public GameObject googlePlaySelectionPopup;
    public ButtonTouchHandler buttonTouchHandler;
    public Camera uiCamera;

    #endregion





    #region Methods

    public override void OnTouchUp()
    {
        SetOriginalImage();

        // Other platforms only restore the button's image.
        switch (Application.platform)
        {
                //On iOS shows the Game Center leaderboard
            case RuntimePlatform.IPhonePlayer:
                UnityEngine.Social.ShowLeaderboardUI();
                break;
                //On Android shows the Google Play selection popup
            case RuntimePlatform.Android:
                buttonTouchHandler.uiCamera = uiCamera;
                googlePlaySelectionPopup.SetActive(true);
                break;
        }       
    }

    #endregion
}
