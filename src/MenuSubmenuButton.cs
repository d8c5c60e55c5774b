/*
 * Handles the main menu's Shop, Options and Highscores buttons, selected per instance by
 * submenuButton. While no menu button is active, releasing one shows its submenu screen, plays the
 * "menuButtonPressed" transition on the current ship's animator and the main camera's animator,
 * and hides the swipe hint. It also claims MenuManager.isMenuButtonPressed, so this button and the
 * other menu buttons ignore touches until something resets that flag.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public enum SubmenuButton { Shop, Options, Highscores }

public class MenuSubmenuButton : UIButton
{
	#region Variables

	public SubmenuButton submenuButton;
	public GameObject shipParent;
	public GameObject submenuScreen;
	public GameObject glide;
    public GameObject shipSwipeIndicator;
    public GameObject restoreButton;
    public GameObject removeAdsButton;

    private Animator _shipAnimator;
	private Animator _mainCameraAnimator;
	private GameObject _ship;

    #endregion





    #region Methods

    void Start()
	{
		_mainCameraAnimator = Camera.main.GetComponent<Animator>();
		// The ship is the first child of shipParent; its Animator is cached for the release
		// handler.
		_ship = shipParent.transform.GetChild(0).gameObject;
		_shipAnimator = _ship.GetComponent<Animator>();
	}

	public override void OnTouchDown()
	{
		if(!MenuManager.isMenuButtonPressed)
		{
			base.OnTouchDown ();
			// Pressing hides this button's submenu screen, and a completed release shows it again.
			submenuScreen.SetActive(false);
		}
	}

	public override void OnTouchCancel()
	{
		if(!MenuManager.isMenuButtonPressed)
		{
			SetOriginalImage ();
		}
	}

	public override void OnTouchUp()
	{
		if(!MenuManager.isMenuButtonPressed)
		{
            // Refresh the cached ship before its animator is triggered below.
            SetNewShip();
            SetOriginalImage ();
            // Set before the animations start, so that touches arriving during the transition fall
            // through the guards of every menu button.
            MenuManager.isMenuButtonPressed = true;
            MenuManager.isBackButtonPressed = false;
            submenuScreen.SetActive (true);
			_shipAnimator.SetTrigger ("menuButtonPressed");
			_mainCameraAnimator.SetTrigger ("menuButtonPressed");
		    shipSwipeIndicator.SetActive(false);

		    // Entering the shop logs an analytics event. It shows the restore button on iPhone and
		    // the remove-ads button on Android; on other platforms both keep their current state.
		    if (submenuButton == SubmenuButton.Shop)
		    {
                GoogleAnalytics.Client.SendEventHit("Shop Action", "Shop Entered");
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        removeAdsButton.SetActive(false);
                        restoreButton.SetActive(true);
                        break;
                    case RuntimePlatform.Android:
                        removeAdsButton.SetActive(true);
                        restoreButton.SetActive(false);
                        break;
                }
            }
        }
	}

    /// <summary>
    /// Re-reads shipParent's first child only when the cached Animator compares equal to null.
    /// Unity's == reports a destroyed component as null, so this catches a ship object that has
    /// been replaced since Start.
    /// </summary>
    private void SetNewShip()
    {
	    if (_shipAnimator == null)
	    {
	        _ship = shipParent.transform.GetChild(0).gameObject;
	        _shipAnimator = _ship.GetComponent<Animator>();
	    }
	}

    #endregion
}
