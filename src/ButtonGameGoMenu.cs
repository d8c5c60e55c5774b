/*
 * Leaves a level for the menu. On release it logs analytics, clears the menu flags and tries to
 * apply any pending unlock. It then shows a loading message, hides the pause popup, may show an ad
 * on Android, and starts loading the menu scene asynchronously. Both unlock paths run the same
 * check over UnlockingManager's requirement states and differ only in what they unlock.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ChartboostSDK;

public class ButtonGameGoMenu : UIButton
{
    public TextMesh distanceCounter;
    public GameObject pausePopup;
    public GameObject loadingMessage;
    public LoadingMessageScript loadingMessageScript;

    public override void OnTouchUp()
    {
        SetOriginalImage();

        GoogleAnalytics.Client.SendEventHit(this.ToString(), this.GAAction(), string.Empty, -1, false);
        // The event value is 1 if the game had ended and 0 if the level was left early.
        GoogleAnalytics.Client.SendEventHit("Level", "Level Leave", ApplicationManager.instance.currentLevel.ToString(), GameManager.instance.isGameOver ? 1 : 0, false);

        if (MenuManager.isMenuButtonPressed) MenuManager.isMenuButtonPressed = false;
        if (MenuManager.isLevelLoadingButtonPressed) MenuManager.isLevelLoadingButtonPressed = false;
        // True when the LandOfFire level state is anything other than Locked and the FireEater
        // state is not Unlocked. A missing pref reads as an empty string, so it counts as neither
        // Locked nor Unlocked.
        bool specialShipShouldBeUnlockd = !PlayerPrefs.GetString(Level.LandOfFire.ToString() + "State").Equals(LockState.Locked.ToString()) && !PlayerPrefs.GetString(Character.FireEater.ToString() + "State").Equals(LockState.Unlocked.ToString());
        if (specialShipShouldBeUnlockd)
        {
            TrySpecialShipUnlocking();
        }
        else
        {
            this.TryLevelUnlocking();
        }
        // Uses scene index 5 on iPad and 4 otherwise.
        int sceneIndex = ApplicationManager.instance.isIpad ? 5 : 4;
        ShowLoadingMessage();
        HidePausePopup();

        // Shows the interstitial only on Android, and only when ads have not been removed.
        if (Application.platform == RuntimePlatform.Android && !ApplicationManager.instance.AreAdsRemoved)
        {
            Debug.Log("CB DEBUG: Trying to show interstitial");
            Chartboost.showInterstitial(CBLocation.GameScreen);
        }
        // The load is not awaited here, and the loading message stays visible while it runs.
        SceneManager.LoadSceneAsync(sceneIndex);
    }

    private void TryLevelUnlocking()
    {
        bool allRequirementsAreFullfilled = true;
        // Every requirement in currentRequirementStates must be true, and the first false one ends
        // the scan. An empty dictionary counts as fulfilled.
        foreach (UnlockingRequirement requirement in UnlockingManager.instance.currentRequirementStates.Keys)
        {
            if (!UnlockingManager.instance.currentRequirementStates[requirement])
            {
                allRequirementsAreFullfilled = false;
                break;
            }
        }

        if (allRequirementsAreFullfilled)
        {
            // Unlocks first, then clears the stored requirement progress so it starts fresh.
            UnlockingManager.instance.UnlockLevel();
            UnlockingManager.instance.ClearRequirementPrefs();
        }
    }

    private void TrySpecialShipUnlocking()
    {
        bool allRequirementsAreFullfilled = true;
        foreach (UnlockingRequirement requirement in UnlockingManager.instance.currentRequirementStates.Keys)
        {
            if (!UnlockingManager.instance.currentRequirementStates[requirement])
            {
                allRequirementsAreFullfilled = false;
                break;
            }
        }

        if (allRequirementsAreFullfilled)
        {
            // Runs the same check as TryLevelUnlocking but unlocks the special ship instead of a
            // level.
            UnlockingManager.instance.UnlockSpecialShip();
            UnlockingManager.instance.ClearRequirementPrefs();
        }
    }

    private void HidePausePopup()
    {
        pausePopup.SetActive(false);
    }

    private void ShowLoadingMessage()
    {
        loadingMessage.SetActive(true);
        // The coroutine runs on this button, so it stops if this object is disabled or destroyed.
        StartCoroutine(loadingMessageScript.ChangeText());
    }
}
