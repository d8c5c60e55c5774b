/*
 * Handles a level-select button. The first release sets MenuManager.isLevelLoadingButtonPressed,
 * which it shares with LoadSnakeLevelButton. It then chooses the level, fires the ship's exit
 * trigger, fades music and effects over 1.5 seconds, and loads scene 2 asynchronously after two
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoadButton : UIButton
{
    public int levelIndex;
    public GameObject audioManager;
    public AudioSource music, soundFX, glideSound;

    // var för att animera skeppet som åker in.
    public Animator shipSpritesAnimator;

    public override void OnTouchDown()
    {
        if (!MenuManager.isLevelLoadingButtonPressed)
        {
            base.OnTouchDown();
        }
    }

    public override void OnTouchCancel()
    {
        if (!MenuManager.isLevelLoadingButtonPressed)
        {
            SetOriginalImage();
        }
    }

    public override void OnTouchUp()
    {
        if (!MenuManager.isLevelLoadingButtonPressed)
        {
            SetOriginalImage();
            // The flag is set first, so a second tap during the two-second delay does nothing.
            MenuManager.isLevelLoadingButtonPressed = true;
            glideSound.Stop();
            ApplicationManager.instance.ChooseLevel(levelIndex);
            // animation för att köraskeppetut från skärmen
            shipSpritesAnimator.SetTrigger("backButtonPressed");

            GoogleAnalytics.Client.SendEventHit(this.ToString(), this.GAAction(), string.Empty, -1, false);
            StartCoroutine(AudioController.FadeOut(music, 1.5f));
            StartCoroutine(AudioController.FadeOut(soundFX, 1.5f));
            StartCoroutine(LoadingCoroutine());
        }
    }

    private IEnumerator LoadingCoroutine()
    {
        // The two-second wait outlasts the 1.5-second fades, so the audio is silent before loading
        // starts.
        yield return new WaitForSeconds(2);
        AsyncOperation async = SceneManager.LoadSceneAsync(2);
        // Checks every two seconds; the scene activates by itself when loading completes, so this
        // loop only keeps the coroutine alive.
        while (!async.isDone)
        {
            yield return new WaitForSeconds(2);
        }
    }
}
