/*
 * Runs the main menu scene. Awake starts loading build scene 1 additively. Start then seeds
 * missing audio settings, shows the ship swipe hint until it is recorded as shown, picks platform
 * icons for the leaderboard button, and spawns the saved ship under shipParent. Ship lock rules
 * read "<Character>State" keys in PlayerPrefs, and static flags hold menu state that survives
 * scene changes. Escape quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Stores;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// These flags are static, so they outlive this component and keep their values when scenes
    /// change. Start resets isShipRockingInMain and recomputes isSpecialShipLocked each time the
    /// menu loads.
    /// </summary>
    internal static bool isFacebookAppInstalled = false;
    internal static bool isMenuButtonPressed = false;
    internal static bool isBackButtonPressed = false;
    internal static bool isLevelLoadingButtonPressed = false;
    internal static bool isShipRockingInMain = true;
    internal static bool isSpecialShipLocked = false;

    public GameObject shipParent;

    /// <summary>
    /// One prefab per Character handled by CreateShip; a character with no case there spawns
    /// nothing.
    /// </summary>
    public GameObject oceanDrakePrefab;
    public GameObject skeletonPrefab;
    public GameObject rocketShipPrefab;
    public GameObject surferPrefab;
    public GameObject jetskierPrefab;
    public GameObject narwhalRiderPrefab;
    public GameObject fireEaterPrefab;

    public Animator shipLockedMessageAnimator;

    public GameObject shipSwipeIndicator;

    /// <summary>
    /// Idle and pressed icons that HandleGameCenterGooglePlayIcons puts on the leaderboard button,
    /// depending on the platform.
    /// </summary>
    public Sprite gameCenterIcon;
    public Sprite gameCenterIconPressed;
    public Sprite googlePlayIcon;
    public Sprite googlePlayIconPressed;

    public SpriteRenderer gameCenterButtonSpriteRenderer;
    public MenuGameCenterButton gameCenterButtonScript;

    void Update()
    {
        // On Android the hardware back button arrives as Escape, so it also quits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void Awake()
    {
        // Called in Awake so the additive load of build index 1 starts before any Start runs; the
        // menu scene stays loaded alongside it.
        SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
    }

    void Start()
    {
        // Reset on every menu load because the static value survives from the previous visit.
        MenuManager.isShipRockingInMain = true;
        HandleAudioPlayerPrefs();
        HandleShipSwipeMessage();
        HandleGameCenterGooglePlayIcons();

        // Defaults to OceanDrake when no ship was saved, and an unrecognised name also falls back
        // to OceanDrake in the final else.
        string shipName = PlayerPrefs.GetString("ship", Character.OceanDrake.ToString());
        Character ship;

        if(shipName.Equals(Character.OceanDrake.ToString()))
        {
            ship = Character.OceanDrake;
        }
        else if (shipName.Equals(Character.SkeletonDrakkar.ToString()))
        {
            ship = Character.SkeletonDrakkar;
        }
        else if (shipName.Equals(Character.SpaceGriffin.ToString()))
        {
            ship = Character.SpaceGriffin;
        }
        else if (shipName.Equals(Character.SvenSurfer.ToString()))
        {
            ship = Character.SvenSurfer;
        }
        else if (shipName.Equals(Character.JetmundJetskier.ToString()))
        {
            ship = Character.JetmundJetskier;
        }
        else if (shipName.Equals(Character.NarwhalRider.ToString()))
        {
            ship = Character.NarwhalRider;
        }
        else if (shipName.Equals(Character.FireEater.ToString()))
        {
            ship = Character.FireEater;
        }
        else
        {
            ship = Character.OceanDrake;
        }


		string specialShipLockState = PlayerPrefs.GetString (Character.FireEater.ToString () + "State");
		// Only the exact "Unlocked" state clears the lock. FirstUnlock still counts as locked
		// here, unlike in IsCharacterLocked.
		if (!specialShipLockState.Equals (LockState.Unlocked.ToString ())) {
			MenuManager.isSpecialShipLocked = true;
		} else {
			MenuManager.isSpecialShipLocked = false; 
		}

		CreateShip(ship);
    }

    void HandleAudioPlayerPrefs()
    {
        // Seeds 1 only when a key is missing, so a player's saved 0 is never overwritten.
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.Save();
        }
    }

    void CreateShip(Character character)
    {
        switch(character)
        {
            case Character.OceanDrake:
                GameObject oceanDrakeObj = Instantiate(oceanDrakePrefab);
                // Assigning transform.parent keeps the prefab's world position, so the ship is not
                // moved to shipParent's origin.
                oceanDrakeObj.transform.parent = shipParent.transform;
                break;
            case Character.SkeletonDrakkar:
                GameObject skeletonObj = Instantiate(skeletonPrefab);
                skeletonObj.transform.parent = shipParent.transform;
                break;
            case Character.SpaceGriffin:
                GameObject rocketShipObj = Instantiate(rocketShipPrefab);
                rocketShipObj.transform.parent = shipParent.transform;
                break;
            case Character.SvenSurfer:
                GameObject surferObj = Instantiate(surferPrefab);
                surferObj.transform.parent = shipParent.transform;
                break;
            case Character.JetmundJetskier:
                GameObject jetskierObj = Instantiate(jetskierPrefab);
                jetskierObj.transform.parent = shipParent.transform;
                break;
            case Character.NarwhalRider:
                GameObject narwhalRiderObj = Instantiate(narwhalRiderPrefab);
                narwhalRiderObj.transform.parent = shipParent.transform;
                break;
            case Character.FireEater:
                GameObject fireEaterObj = Instantiate(fireEaterPrefab);
                fireEaterObj.transform.parent = shipParent.transform;
                break;
        }
    }

    /// <summary>
    /// Public entry to CreateShip. Each call adds another ship under shipParent without removing
    /// earlier ones.
    /// </summary>
    public void RunShipCreation(Character character)
    {
        CreateShip(character);
    }

	/// <summary>
	/// OceanDrake is never locked, and RemoveAds reads as locked until AreAdsRemoved is nonzero.
	/// Any other character is locked when its state key is missing or holds "Locked", so
	/// FirstUnlock counts as unlocked here.
	/// </summary>
	public static bool IsCharacterLocked(Character character) {
        if (character == Character.OceanDrake)
        {
            return false;
        }
        else
        {
            if (character == Character.RemoveAds)
            {
                if (PlayerPrefs.GetInt("AreAdsRemoved", 0) == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (PlayerPrefs.HasKey(character.ToString() + "State"))
                {
                    string characterState = PlayerPrefs.GetString(character.ToString() + "State");

                    if (characterState.Equals(LockState.Locked.ToString()))
                        return true;
                    else
                        return false;
                }

                return true;
            }
        }
    }

    void UnlockAllLevels()
    {
        // Marks the first run as done and forces all five levels, Serpent included, to Unlocked.
        // It then stores None under NextToUnlock so no level is queued next.
        PlayerPrefs.SetString("FirstTime", "False");

        //Unity PlayerPrefs have automatic flushing, which happens periodically. See: https://docs.unity3d.com/ScriptReference/PlayerPrefs.Save.html . Also: https://answers.unity.com/questions/173921/saving-a-difference-between-player-prefs-set-and-u.html
        if (PlayerPrefs.GetString(Level.Shipwreck.ToString() + "State") != LockState.Unlocked.ToString())
        {
            PlayerPrefs.SetString(Level.Shipwreck.ToString() + "State", LockState.Unlocked.ToString());
        }
        if (PlayerPrefs.GetString(Level.SnowyPeaks.ToString() + "State") != LockState.Unlocked.ToString())
        {
            PlayerPrefs.SetString(Level.SnowyPeaks.ToString() + "State", LockState.Unlocked.ToString());
        }
        if (PlayerPrefs.GetString(Level.IceAge.ToString() + "State") != LockState.Unlocked.ToString())
        {
            PlayerPrefs.SetString(Level.IceAge.ToString() + "State", LockState.Unlocked.ToString());
        }
        if (PlayerPrefs.GetString(Level.LandOfFire.ToString() + "State") != LockState.Unlocked.ToString())
        {
            PlayerPrefs.SetString(Level.LandOfFire.ToString() + "State", LockState.Unlocked.ToString());
        }
        if (PlayerPrefs.GetString(Level.Serpent.ToString() + "State") != LockState.Unlocked.ToString())
        {
            PlayerPrefs.SetString(Level.Serpent.ToString() + "State", LockState.Unlocked.ToString());
        }

        PlayerPrefs.SetString(UnlockingRequirement.NextToUnlock.ToString(), Level.None.ToString());
    }

    void HandleShipSwipeMessage()
    {
        string shipSwipeMessageState = PlayerPrefs.GetString("ShipSwipeShown");

        // Shows the hint until "ShipSwipeShown" holds "True"; an indicator that is already active
        // is left as it is.
        if (!shipSwipeMessageState.Equals("True") && !shipSwipeIndicator.activeInHierarchy)
        {
            shipSwipeIndicator.SetActive(true);
        }
    }

    void HandleGameCenterGooglePlayIcons()
    {
        // Other platforms keep the sprites assigned in the scene.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                gameCenterButtonSpriteRenderer.sprite = gameCenterIcon;
                gameCenterButtonScript.originalImage = gameCenterIcon;
                gameCenterButtonScript.alternateImage = gameCenterIconPressed;
                break;
            case RuntimePlatform.Android:
                gameCenterButtonSpriteRenderer.sprite = googlePlayIcon;
                gameCenterButtonScript.originalImage = googlePlayIcon;
                gameCenterButtonScript.alternateImage = googlePlayIconPressed;
                break;
        }
    }
}
