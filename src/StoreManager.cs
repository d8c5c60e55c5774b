/*
 * Maps purchasable characters to store product IDs for each platform and applies purchases.
 * UnlockProduct writes unlock states to PlayerPrefs under "<name>State" keys, expands the bundle
 * and reports achievements. Start must run before UnlockProduct, because characterPurchaseID is
 * null until it picks the iOS or Android table. OnAchievementsLoaded reports ACH_Eric_The_Red when
 * the loaded list is one short of all achievements and lacks that one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System.Linq;

public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Null until Start assigns one of the two tables below.
    /// </summary>
    internal static Dictionary<Character, string> characterPurchaseID;
    /// <summary>
    /// The iOS table has no RemoveAds entry, so on iOS UnlockProduct matches no product for it.
    /// </summary>
    public static Dictionary<Character, string> iOSCharacterPurchaseID = new Dictionary<Character, string>
    {
        { Character.SkeletonDrakkar, "Skeletondrakkar" },
        { Character.Bundle1, "Bundle1" },
        { Character.NarwhalRider, "Nordhildenarwhal" },
        { Character.JetmundJetskier, "Jetmundjetski" },
        { Character.SpaceGriffin, "Spacegriffin" },
        { Character.SvenSurfer, "Sventhesurfer" },
        { Character.MidgardSerpent, "Serpentlevel" }
    };
    public static Dictionary<Character, string> androidCharacterPurchaseID = new Dictionary<Character, string>
    {
        { Character.SkeletonDrakkar, "skeleton_drakkar" },
        { Character.Bundle1, "bundle_1" },
        { Character.NarwhalRider, "nordhilde_narwhal_rider" },
        { Character.JetmundJetskier, "jetmund_jetskier" },
        { Character.SpaceGriffin, "space_griffin" },
        { Character.SvenSurfer, "sven_surfer" },
        { Character.MidgardSerpent, "serpent_level" },
        { Character.RemoveAds, "remove_ads" }
    };
    public static Dictionary<Character, string> nameInShop = new Dictionary<Character, string>
    {
        { Character.SkeletonDrakkar, "Skeleton Drakkar" },
        { Character.Bundle1, "The 6 in 1 Bundle" },
        { Character.NarwhalRider, "Nordhilde the narwhal rider" },
        { Character.JetmundJetskier, "Jermund The Jet Skier" },
        { Character.SpaceGriffin, "Space Griffin" },
        { Character.SvenSurfer, "Sven The Surfer" },
        { Character.MidgardSerpent, "Extra Level - Inside The Serpent" },
        { Character.RemoveAds, "Remove Ads" }
    };

    // Use this for initialization
    void Start()
    {
        // The Windows editor uses the Android IDs, and any platform not listed here uses the iOS
        // IDs.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                characterPurchaseID = iOSCharacterPurchaseID;
                break;
            case RuntimePlatform.Android:
                characterPurchaseID = androidCharacterPurchaseID;
                break;
            case RuntimePlatform.WindowsEditor:
                characterPurchaseID = androidCharacterPurchaseID;
                break;
            default:
                characterPurchaseID = iOSCharacterPurchaseID;
                break;
        }
    }

    public static void OnAchievementsLoaded(IAchievement[] achievements)
    {
        // The loaded list must be exactly one short of allAchievements. If ACH_Eric_The_Red is not
        // in it, it is reported at 100.
        if (achievements.Length == AchievementsManager.allAchievements.Length - 1)
        {
            if (achievements.Any(a => a.id == AchievementsManager.ACH_Eric_The_Red) == false)
            {
                AchievementsManager.ReportAchievement(AchievementsManager.ACH_Eric_The_Red, 100.0f);
            }
        }
    }

    public static void UnlockProduct(string productID)
    {
        // This achievement is reported on every call, before the product ID is matched.
        AchievementsManager.ReportAchievement(AchievementsManager.ACH_Precious_Possesion, 100.0f);
        // Unlocks each character whose ID equals productID. An unknown ID unlocks nothing but
        // still reaches the collector check.
        foreach (Character character in characterPurchaseID.Keys)
        {
            if (characterPurchaseID[character] == productID)
            {
                PlayerPrefs.SetString(character.ToString() + "State", LockState.Unlocked.ToString());
                if (character == Character.MidgardSerpent)
                {
                    // Buying the serpent also marks the Serpent level as FirstUnlock.
                    PlayerPrefs.SetString(Level.Serpent.ToString() + "State", LockState.FirstUnlock.ToString());
                }
                else if (character == Character.Bundle1)
                {
                    UnlockBundle1();
                }
            }
        }

        // Collector requires every character in the active table except Bundle1 to be not Locked;
        // a missing pref defaults to Locked. On Android that includes RemoveAds.
        bool unlockedEverything = true;
        foreach (Character character in characterPurchaseID.Keys)
        {
            if (character != Character.Bundle1)
            {
                string stateString = PlayerPrefs.GetString(character.ToString() + "State", LockState.Locked.ToString());
                if (stateString == LockState.Locked.ToString())
                {
                    unlockedEverything = false;
                    break;
                }
            }
        }
        if (unlockedEverything)
        {
            AchievementsManager.ReportAchievement(AchievementsManager.ACH_Collector, 100.0f);
        }
    }

    static private void UnlockBundle1()
    {
        // Unlocks every key in the active table, including Bundle1 itself and, on Android,
        // RemoveAds.
        foreach (Character character in characterPurchaseID.Keys)
        {
            PlayerPrefs.SetString(character.ToString() + "State", LockState.Unlocked.ToString());
            if (character == Character.MidgardSerpent)
            {
                PlayerPrefs.SetString(Level.Serpent.ToString() + "State", LockState.FirstUnlock.ToString());
            }
        }
    }

    public static void RemoveAds()
    {
        // Stores the int 1 under the key "AreAdsRemoved".
        PlayerPrefs.SetInt("AreAdsRemoved", 1);
    }
}
