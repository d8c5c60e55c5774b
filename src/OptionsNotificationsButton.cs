/*
 * Notifications on/off toggle stored as PlayerPrefs "Notifications", where 1 means on. Pressing
 * gives only the base press feedback. Release flips the stored value and the image, and it shows
 * "Notifications On" or "Notifications Off" through the message animator. Cancel is a no-op.
 */
using UnityEngine;

public class OptionsNotificationsButton : UIButton
{
    #region Variables

    public GameObject optionsMessage;

    private TextMesh _optionsMessageTextMesh;
    private Animator _optionsMessageAnimator;

    #endregion





    #region Methods

    void Start()
    {
        // A missing key reads as 0, so the button starts in the off image until the setting is
        // saved as 1.
        if (PlayerPrefs.GetInt("Notifications") == 1)
        {
            SetOriginalImage();
        }
        else
        {
            SetAlternateImage();
        }
        _optionsMessageTextMesh = optionsMessage.GetComponent<TextMesh>();
        _optionsMessageAnimator = optionsMessage.GetComponent<Animator>();
    }

    public override void OnTouchDown()
    {
        base.OnTouchDown();
    }

    public override void OnTouchUp()
    {
        // Any stored value other than 1 is treated as off, and the next release turns it on.
        if (PlayerPrefs.GetInt("Notifications") == 1)
        {
            SetAlternateImage();
            PlayerPrefs.SetInt("Notifications", 0);
            _optionsMessageTextMesh.text = "Notifications Off";
        }
        else
        {
            SetOriginalImage();
            PlayerPrefs.SetInt("Notifications", 1);
            _optionsMessageTextMesh.text = "Notifications On";
        }
        _optionsMessageAnimator.SetTrigger("buttonPressed");
    }

    public override void OnTouchCancel()
    {
    }

    #endregion
}
