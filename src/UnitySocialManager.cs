/*
 * Sets up Google Play Games as the Social platform on Start and signs in the local user. A
 * successful sign-in loads the achievements, and a non-empty list is handed to AchievementsManager
 * and StoreManager. Awake registers only the first instance as the static Instance. LeaderboardID
 * supplies a per-platform leaderboard constant.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UnitySocialManager : MonoBehaviour {

    internal static UnitySocialManager Instance {get; set;}

    const string iosLeaderboardID = "YOUR_IOS_LEADERBOARD_ID";
    const string androidLeaderboardID = "YOUR_ANDROID_LEADERBOARD_ID";

    /// <summary>
    /// Chosen from Application.platform: the iOS or Android constant, and string.Empty on any other
    /// platform, including the editor.
    /// </summary>
    internal static string LeaderboardID {
        get {
            switch (Application.platform) {
                case RuntimePlatform.IPhonePlayer:
                    return iosLeaderboardID;
                case RuntimePlatform.Android:
                    return androidLeaderboardID;
                default:
                    return string.Empty;
            }
        }
    }

    void Awake() {
        // Later instances leave Instance pointing at the first one.
        if (Instance == null) {
            Instance = this;
        }
    }

	// Use this for initialization
	void Start () {
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();
        // Activate runs first so that Social routes this authentication through Play Games; the
        // result arrives in ProcessAuthentication.
        Social.localUser.Authenticate(ProcessAuthentication);
	}

    void ProcessAuthentication(bool success) {
        if (success) {
            Debug.Log("Authenticated, checking achievements");
            Social.LoadAchievements(ProcessLoadedAchievements);
        } else {
            Debug.Log("Failed to authenticate");
        }
    }

    void ProcessLoadedAchievements(IAchievement[] achievements) {
        // An empty array is only logged, so any achievements stored earlier stay in place.
        if (achievements.Length == 0) {
            Debug.Log("Error: no achievements found");
        } else {
            Debug.Log("Got " + achievements.Length + " achievements");
            AchievementsManager.LoadedAchievements = achievements;
            StoreManager.OnAchievementsLoaded(achievements);
        }
    }
}
