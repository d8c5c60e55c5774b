/*
 * On release, loads scene build index 5 when the device is flagged as an iPad, otherwise index 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapGoToMenuButton : UIButton
{
    public override void OnTouchUp()
    {
        base.OnTouchUp();

        int sceneNum = ApplicationManager.instance.isIpad ? 5 : 4;
        SceneManager.LoadScene(sceneNum);
    }
}
