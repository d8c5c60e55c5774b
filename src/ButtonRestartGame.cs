/*
 * Restarts the current level: on release it sends two analytics events and reloads the active
 * scene by its build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonRestartGame : UIButton
{
    public TextMesh distanceCounter;

    // Sätter tillbaka scenen till första ordningen.
    public override void OnTouchUp()
    {
        SetOriginalImage();

        GoogleAnalytics.Client.SendEventHit(this.ToString(), this.GAAction(), string.Empty, -1, false);
        GoogleAnalytics.Client.SendEventHit("Level", "Level Restarted", ApplicationManager.instance.currentLevel.ToString(), GameManager.instance.isGameOver ? 1 : 0, false);

        // Reloading resets every object in the scene; only static fields and saved prefs carry
        // over.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
