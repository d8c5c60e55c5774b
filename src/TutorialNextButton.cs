/*
 * Ends the in-game tutorial. It shows the game screen, tells GameManager the tutorial is closed
 * and hides the tutorial group. It then saves the string Seen under the PlayerPrefs key Tutorial.
 */
using UnityEngine;

public enum GamePrefs { Tutorial }
public enum TutorialState { Seen }

public class TutorialNextButton : UIButton
{
    public GameObject tutorialGroup;
    public GameObject gameScreen;

    public override void OnTouchDown()
    {
        base.OnTouchDown();
    }

    public override void OnTouchCancel()
    {
        base.OnTouchCancel();
    }

    public override void OnTouchUp()
    {
        SetOriginalImage();
        gameScreen.SetActive(true);
        GameManager.instance.closeTutorial = true;
        tutorialGroup.SetActive(false);

        PlayerPrefs.SetString(
            GamePrefs.Tutorial.ToString(),
            TutorialState.Seen.ToString()
        );
    }
}
