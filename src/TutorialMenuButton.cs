using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Leaves the tutorial for the menu scene, first clearing the menu flags so the menu starts fresh.
/// </summary>
public class TutorialMenuButton : UIButton
{
    public override void OnTouchDown()
    {
        base.OnTouchDown();
    }

    public override void OnTouchCancel()
    {
        base.OnTouchUp();
    }
    public override void OnTouchUp()
    {
        SetAlternateImage();

        // The menu scene checks this flag before starting its load sequence, so it must be cleared
        // or the menu button would stay inert.
        if (MenuManager.isMenuButtonPressed)
        {
            MenuManager.isMenuButtonPressed = false;
        }

        // Makes sure that level loading scene's animation doesn't repeat
        if (MenuManager.isLevelLoadingButtonPressed)
        {
            MenuManager.isLevelLoadingButtonPressed = false;
        }

        //loads ipad menu scene or phone menu scene
        int levelIndex = ApplicationManager.instance.isIpad ? 5 : 4;
        SceneManager.LoadScene(levelIndex);
    }
}
