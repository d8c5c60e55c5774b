/*
 * Handles the in-level pause button. A tap, or losing app focus, pauses the game, hides the
 * counters and this button, and brings the pause menu into view. Objects are shown and hidden by
 * moving them 10 units down from positions saved in Start, not by deactivating them.
 * ButtonGameResume undoes the pause by calling HidePauseMenu and ShowUIElements.
 */
using UnityEngine;

public class ButtonGamePause : UIButton
{
    public Transform pauseMenu;
    public SpriteNumber totalPoints;
    public GameObject kegCounter;
    public GameObject mugCounter;
    public GameObject gameStartMessage;
    public SpriteNumber distancePassed;
    public GameObject shipWheel;
    public TextMesh distanceCounter;

    private Vector3 _originalPausePosition, _originalPosition;

    /// <summary>
    /// Losing focus runs the same path as a tap, so the game pauses when the app goes to the
    /// background.
    /// </summary>
    void OnApplicationFocus(bool hasFocus) {
        if (!hasFocus) {
            OnTouchDown();
        }
    }

    private void Start()
    {
        // The positions are saved before hiding, so every 10-unit offset is measured from the
        // on-screen spot.
        _originalPausePosition = pauseMenu.position;
        _originalPosition = transform.position;
        HidePauseMenu();
    }

    public override void OnTouchDown()
    {
        GoogleAnalytics.Client.SendEventHit(this.ToString(), this.GAAction(), string.Empty, -1, false);
        base.OnTouchDown();
        GameManager.instance.IsPaused = true;
        HideUIElements();
        ShowPauseMenu();
    }

    public override void OnTouchUp()
    {
        base.OnTouchUp();
    }

    public override void OnTouchCancel()
    {
        base.OnTouchCancel();
    }

    public void HideUIElements()
    {
        // Moves the button 10 units down instead of disabling it, which keeps its GameObject and
        // script active.
        gameObject.transform.position = _originalPosition - new Vector3(0, 10);
        if (distanceCounter.gameObject.activeInHierarchy) distanceCounter.gameObject.SetActive(false);
        if (kegCounter.activeInHierarchy) kegCounter.SetActive(false);
        if (mugCounter.activeInHierarchy) mugCounter.SetActive(false);
        if (GameManager.instance.activeGameStartMessage.activeInHierarchy) GameManager.instance.activeGameStartMessage.SetActive(false);
    }

    public void ShowUIElements()
    {
        gameObject.transform.position = _originalPosition;
        if (!distanceCounter.gameObject.activeInHierarchy) distanceCounter.gameObject.SetActive(true);
        if (!kegCounter.activeInHierarchy) kegCounter.SetActive(true);
        if (!mugCounter.activeInHierarchy) mugCounter.SetActive(true);
        // The start message comes back only if the ship has not yet been kicked off.
        if (!GameManager.instance.activeGameStartMessage.activeInHierarchy && !LevelBeginning.wasShipKickedOff) GameManager.instance.activeGameStartMessage.SetActive(true);
    }

    internal void HidePauseMenu()
    {
        pauseMenu.position = _originalPausePosition - new Vector3(0, 10);
    }

    internal void ShowPauseMenu()
    {
        pauseMenu.position = _originalPausePosition;
        // Copies the distance counter's text into the pause menu. The text is still readable while
        // the counter is hidden, but it must parse as an integer or Convert.ToInt32 throws.
        distancePassed.SetNumber(System.Convert.ToInt32(distanceCounter.text));
    }
}
