/// <summary>
/// Handles the resume button: on release it unpauses the game and tells the linked ButtonGamePause
/// to hide the pause menu and show the level's UI again.
/// </summary>
public class ButtonGameResume : UIButton
{
    public ButtonGamePause pauseButton;

    public override void OnTouchUp()
    {
        SetOriginalImage();
        GoogleAnalytics.Client.SendEventHit(this.ToString(), this.GAAction(), string.Empty, -1, false);
        GameManager.instance.IsPaused = false;
        pauseButton.HidePauseMenu();
        pauseButton.ShowUIElements();
    }
}
