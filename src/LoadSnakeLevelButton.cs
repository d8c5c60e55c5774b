/*
 * Loads scene 3 two seconds after firing the ship's exit trigger. It blocks repeat taps with the
 * same MenuManager.isLevelLoadingButtonPressed flag as LevelLoadButton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadSnakeLevelButton : UIButton {
	public Animator shipSpritesAnimator;

	public override void OnTouchUp()
	{
		if (!MenuManager.isLevelLoadingButtonPressed)
		{
			SetOriginalImage();
			// Setting the flag before the delay means any later tap, on this or a level button, is
			// ignored.
			MenuManager.isLevelLoadingButtonPressed = true;
			shipSpritesAnimator.SetTrigger("backButtonPressed");
			StartCoroutine(LoadingCoroutine());
		}
	}

	private IEnumerator LoadingCoroutine()
	{
		yield return new WaitForSeconds(2);
		// Loads scene 3 after the ship exit animation; the shared flag ignores repeat taps.
		AsyncOperation async = SceneManager.LoadSceneAsync(3);
		// Checks every two seconds until the load finishes.
		while (!async.isDone)
		{
			yield return new WaitForSeconds(2);
		}
	}
}
