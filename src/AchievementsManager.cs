/*
 * Maps each achievement to a per-platform id and reports progress for it through Unity's Social
 * API. Each id getter switches on Application.platform, and any platform other than iPhone or
 * Android gets String.Empty, which ReportAchievement treats as no achievement and ignores. Before
 * reporting, ReportAchievement looks the id up in LoadedAchievements to get the stored percentage.
 * A null array or a missing id counts as 0. It sends a report only when the new percentage is
 * higher than the stored one and the stored one is below 100.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementsManager
{
	private static System.Action<bool> mp;

	/// <summary>
	/// This and ACH_Parking_Lot hold String.Empty and are not assigned anywhere in this file, so
	/// ReportAchievement returns at once for either.
	/// </summary>
	public static string ACH_Fly_Like_An_Eagle = String.Empty;

	public static string ACH_Parking_Lot = String.Empty;

	/// <summary>
	/// Every getter below follows this pattern and is evaluated on each access. It returns the
	/// iPhone id, the Android id, or String.Empty on any other platform, including the Unity
	/// editor.
	/// </summary>
	public static string ACH_Leif_the_Explorer {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "013";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQDQ";
			default:
				return String.Empty;
			}
		}
	}

	/// <summary>
	/// Ids do not follow declaration order: Leif_the_Explorer above returns 013 on iPhone, while
	/// this one returns 001.
	/// </summary>
	public static string ACH_Eric_The_Red {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "001";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQAQ";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Far_Away_From_Home_5000 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "002";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQAg";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Far_Away_From_Home_10000 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "003";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQAw";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Far_Away_From_Home_15000 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "004";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQBA";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Edge_Of_The_World {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "005";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQBQ";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Precious_Possesion {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "006";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQBg";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Collector {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "007";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQBw";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Close_Call {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "008";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQCA";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Keg_Monger1 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "014";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQDg";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Keg_Monger2 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "015";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQDw";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Keg_Monger3 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "016";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQEA";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Keg_Monger4 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "017";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQEQ";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Mug_Monger1 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "018";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQEg";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Mug_Monger2 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "019";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQEw";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Mug_Monger3 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "020";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQFA";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Mug_Monger4 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "021";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQFQ";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Wave_Catcher1 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "010";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQCg";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Wave_Catcher2 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "011";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQCw";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Wave_Catcher3 {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "012";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQDA";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Feels_Like_Home {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "009";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQCQ";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_No_Wind_Today {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "022";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQFg";
			default:
				return String.Empty;
			}
		}
	}

	public static string ACH_Just_Browsing {
		get {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				return "023";
			case RuntimePlatform.Android:
				return "CgkI_cHlq5sWEAIQFw";
			default:
				return String.Empty;
			}
		}
	}

	/// <summary>
	/// The static initializer calls each getter once, when the class is first initialized, so the
	/// array keeps the ids for the platform running at that moment. On platforms other than iPhone
	/// and Android, every entry is empty. It holds 23 entries in declaration order and leaves out
	/// ACH_Fly_Like_An_Eagle and ACH_Parking_Lot.
	/// </summary>
	public static string[] allAchievements = {
		ACH_Leif_the_Explorer,
		ACH_Eric_The_Red,
		ACH_Far_Away_From_Home_5000,
		ACH_Far_Away_From_Home_10000,
		ACH_Far_Away_From_Home_15000,
		ACH_Edge_Of_The_World,
		ACH_Precious_Possesion,
		ACH_Collector,
		ACH_Close_Call,
		ACH_Keg_Monger1,
		ACH_Keg_Monger2,
		ACH_Keg_Monger3,
		ACH_Keg_Monger4,
		ACH_Mug_Monger1,
		ACH_Mug_Monger2,
		ACH_Mug_Monger3,
		ACH_Mug_Monger4,
		ACH_Wave_Catcher1,
		ACH_Wave_Catcher2,
		ACH_Wave_Catcher3,
		ACH_Feels_Like_Home,
		ACH_No_Wind_Today,
		ACH_Just_Browsing
	};

	/// <summary>
	/// Null until some caller assigns it. ReportAchievement only reads it to find the stored
	/// percentCompleted and never updates it after a report.
	/// </summary>
	internal static IAchievement[] LoadedAchievements { get; set; }

	public static void ReportAchievement(string achievementID, float progressPercent) { //Function to report achievements, pass string achievementID of achievement, 
	                                                                                   // and float progressPercent of the achivement, 100 if unlocking, lower if incremental achievemnet

		if (achievementID == String.Empty) {
			return; //Return if achievementID is empty, meaning no achievement of that id exist on the platform we are running it on
		}

		Debug.Log ("Trying to report achievement. Searching for: " + achievementID);
         
		if (LoadedAchievements == null) //Print error message if LoadedAchievements is empty, mostly means current platform doesn't support achievements
		{
			Debug.Log ("LoadedAchievements is null!");
		}

		// This is a linear search by id, and if ids repeat, the first match wins. With a null
		// array or no match, achievement is null.
		IAchievement achievement = LoadedAchievements == null ? null : LoadedAchievements.Where (a => a.id == achievementID).FirstOrDefault (); //Find achievement with achievementID in LoadedAchievements
		// percentCompleted is a double, so it is narrowed to float here to compare with
		// progressPercent.
		float currentProgress = achievement != null ? (float)achievement.percentCompleted : 0f; //If achievement is found with given achievementID, grab progress percentage, 
																							//if else, set currentProgress to 0

		Debug.Log (achievementID + " loaded. ");

		// Example: stored 40 and request 100 is sent; stored 40 and request 25 is skipped; stored
		// 100 is always skipped. A missing entry counts as 0, so any positive request is sent,
		// while 0 or less is not.
		if (currentProgress < progressPercent && currentProgress < 100) { //If currentProgress is lower than 100 and lower than progressPercent, continue
			// The report is asynchronous: this method returns before the callback receives the
			// platform's result. Because LoadedAchievements is not updated, repeating the call
			// sends the same report again.
			Social.ReportProgress (achievementID, progressPercent, (bool result) => { //Do actual social achievement call
				if (result) 																//Print message if sucessful, else print fail message
					Debug.Log ("Achievement reported successfully");
				else
					Debug.Log ("Achievement reporting failed");
			});
		}
    }

}
