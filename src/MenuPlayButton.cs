/*
 * Handles the main menu's play button. Pressing shows the pressed image, and releasing restores it
 * and fires "menuButtonPressed" on both the ship sprites animator and the main camera animator.
 * Every touch phase is ignored while MenuManager.isMenuButtonPressed is set, which
 * MenuSubmenuButton does when it opens a submenu; this button never sets it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPlayButton : UIButton
{
    #region Variables

    public Animator shipSpritesAnimator;

    private Animator _mainCameraAnimator;
	private static readonly int SceneIndexToLoad = 1;

    #endregion





    #region Methods

    void Start()
    {
        // Needs the camera tagged MainCamera to carry an Animator, otherwise the release handler
        // throws.
        _mainCameraAnimator = Camera.main.GetComponent<Animator>();
    }

    public override void OnTouchDown()
	{
		if (!MenuManager.isMenuButtonPressed)
		{
			SetAlternateImage ();
		}
	}

	public override void OnTouchCancel()
	{
		if (!MenuManager.isMenuButtonPressed)
		{
			SetOriginalImage ();
		}
	}

	public override void OnTouchUp()
	{
		if(!MenuManager.isMenuButtonPressed)
		{
			SetOriginalImage();
		    shipSpritesAnimator.SetTrigger("menuButtonPressed");
		    _mainCameraAnimator.SetTrigger("menuButtonPressed");
		}       
	}

    private IEnumerator LoadingCorutine()
    {
        yield return new WaitForSeconds(2);

        AsyncOperation async = SceneManager.LoadSceneAsync(SceneIndexToLoad);
        while (!async.isDone)
        {
            yield return new WaitForSeconds(2);
        }
    }

    #endregion
}
