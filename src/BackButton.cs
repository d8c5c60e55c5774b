/*
 * Handles the menu's back button. On release it fires a "backButtonPressed" trigger on the main
 * camera and on the current ship, then sets MenuManager's shared flags. After that, every handler
 * here does nothing until something clears isBackButtonPressed. Start caches the ship as the first
 * child of shipParent, and SetNewShip fetches it again only if no animator was cached.
 */
using UnityEngine;

public class BackButton : UIButton
{
    public GameObject shipSprites;
    public GameObject glide;
    public GameObject shipParent;

    private Animator _mainCameraAnimator;
    private GameObject _ship;
    private Animator _shipAnimator;

    // Use this for initialization
    void Start()
    {
        _mainCameraAnimator = Camera.main.GetComponent<Animator>();
        // Takes only the first child, so shipParent must have at least one child when Start runs.
        _ship = shipParent.transform.GetChild(0).gameObject;
        _shipAnimator = _ship.GetComponent<Animator>();
    }

    public override void OnTouchDown()
    {
        // Once the back action has run, presses give no pressed-image feedback.
        if (!MenuManager.isBackButtonPressed)
        {
            base.OnTouchDown();
        }
    }

    public override void OnTouchUp()
    {
        if (!MenuManager.isBackButtonPressed)
        {
            SetNewShip();
            _mainCameraAnimator.SetTrigger("backButtonPressed");
            _shipAnimator.SetTrigger("backButtonPressed");
            SetOriginalImage();
            // Clears the menu-button flag so a menu button can act again. It also sets the back
            // flag, which blocks this button's own handlers.
            if (MenuManager.isMenuButtonPressed) MenuManager.isMenuButtonPressed = false;
            if (!MenuManager.isBackButtonPressed) MenuManager.isBackButtonPressed = true;
        }
    }

    public override void OnTouchCancel()
    {
        if (!MenuManager.isBackButtonPressed)
        {
            SetOriginalImage();
        }
    }

    private void SetNewShip()
    {
        if (_shipAnimator == null)
        {
            _ship = shipParent.transform.GetChild(0).gameObject;
            _shipAnimator = _ship.GetComponent<Animator>();
        }
    }
}
