/*
 * Sets up the level map scene from saved PlayerPrefs. It shows the chosen ship's sprite, copies
 * each level's lock state from UnlockingManager onto the level buttons, and then plays a cloud
 * animation that matches each button's state. When no regular level is locked, it opens a
 * parchment that lists the special ship's four unlock requirements, unless that ship is already
 * unlocked. In the same case it reports an achievement if the serpent level is not locked either.
 * A single instance is kept through the static instance field.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    [Header("Ship Sprites")]
    public SpriteRenderer shipSpriteRenderer;
    [Space(10)]
    public Sprite oceanDrakeSprite;
    public Sprite skeletonSprite;
    public Sprite rocketShipSprite;
    public Sprite surferSprite;
    public Sprite jetSkierSprite;
    public Sprite narwhalRiderSprite;
    public Sprite specialShipSprite;

    [Header("Levels")]
    [Space(20)]
    public GameObject levels;
    public GameObject map;

    [Header("Parchment")]
    [Space(20)]
    public GameObject parchment;

    /// <summary>
    /// Each checkbox needs a SpriteRenderer and a MapParchmentRequirementState. Boxes 1 to 4 pair
    /// with the Level, Distance, MugsSingleRun and KegsSingleRun requirements.
    /// </summary>
    public GameObject requirement1Checkbox;
    public GameObject requirement2Checkbox;
    public GameObject requirement3Checkbox;
    public GameObject requirement4Checkbox;

    public TextMesh parchmentTitle;
    public TextMesh requirement1Text;
    public TextMesh requirement2Text;
    public TextMesh requirement3Text;
    public TextMesh requirement4Text;

    /// <summary>
    /// Set by the first MapManager to run Awake; later copies destroy their game object.
    /// </summary>
    internal static MapManager instance = null;

    /// <summary>
    /// Every PolygonCollider2D under map, including nested ones, collected once in Start.
    /// </summary>
    internal PolygonCollider2D[] childColliders;

    //Awake is always called before any Start functions
    void Awake()
    {
        //Check if instance already exists
        if (instance == null)

            //if not, set instance to this
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a MapManager.
            Destroy(gameObject);
    }

    void Start()
    {
        childColliders = map.GetComponentsInChildren<PolygonCollider2D>();

        // SetLevelStates must run before HandleCloudAnimations, because the cloud triggers are
        // picked from the button states it writes. In the other order, the clouds would use
        // whatever state the buttons held before.
        SetShipSprites();
        SetLevelStates();
        HandleCloudAnimations();
        
        // IsSpecialShipUnlocked needs the exact "Unlocked" value, so a FireEater state of
        // FirstUnlock still shows the parchment.
        if(AreAllLevelsUnlocked() && !IsSpecialShipUnlocked())
        {
            SetRequirementsText();
            parchment.SetActive(true);
        }

        if(AreAllLevelsUnlocked())
        {
            // The serpent level is left out of AreAllLevelsUnlocked and checked here on its own.
            // The achievement is reported at 100 percent only when the serpent is not "Locked"
            // either.
            string serpentState = PlayerPrefs.GetString(Level.Serpent.ToString() + "State");
            if(!serpentState.Equals(LockState.Locked.ToString()))
            {
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Leif_the_Explorer, 100.0f);
            }
        }
    }

    internal void SetShipSprites()
    {
        // A stored name that matches none of the branches leaves the sprite already on the
        // renderer.
        string ship = PlayerPrefs.GetString("ship");

        if(ship.Equals(Character.OceanDrake.ToString()))
        {
            shipSpriteRenderer.sprite = oceanDrakeSprite;
        }
        else if (ship.Equals(Character.SkeletonDrakkar.ToString()))
        {
            shipSpriteRenderer.sprite = skeletonSprite;
        }
        else if (ship.Equals(Character.SpaceGriffin.ToString()))
        {
            shipSpriteRenderer.sprite = rocketShipSprite;
        }
        else if (ship.Equals(Character.SvenSurfer.ToString()))
        {
            shipSpriteRenderer.sprite = surferSprite;
        }
        else if (ship.Equals(Character.JetmundJetskier.ToString()))
        {
            shipSpriteRenderer.sprite = jetSkierSprite;
        }
        else if (ship.Equals(Character.NarwhalRider.ToString()))
        {
            shipSpriteRenderer.sprite = narwhalRiderSprite;
        }
        else if (ship.Equals(Character.FireEater.ToString()))
        {
            shipSpriteRenderer.sprite = specialShipSprite;
        }
    }

    internal void HandleCloudAnimations()
    {
        // GetComponentsInChildren also returns an animator on levels itself and on nested objects,
        // not only on direct children.
        Animator[] cloudAnimators = levels.GetComponentsInChildren<Animator>();
        foreach (var cloudAnimator in cloudAnimators)
        {
            MapSceneLevelButton uiButtonLevel = cloudAnimator.gameObject.GetComponent<MapSceneLevelButton>();
            MapSerpentButton uiButtonSerpent = cloudAnimator.gameObject.GetComponent<MapSerpentButton>();

            // A level button wins over a serpent button on the same object. Animators with neither
            // component get no trigger, and a state outside the three cases sets none.
            if (uiButtonLevel != null)
            {
                switch (uiButtonLevel.state)
                {
                    case LockState.Locked:
                        cloudAnimator.SetTrigger("locked");
                        break;
                    case LockState.FirstUnlock:
                        cloudAnimator.SetTrigger("firstUnlock");
                        break;
                    case LockState.Unlocked:
                        cloudAnimator.SetTrigger("unlocked");
                        break;
                }
            }
            else if (uiButtonSerpent != null)
            {
                switch (uiButtonSerpent.state)
                {
                    case LockState.Locked:
                        cloudAnimator.SetTrigger("locked");
                        break;
                    case LockState.FirstUnlock:
                        cloudAnimator.SetTrigger("firstUnlock");
                        break;
                    case LockState.Unlocked:
                        cloudAnimator.SetTrigger("unlocked");
                        break;
                }
            }
        }
    }

    private void SetLevelStates()
    {
        foreach (Transform child in levels.transform)
        {
            MapSceneLevelButton uiButtonLevel = child.gameObject.GetComponent<MapSceneLevelButton>();
            MapSerpentButton uiButtonSerpent = child.gameObject.GetComponent<MapSerpentButton>();

            if (uiButtonLevel != null)
            {
                // UnlockingManager decides each state from the button's levelName. Children
                // without either button component are skipped.
                uiButtonLevel.state = UnlockingManager.instance.GetLevelLockState(uiButtonLevel.levelName);
            }
            else if (uiButtonSerpent != null)
            {
                uiButtonSerpent.state = UnlockingManager.instance.GetLevelLockState(uiButtonSerpent.levelName);
            }
        }
    }

    private bool AreAllLevelsUnlocked()
    {
        bool areAllLevelsUnlocked = true;

        // Walks every Level value. None and Serpent are skipped, so only the regular levels decide
        // the result.
        var levels = System.Enum.GetValues(typeof(Level));
        foreach (Level level in levels)
        {
            if (level == Level.None || level == Level.Serpent)
                continue;

            string levelState = PlayerPrefs.GetString(level.ToString() + "State");

            // Only the exact text "Locked" counts, so FirstUnlock and Unlocked both pass. The
            // first locked level ends the loop.
            if (levelState.Equals(LockState.Locked.ToString()))
            {
                areAllLevelsUnlocked = false;
                break;
            }
        }

        return areAllLevelsUnlocked;
    }

    private bool IsSpecialShipUnlocked()
    {
        string specialShipState = PlayerPrefs.GetString(Character.FireEater.ToString() + "State");
        // FirstUnlock, or any text other than "Unlocked", returns false.
        if(!specialShipState.Equals(LockState.Unlocked.ToString()))
            return false;

        return true;
    }

    private void SetRequirementsText()
    {
        SetText();
        SetRequirementStateCheckboxes();
    }

    private void SetText()
    {
        parchmentTitle.text = UnlockingRequirementsStrings.GetSpecialShipTitle();
        
        // The level requirement is stored as a number and cast back to Level. The other three pass
        // Level.None and their target amount, and the last two add the suffix "in one run".
        requirement1Text.text = UnlockingRequirementsStrings.GetLevelFirstRequirement(
            (Level) UnlockingManager.instance.specialShipRequirements[UnlockingRequirement.Level]);

        requirement2Text.text = UnlockingRequirementsStrings.GetLevelSecondRequirement(
            Level.None,
            UnlockingManager.instance.specialShipRequirements[UnlockingRequirement.Distance]);

        requirement3Text.text = UnlockingRequirementsStrings.GetLevelThirdRequirement(
            Level.None,
            UnlockingManager.instance.specialShipRequirements[UnlockingRequirement.MugsSingleRun],
            "in one run");

        requirement4Text.text = UnlockingRequirementsStrings.GetLevelFourthRequirement(
            Level.None,
            UnlockingManager.instance.specialShipRequirements[UnlockingRequirement.KegsSingleRun],
            "in one run");
    }

    private void SetRequirementStateCheckboxes()
    {
        // Each box shows its done sprite when UnlockingManager marks that requirement as met, and
        // notDone otherwise.
        requirement1Checkbox.GetComponent<SpriteRenderer>().sprite = UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.Level]
            ? requirement1Checkbox.GetComponent<MapParchmentRequirementState>().done
            : requirement1Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

        requirement2Checkbox.GetComponent<SpriteRenderer>().sprite = UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.Distance]
            ? requirement2Checkbox.GetComponent<MapParchmentRequirementState>().done
            : requirement2Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

        requirement3Checkbox.GetComponent<SpriteRenderer>().sprite = UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.MugsSingleRun]
            ? requirement3Checkbox.GetComponent<MapParchmentRequirementState>().done
            : requirement3Checkbox.GetComponent<MapParchmentRequirementState>().notDone;

        requirement4Checkbox.GetComponent<SpriteRenderer>().sprite = UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.KegsSingleRun]
            ? requirement4Checkbox.GetComponent<MapParchmentRequirementState>().done
            : requirement4Checkbox.GetComponent<MapParchmentRequirementState>().notDone;
    }
}
