/*
 * Sound on/off toggle stored as PlayerPrefs "Sound", where 1 means on. It flips on touch down: the
 * image swaps, the new value is saved, "Sound On" or "Sound Off" appears through the message
 * animator, and the click sound plays if assigned. Release and cancel are empty.
 */
using UnityEngine;

public class OptionsSoundButton : UIButton
{
    #region Variables

    public GameObject optionsMessage;

    private TextMesh _optionsMessageTextMesh;
    private Animator _optionsMessageAnimator;

    #endregion





    #region Methods

    void Start()
    {
        // A missing key reads as 0, so sound starts displayed as off until it is first saved as 1.
        if (PlayerPrefs.GetInt("Sound") == 1)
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

    public override void OnTouchUp()
    {
    }

    public override void OnTouchDown()
    {
        // Reads the stored value at each press, so the toggle follows PlayerPrefs even if
        // something else changed it.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            SetAlternateImage();
            PlayerPrefs.SetInt("Sound", 0);
            _optionsMessageTextMesh.text = "Sound Off";
        }
        else
        {
            SetOriginalImage();
            PlayerPrefs.SetInt("Sound", 1);
            _optionsMessageTextMesh.text = "Sound On";
        }
        _optionsMessageAnimator.SetTrigger("buttonPressed");
        if (clickSound)
        {
            clickSound.Play();
        }
    }

    public override void OnTouchCancel()
    {
    }

    #endregion
}
