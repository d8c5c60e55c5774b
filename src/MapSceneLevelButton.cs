/*
 * Map button for one level. A tap on a locked level fills the requirements parchment with each
 * requirement's text and a done or not-done checkbox, then opens it and disables the map region
 * colliders so the map ignores taps behind it. A tap on any other state records the chosen level,
 * triggers the ship animation and loads build index 2 after two seconds. The static isLoadingLevel
 * flag is shared with the serpent button and blocks further taps once loading has begun. Progress
 * totals come from PlayerPrefs, and the targets come from UnlockingManager's per-level tables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapSceneLevelButton : UIButton
{
    /// <summary>
    /// The index handed to ApplicationManager.ChooseLevel when the level is opened. levelName, by
    /// contrast, selects the requirement table and the PlayerPrefs key.
    /// </summary>
    public int levelIndex;
    public Animator ship;
    public string animationTriggerName;
    /// <summary>
    /// Only Locked opens the parchment; any other value starts loading.
    /// </summary>
    public LockState state;
    public Level levelName;

    public GameObject parchment;
    public TextMesh requirement1Text;
    public TextMesh requirement2Text;
    public TextMesh requirement3Text;
    /// <summary>
    /// The four text and checkbox pairs map in order to the level, distance, mug and keg
    /// requirements.
    /// </summary>
    public TextMesh requirement4Text;

    public GameObject requirement1Checkbox;
    public GameObject requirement2Checkbox;
    public GameObject requirement3Checkbox;
    public GameObject requirement4Checkbox;

    public GameObject levels;

    /// <summary>
    /// Static, so one flag covers every level button and the serpent button. The first button to
    /// start loading blocks taps on all the others.
    /// </summary>
    internal static bool isLoadingLevel;

    private void Start()
    {
        // Static fields keep their values across scene loads. Resetting the flag here stops a true
        // value left from an earlier visit from blocking every tap on the map.
        isLoadingLevel = false;
    }

    public override void OnTouchUp()
    {
        // The flag is checked in both branches, so taps during the two-second wait before loading
        // do nothing, whether the level is locked or not.
        if (state == LockState.Locked && !isLoadingLevel)
        {
            SetRequirementsText();
            // The colliders go off before the parchment shows; the parchment's close button turns
            // them back on.
            DeactivateMapColliders();
            parchment.SetActive(true);
        }
        else if (!isLoadingLevel)
        {
            // The chosen index is stored before loading starts.
            ApplicationManager.instance.ChooseLevel(levelIndex);
            ship.SetTrigger(animationTriggerName);
            StartCoroutine(LoadingCoroutine());
        }
    }

    private IEnumerator LoadingCoroutine()
    {
        // The flag is set only here, when loading starts. This class never clears it; a Start on
        // some button, or the serpent's loading coroutine, does.
        isLoadingLevel = true;
        // The two-second wait lets the ship animation triggered in OnTouchUp play before the scene
        // changes.
        yield return new WaitForSeconds(2f);
        SceneManager.LoadSceneAsync(2);
    }

    private void UnlockLevel()
    {
        // Stores Unlocked under the level name plus "State"; for Level.Shipwreck the key is
        // ShipwreckState.
        PlayerPrefs.SetString(
            levelName.ToString() + "State",
            LockState.Unlocked.ToString()
        );
    }

    private void SetRequirementsText()
    {
        // The first three cases repeat one pattern with different requirement tables. LandOfFire
        // skips the total counts, because SetText gives its third and fourth lines a single-run
        // suffix. A level with no case here leaves the parchment's texts and checkboxes as they
        // were.
        switch (levelName)
        {
            case Level.Shipwreck:

                // A missing key counts as 0, so a new player sees (0) beside each unmet total.
                int currentMugsTotal1 = PlayerPrefs.HasKey(UnlockingRequirement.MugsTotal.ToString()) ?
                                        PlayerPrefs.GetInt(UnlockingRequirement.MugsTotal.ToString()) :
                                        0;
                int currentKegsTotal1 = PlayerPrefs.HasKey(UnlockingRequirement.KegsTotal.ToString()) ?
                                        PlayerPrefs.GetInt(UnlockingRequirement.KegsTotal.ToString()) :
                                        0;

                string mugs1;

                // Progress is shown only while a target is unmet. For example, with a target of 50
                // mugs and 30 collected, mugs1 is "(30)"; at 50 or more it is empty.
                if (currentMugsTotal1 >= UnlockingManager.instance.shipwreckRequirements[UnlockingRequirement.MugsTotal])
                {
                    mugs1 = string.Empty;
                }
                else
                {
                    mugs1 = "(" + currentMugsTotal1.ToString() + ")";
                }

                string kegs1;

                if (currentKegsTotal1 >= UnlockingManager.instance.shipwreckRequirements[UnlockingRequirement.KegsTotal])
                {
                    kegs1 = string.Empty;
                }
                else
                {
                    kegs1 = "(" + currentKegsTotal1.ToString() + ")";
                }

                SetText(
                    this.levelName,
                    UnlockingManager.instance.shipwreckRequirements,
                    mugs1,
                    kegs1
                );
                SetRequirementStateCheckboxes(
                    UnlockingManager.instance.shipwreckRequirements
                );

                break;
            case Level.SnowyPeaks:

                // The same steps as the Shipwreck case, but using the SnowyPeaks table.
                int currentMugsTotal2 = PlayerPrefs.HasKey(UnlockingRequirement.MugsTotal.ToString()) ?
                                        PlayerPrefs.GetInt(UnlockingRequirement.MugsTotal.ToString()) :
                                        0;
                int currentKegsTotal2 = PlayerPrefs.HasKey(UnlockingRequirement.KegsTotal.ToString()) ?
                                        PlayerPrefs.GetInt(UnlockingRequirement.KegsTotal.ToString()) :
                                        0;

                string mugs2;

                if (currentMugsTotal2 >= UnlockingManager.instance.snowyPeaksRequirements[UnlockingRequirement.MugsTotal])
                {
                    mugs2 = string.Empty;
                }
                else
                {
                    mugs2 = "(" + currentMugsTotal2.ToString() + ")";
                }

                string kegs2;

                if (currentKegsTotal2 >= UnlockingManager.instance.snowyPeaksRequirements[UnlockingRequirement.KegsTotal])
                {
                    kegs2 = string.Empty;
                }
                else
                {
                    kegs2 = "(" + currentKegsTotal2.ToString() + ")";
                }

                SetText(
                    this.levelName,
                    UnlockingManager.instance.snowyPeaksRequirements,
                    mugs2,
                    kegs2
                );
                SetRequirementStateCheckboxes(
                    UnlockingManager.instance.snowyPeaksRequirements
                );
                break;

            case Level.IceAge:

                // The same steps again, using the IceAge table.
                int currentMugsTotal3 = PlayerPrefs.HasKey(UnlockingRequirement.MugsTotal.ToString()) ?
                                        PlayerPrefs.GetInt(UnlockingRequirement.MugsTotal.ToString()) :
                                        0;
                int currentKegsTotal3 = PlayerPrefs.HasKey(UnlockingRequirement.KegsTotal.ToString()) ?
                                        PlayerPrefs.GetInt(UnlockingRequirement.KegsTotal.ToString()) :
                                        0;

                string mugs3;

                if (currentMugsTotal3 >= UnlockingManager.instance.iceAgeRequirements[UnlockingRequirement.MugsTotal])
                {
                    mugs3 = string.Empty;
                }
                else
                {
                    mugs3 = "(" + currentMugsTotal3.ToString() + ")";
                }

                string kegs3;

                if (currentKegsTotal3 >= UnlockingManager.instance.iceAgeRequirements[UnlockingRequirement.KegsTotal])
                {
                    kegs3 = string.Empty;
                }
                else
                {
                    kegs3 = "(" + currentKegsTotal3.ToString() + ")";
                }

                SetText(
                    this.levelName,
                    UnlockingManager.instance.iceAgeRequirements,
                    mugs3,
                    kegs3
                );
                SetRequirementStateCheckboxes(
                    UnlockingManager.instance.iceAgeRequirements
                );
                break;

            case Level.LandOfFire:

                // Empty strings are passed because the LandOfFire branch of SetText ignores mugs
                // and kegs and uses "in one run" instead.
                SetText(
                    this.levelName,
                    UnlockingManager.instance.landOfFireRequirements,
                    string.Empty,
                    string.Empty
                );
                SetRequirementStateCheckboxes(
                    UnlockingManager.instance.landOfFireRequirements
                );
                break;
        }
    }

    /// <summary>
    /// Builds the four parchment lines. The first comes from a level value stored in the table and
    /// the second from the distance target. The third and fourth come from the mug and keg targets
    /// with a suffix. The table must hold Level and Distance plus either the single-run keys or the
    /// total keys, or the dictionary lookup throws KeyNotFoundException.
    /// </summary>
    private void SetText(Level level, Dictionary<UnlockingRequirement, int> requirements, string mugs = "", string kegs = "")
    {
        // The Level entry is stored as an int and cast back to the Level enum, so it must be a
        // valid value of that enum.
        requirement1Text.text = UnlockingRequirementsStrings.GetLevelFirstRequirement(
            (Level)requirements[UnlockingRequirement.Level]
        );
        requirement2Text.text = UnlockingRequirementsStrings.GetLevelSecondRequirement(
            level,
            requirements[UnlockingRequirement.Distance]
        );

        // This checks the field, not the level parameter; every call here passes the field, so the
        // two always agree.
        if (this.levelName == Level.LandOfFire)
        {
            requirement3Text.text = UnlockingRequirementsStrings.GetLevelThirdRequirement(
                level,
                requirements[UnlockingRequirement.MugsSingleRun],
                "in one run"
            );
            requirement4Text.text = UnlockingRequirementsStrings.GetLevelFourthRequirement(
                level,
                requirements[UnlockingRequirement.KegsSingleRun],
                "in one run"
            );
        }
        else
        {
            requirement3Text.text = UnlockingRequirementsStrings.GetLevelThirdRequirement(
                level,
                requirements[UnlockingRequirement.MugsTotal],
                mugs
            );
            requirement4Text.text = UnlockingRequirementsStrings.GetLevelFourthRequirement(
                level,
                requirements[UnlockingRequirement.KegsTotal],
                kegs
            );
        }
    }

    /// <summary>
    /// Turns off every map region collider, so map regions stop receiving taps while the parchment
    /// is open.
    /// </summary>
    private void DeactivateMapColliders()
    {
        foreach (PolygonCollider2D childCollider in MapManager.instance.childColliders)
        {
            childCollider.enabled = false;
        }
    }

    private void SetRequirementStateCheckboxes(Dictionary<UnlockingRequirement, int> requirements)
    {
        // Real states are shown only for the level that UnlockingManager marks as next to unlock.
        // Any other locked level shows all four boxes as not done, whatever its progress.
        if (UnlockingManager.instance.nextToUnlock == levelName)
        {
            switch (this.levelName)
            {
                // These three levels use the total-count states for boxes three and four.
                // LandOfFire, below, reads the single-run states instead.
                case Level.Shipwreck:
                case Level.SnowyPeaks:
                case Level.IceAge:
                    // Each checkbox's MapParchmentRequirementState supplies its done and notDone
                    // sprites. The state lookup throws if currentRequirementStates lacks the key.
                    this.requirement1Checkbox.GetComponent<SpriteRenderer>().sprite =
                    UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.Level] ?
                    this.requirement1Checkbox.GetComponent<MapParchmentRequirementState>().done :
                    this.requirement1Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

                    this.requirement2Checkbox.GetComponent<SpriteRenderer>().sprite =
                    UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.Distance] ?
                    this.requirement2Checkbox.GetComponent<MapParchmentRequirementState>().done :
                    this.requirement2Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

                    this.requirement3Checkbox.GetComponent<SpriteRenderer>().sprite =
                    UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.MugsTotal] ?
                    this.requirement3Checkbox.GetComponent<MapParchmentRequirementState>().done :
                    this.requirement3Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

                    this.requirement4Checkbox.GetComponent<SpriteRenderer>().sprite =
                    UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.KegsTotal] ?
                    this.requirement4Checkbox.GetComponent<MapParchmentRequirementState>().done :
                    this.requirement4Checkbox.GetComponent<MapParchmentRequirementState>().notDone;
                    break;

                case Level.LandOfFire:

                    this.requirement1Checkbox.GetComponent<SpriteRenderer>().sprite =
                    UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.Level] ?
                    this.requirement1Checkbox.GetComponent<MapParchmentRequirementState>().done :
                    this.requirement1Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

                    this.requirement2Checkbox.GetComponent<SpriteRenderer>().sprite =
                    UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.Distance] ?
                    this.requirement2Checkbox.GetComponent<MapParchmentRequirementState>().done :
                    this.requirement2Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

                    this.requirement3Checkbox.GetComponent<SpriteRenderer>().sprite =
                    UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.MugsSingleRun] ?
                    this.requirement3Checkbox.GetComponent<MapParchmentRequirementState>().done :
                    this.requirement3Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

                    this.requirement4Checkbox.GetComponent<SpriteRenderer>().sprite =
                    UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.KegsSingleRun] ?
                    this.requirement4Checkbox.GetComponent<MapParchmentRequirementState>().done :
                    this.requirement4Checkbox.GetComponent<MapParchmentRequirementState>().notDone;
                    break;
            }
        }
        else
        {
            requirement1Checkbox.GetComponent<SpriteRenderer>().sprite =
                requirement1Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

            requirement2Checkbox.GetComponent<SpriteRenderer>().sprite =
                requirement2Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

            requirement3Checkbox.GetComponent<SpriteRenderer>().sprite =
                requirement3Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

            requirement4Checkbox.GetComponent<SpriteRenderer>().sprite =
                requirement4Checkbox.GetComponent<MapParchmentRequirementState>().notDone;
        }
    }

    /// <summary>
    /// Sets the five progress counters in PlayerPrefs to 0. After this, SetRequirementsText would
    /// show (0) beside each unmet total.
    /// </summary>
    private void ResetPlayerPrefs()
    {
        PlayerPrefs.SetInt(UnlockingRequirement.Distance.ToString(), 0);

        PlayerPrefs.SetInt(UnlockingRequirement.MugsTotal.ToString(), 0);
        PlayerPrefs.SetInt(UnlockingRequirement.KegsTotal.ToString(), 0);

        PlayerPrefs.SetInt(UnlockingRequirement.MugsSingleRun.ToString(), 0);
        PlayerPrefs.SetInt(UnlockingRequirement.KegsSingleRun.ToString(), 0);
    }
}
