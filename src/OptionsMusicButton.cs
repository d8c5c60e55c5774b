/*
 * Music on/off toggle stored as PlayerPrefs "Music", where 1 means on. It changes state on touch
 * down instead of release: it swaps the image, saves the new value, shows "Music On" or "Music
 * Off" with the message animation, and plays the click sound. Release and cancel do nothing.
 */
using UnityEngine;

public class OptionsMusicButton : UIButton
{
	#region Variables

    public GameObject optionsMessage;

	private TextMesh _optionsMessageTextMesh;
	private Animator _optionsMessageAnimator;

	#endregion



	#region Methods

    void Start()
	{
		// A missing key reads as 0, so music shows as off until it is first saved as 1.
		if(PlayerPrefs.GetInt("Music") == 1)
		{
			SetOriginalImage ();
		}
		else
		{
			SetAlternateImage ();
		}
		_optionsMessageTextMesh = optionsMessage.GetComponent<TextMesh> ();
		_optionsMessageAnimator = optionsMessage.GetComponent<Animator> ();
    }

	public override void OnTouchDown()
	{
		if(PlayerPrefs.GetInt("Music") == 1)
		{
			SetAlternateImage ();
			PlayerPrefs.SetInt ("Music", 0);
			_optionsMessageTextMesh.text = "Music Off";
		}
		else
		{
			SetOriginalImage ();
			PlayerPrefs.SetInt ("Music", 1);
			_optionsMessageTextMesh.text = "Music On";
		}
		_optionsMessageAnimator.SetTrigger ("buttonPressed");
		if (clickSound)
		{
			clickSound.Play ();
		}
	}

	public override void OnTouchUp()
	{
	}

	public override void OnTouchCancel()
	{
	}

    #endregion
}
