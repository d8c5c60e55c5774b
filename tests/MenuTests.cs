/*
 * Checks the main menu through the Play harness. Menu starts the game with optional command-line
 * options and waits a second past the splash, and Active tells whether a path resolves to a live
 * object. Prefs seeds saved settings before the start; taps, swipes and waits then run as script
 * lines. Assertions read back prefs, printed output, scene indexes and components. Some tests make
 * a local platform Social.Active or complete store purchases directly, so they can check what the
 * menu does with the answers.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Options go straight to Start, for example "--platform", "IPhonePlayer" or "--screen" with a
	/// size.
	/// </summary>
	private static Play Menu(Play play, params string[] options)
	{
		play.Start(options);
		play.Run("wait 1");
		return play;
	}

	private static bool Active(string path)
	{
		return Play.Find(path) != null;
	}

	/// <summary>
	/// The aspect picks the menu: 1920x1080 (16:9) gets the phone splash and scene 4, while
	/// 2048x1536 (4:3) gets the iPad splash, scene 5 and isIpad set.
	/// </summary>
	[Theory]
	[InlineData("1920x1080", 4, false, "Splash")]
	[InlineData("2048x1536", 5, true, "Splash iPad")]
	public void Job01_TheSplashPicksThePhoneOrTabletMenuByAspect(string screen, int menu, bool tablet, string splash)
	{
		using (Play play = new Play().Start("--screen", screen))
		{
			Assert.Contains("Splash: sprite " + splash + " ", play.Run("show"));
			play.Run("wait 1");

			Assert.Equal(menu, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(tablet, ApplicationManager.instance.isIpad);
		}
	}

	[Fact]
	public void Job02_TheMenuStartsWithTheSavedShipSoundOnAndTheServicesSetUp()
	{
		// Tutorial=Seen keeps the tutorial from covering the menu on start.
		using (Play play = new Play().Prefs("ship=string=SpaceGriffin", "Tutorial=string=Seen"))
		{
			string printed = Menu(play).Output;

			Assert.Contains("Ad cached", printed);
			Assert.Contains("OnInitialized: PASS", printed);
			// The platform holds no achievements at start, so loading them prints an error;
			// reporting Close Call later gives it one.
			Assert.Contains("Error: no achievements found", printed);
			Assert.True(global::Facebook.Unity.FB.IsInitialized);
			string screen = play.Run("show");
			Assert.Contains("Ships/Ship: sprite SpaceGriffin ", screen);
			Assert.Contains("ShipSwipeIndicator:", screen);
			Assert.Contains("Leaderboard: sprite Google Play ", screen);
			// With no saved Music or Sound prefs, both start on and are stored as "1".
			Assert.Equal("1", play.Pref("Music"));
			Assert.Equal("1", play.Pref("Sound"));
			Assert.True(Play.Find<AudioSource>("MenuMusic").isPlaying);

			play.Run("tap Play", "tap Level 1", "wait 2.5");
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(Level.GreenHills, ApplicationManager.instance.currentLevel);
			AchievementsManager.ReportAchievement(AchievementsManager.ACH_Close_Call, 100f);

			// Going back to the menu loads the achievements again, and the list now holds only the
			// Close Call report.
			Assert.Contains("Got 1 achievements", play.Run("tap Pause", "tap Menu", "wait 0.1"));
			Assert.Equal(AchievementsManager.ACH_Close_Call, AchievementsManager.LoadedAchievements.Single().id);
		}
	}

	/// <summary>
	/// A swipe down (0 -200) moves to the next ship and a swipe up (0 200) to the previous one,
	/// wrapping at the ends. FireEater is skipped while locked: NarwhalRider swiped down lands on
	/// OceanDrake when FireEater is locked and on FireEater when it is unlocked.
	/// </summary>
	[Theory]
	[InlineData("OceanDrake", "Locked", "0 -200", "SkeletonDrakkar")]
	[InlineData("NarwhalRider", "Locked", "0 -200", "OceanDrake")]
	[InlineData("NarwhalRider", "Unlocked", "0 -200", "FireEater")]
	[InlineData("OceanDrake", "Locked", "0 200", "NarwhalRider")]
	[InlineData("OceanDrake", "Unlocked", "0 200", "FireEater")]
	public void Job03_ASwipeShowsTheNextOrPreviousShipSkippingTheLockedSpecialShip(string ship, string fireEater, string swipe, string shown)
	{
		using (Play play = Menu(new Play().Prefs("ship=string=" + ship, "FireEaterState=string=" + fireEater)))
		{
			play.Run("swipe Ship " + swipe, "wait 0.1");

			Assert.Equal(shown, play.Pref("ship"));
			Assert.Contains("Ships/Ship: sprite " + shown + " ", play.Run("show"));
			// Any swipe saves ShipSwipeShown and hides the swipe hint for good.
			Assert.Equal("True", play.Pref("ShipSwipeShown"));
			Assert.False(Active("ShipSwipeIndicator"));
		}
	}

	[Fact]
	public void Job04_EachSubmenuOpensAndGoesBack()
	{
		using (Play play = Menu(new Play()))
		{
			// Each submenu's screen is found at "<name> Screen"; tapping the menu button again
			// while the screen is open leaves Back in place.
			foreach (string submenu in new[] { "Shop", "Options", "Highscores" })
			{
				play.Run("tap " + submenu, "wait 1.5");
				Assert.True(Active(submenu + " Screen"));
				play.Run("tap Main Menu/" + submenu);
				Assert.True(Active(submenu + " Screen/Back"));

				play.Run("tap " + submenu + " Screen/Back", "wait 2");
				Assert.False(Active(submenu + " Screen"));
			}
			// The ship swipe still works after every submenu has closed; from the starting ship a
			// swipe down lands on SkeletonDrakkar.
			play.Run("swipe Ship 0 -200", "wait 0.1");
			Assert.Equal("SkeletonDrakkar", play.Pref("ship"));
		}
	}

	[Fact]
	public void Job05_OptionsToggleMusicSoundAndNotificationsAndShowTheCredits()
	{
		using (Play play = Menu(new Play()))
		{
			// Prefs hold "0" or "1" as strings; turning Music off relabels the button and mutes
			// MenuMusic.
			play.Run("tap Options", "wait 1.5", "tap Music", "wait 0.1");
			Assert.Equal("0", play.Pref("Music"));
			Assert.Contains("\"Music Off\"", play.Run("show"));
			Assert.True(Play.Find<AudioSource>("MenuMusic").mute);

			play.Run("tap Sound", "tap Notifications", "wait 0.1");
			Assert.Equal("0", play.Pref("Sound"));
			// One tap turns Notifications to "1", while the same tap turns Music and Sound to "0".
			Assert.Equal("1", play.Pref("Notifications"));
			Assert.True(Play.Find<AudioSource>("Ambience").mute);

			play.Run("tap Music", "wait 0.1");
			Assert.False(Play.Find<AudioSource>("MenuMusic").mute);

			Animator camera = Camera.main.GetComponent<Animator>();
			play.Run("tap Credits");
			// The credits run on camera animator bools, and closing them leaves the Credits Screen
			// animator at speed 0.
			Assert.True(camera.GetBool("toCredits"));
			play.Run("tap Close Credits");
			Assert.True(camera.GetBool("fromCredits"));
			Assert.Equal(0f, Play.Find<Animator>("Credits Screen").speed);
		}
	}

	[Fact]
	public void Job06_ShipSelectionChoosesTheShownShip()
	{
		using (Play play = Menu(new Play().Prefs("ship=string=SpaceGriffin")))
		{
			play.Run("tap Options", "wait 1.5", "tap Ship Selection");
			Assert.Contains("Ship Selection Popup/Character: sprite Select SpaceGriffin ", play.Run("show"));
			play.Run("tap Choose");
			Assert.Equal("SpaceGriffin", play.Pref("ship"));

			// Next, Next, Previous from SpaceGriffin ends one step after it, on SvenSurfer, and
			// Choose closes the popup.
			play.Run("tap Ship Selection", "tap Ship Selection Popup/Next", "tap Ship Selection Popup/Next", "tap Ship Selection Popup/Previous", "tap Choose");

			Assert.Equal("SvenSurfer", play.Pref("ship"));
			Assert.False(Active("Ship Selection Popup"));
		}
	}

	/// <summary>
	/// In this popup OceanDrake comes first and FireEater last. On iOS FireEater is left out, so
	/// OceanDrake's Previous wraps to NarwhalRider and NarwhalRider's Next wraps to OceanDrake. On
	/// Android both reach FireEater.
	/// </summary>
	[Theory]
	[InlineData("Android", "OceanDrake", "Previous", "FireEater")]
	[InlineData("IPhonePlayer", "OceanDrake", "Previous", "NarwhalRider")]
	[InlineData("IPhonePlayer", "NarwhalRider", "Next", "OceanDrake")]
	[InlineData("Android", "NarwhalRider", "Next", "FireEater")]
	public void ShipSelectionWrapsAroundAndSkipsTheLastShipOnIos(string platform, string ship, string button, string chosen)
	{
		using (Play play = Menu(new Play().Prefs("ship=string=" + ship), "--platform", platform))
		{
			play.Run("tap Options", "wait 1.5", "tap Ship Selection", "tap Ship Selection Popup/" + button, "tap Choose");

			Assert.Equal(chosen, play.Pref("ship"));
		}
	}

	[Fact]
	public void Job07_TheShopOffersLockedItemsAndAnswersUnpaid()
	{
		// An unlocked SpaceGriffin shows its Owned badge in the shop; the locked SkeletonDrakkar
		// does not.
		using (Play play = Menu(new Play().Prefs("SpaceGriffinState=string=Unlocked")))
		{
			play.Run("tap Shop", "wait 1.5");
			Assert.True(Active("SpaceGriffin/Owned"));
			Assert.False(Active("SkeletonDrakkar/Owned"));

			play.Run("tap SkeletonDrakkar");
			string popup = play.Run("show");
			Assert.Contains("Purchase/Board/Name: \"Skeleton Drakkar\"", popup);
			Assert.Contains("Purchase/Board/Price: \"Price: $0.99\"", popup);

			// The test store declines. While the answer is pending the button handler is off;
			// after 0.1 s the popup is gone, touches work again, the state is still not Unlocked,
			// and another tap reopens the popup.
			Assert.Contains("declined the purchase of 'Skeleton Drakkar'", play.Run("tap Buy"));
			Assert.False(Object.FindObjectOfType<ButtonTouchHandler>().enabled);
			play.Run("wait 0.1");
			Assert.False(Active("Purchase"));
			Assert.True(Object.FindObjectOfType<ButtonTouchHandler>().enabled);
			Assert.Same(Camera.main, Object.FindObjectOfType<ButtonTouchHandler>().uiCamera);
			Assert.NotEqual("Unlocked", play.Pref("SkeletonDrakkarState"));
			play.Run("tap SkeletonDrakkar");
			Assert.True(Active("Purchase"));
		}
	}

	[Fact]
	public void Job07_ACompletedPurchaseUnlocksItsItem()
	{
		using (Play play = Menu(new Play()))
		{
			// A signed-in local platform made active collects every reported achievement in its
			// achievements dictionary.
			Local platform = new Local();
			platform.localUser.Authenticate(success => { });
			Social.Active = platform;
			play.Run("tap Shop", "wait 1.5");

			// Purchases complete by store name. Space Griffin awards Precious Possession. The
			// bundle unlocks every character in characterPurchaseID, sets Serpent to FirstUnlock
			// and earns Collector.
			UnityPurchasing.CompletePurchase("Space Griffin");
			Assert.Equal("Unlocked", play.Pref("SpaceGriffinState"));
			Assert.True(Active("SpaceGriffin/Owned"));
			Assert.Contains(AchievementsManager.ACH_Precious_Possesion, platform.achievements.Keys);

			UnityPurchasing.CompletePurchase("6 In 1 Bundle");
			Assert.All(StoreManager.characterPurchaseID.Keys, c => Assert.Equal("Unlocked", play.Pref(c + "State")));
			Assert.Equal("FirstUnlock", play.Pref("SerpentState"));
			Assert.Contains(AchievementsManager.ACH_Collector, platform.achievements.Keys);

			// Remove Ads is kept apart from the characters and only changes AreAdsRemoved.
			Assert.False(ApplicationManager.instance.AreAdsRemoved);
			UnityPurchasing.CompletePurchase("Remove Ads");
			Assert.True(ApplicationManager.instance.AreAdsRemoved);
		}
	}

	[Fact]
	public void Job07_RestoreOnIosFindsNothingToRestore()
	{
		using (Play play = Menu(new Play(), "--platform", "IPhonePlayer"))
		{
			play.Run("tap Shop", "wait 1.5");
			// On iOS the shop has no RemoveAds button, and Restore prints its start and a
			// continuing result of True.
			Assert.False(Active("RemoveAds"));

			string printed = play.Run("tap Restore");

			Assert.Contains("RestorePurchases started", printed);
			Assert.Contains("RestorePurchases continuing: True", printed);
		}
	}

	[Fact]
	public void Job08_HighScoresShowTheLocalBestThenTheFriendsScoresSorted()
	{
		// Friends come in as "id,name,score". The local best, 2100, replaces Me's 900, so the
		// order is Astrid 3000, Me 2100, Bjorn 1500, Leif 100, Ragna 50, Sigrid 20.
		using (Play play = new Play().Prefs("DistanceHighScore=int=2100").Facebook("7,Me,900", "8,Astrid,3000", "9,Bjorn,1500", "10,Leif,100", "11,Ragna,50", "12,Sigrid,20"))
		{
			Menu(play).Run("tap Highscores", "wait 1.5");
			Assert.Contains("/Name: \"MY SCORE\"", play.Run("show"));

			play.Run("tap Facebook Login", "wait 0.1");
			// Keeps only the "/Name: " lines of the dump; each name is taken between its first
			// pair of quotes.
			string rows = string.Join("\n", play.Run("show").Split('\n').Where(l => l.Contains("/Name: ")));
			Assert.Equal(new[] { "Astrid", "Me", "Bjorn", "Leif", "Ragna", "Sigrid" }, rows.Split('\n').Select(l => l.Split('"')[1]).ToArray());
			HighScoreCell mine = Object.FindObjectsOfType<HighScoreCell>().Single(c => c.facebookName.text == "Me");
			Assert.Equal("2100", mine.points.text);
			Assert.StartsWith("Cell Player", mine.background.sprite.name);
			// Me's score is saved tab-separated to facebook.txt, and Astrid's picture (id 8) is
			// cached as a file.
			Assert.Contains("7\tMe\t2100", File.ReadAllLines(Path.Combine(play.Data, "facebook.txt")));
			Assert.True(File.Exists(Path.Combine(play.Data, "profile_picture_8.png")));

			// Swiping up raises Offset. Scrolling far enough turns the first cell off as it leaves
			// the view, and scrolling back turns it on again.
			Transform offset = Play.Find("Offset").transform;
			play.Run("swipe Scores 0 200");
			Assert.True(offset.localPosition.y > 0f);
			play.Run("swipe Scores 0 400", "wait 1");
			Assert.False(offset.GetChild(0).gameObject.activeSelf);
			play.Run("swipe Scores 0 -800", "wait 1");
			Assert.True(offset.GetChild(0).gameObject.activeSelf);

			// A second tap logs out and leaves just the local score cell.
			play.Run("tap Facebook Login", "wait 0.1");
			Assert.False(global::Facebook.Unity.FB.IsLoggedIn);
			Assert.Single(Object.FindObjectsOfType<HighScoreCell>());
		}
	}

	[Theory]
	[InlineData("Android", "Play Games achievements")]
	[InlineData("IPhonePlayer", "Play Games leaderboards")]
	public void Job09_TheLeaderboardButtonShowsTheBoardsForThePlatform(string platform, string shown)
	{
		// On Android, Leaderboard opens a Play Games panel with separate Leaderboards and
		// Achievements buttons; on iOS it goes straight to the leaderboards.
		using (Play play = Menu(new Play(), "--platform", platform))
		{
			string printed = play.Run("tap Leaderboard");
			if (platform == "Android")
			{
				Assert.True(Active("Play Games"));
				Assert.Contains("Play Games leaderboards", play.Run("tap Leaderboards"));
				printed = play.Run("tap Achievements");
			}
			Assert.Contains(shown, printed);
		}
	}

	[Fact]
	public void Job10_TheMenuTutorialPagesAroundClosesAndReloadsTheMenu()
	{
		using (Play play = Menu(new Play()))
		{
			// Opening the tutorial hides the menu. Previous from the first page wraps to Page 4,
			// and Next wraps back to Page 1.
			play.Run("tap Tutorial");
			Assert.False(Active("Main Menu"));
			play.Run("tap Tutorial/Previous");
			Assert.True(Active("Page 4"));
			play.Run("tap Tutorial/Next");
			Assert.True(Active("Page 1"));
			play.Run("tap Tutorial/Close");
			Assert.True(Active("Main Menu"));
			Assert.False(Active("Tutorial/Next"));

			MenuManager before = Object.FindObjectOfType<MenuManager>();
			// Tutorial/Menu reloads the menu scene; Unity's null comparison shows the old
			// MenuManager was destroyed and a new one exists.
			play.Run("tap Main Menu/Tutorial", "tap Tutorial/Menu", "wait 0.1");
			Assert.True(before == null);
			Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
			Assert.NotNull(Object.FindObjectOfType<MenuManager>());
		}
	}

	[Fact]
	public void Job11_TheFacebookButtonOpensThePage()
	{
		using (Play play = Menu(new Play()))
		{
			// The tap only prints the address it opens.
			Assert.Contains("OpenURL: https://www.facebook.com/", play.Run("tap Facebook"));
		}
	}

	[Fact]
	public void Job12_TheMapButtonOffersALockedShipOrLoadsTheMap()
	{
		// With a locked ship, Map offers it for sale instead of opening the map. After a swipe to
		// an open ship, Map plays a transition animation, and three seconds later a MapManager
		// runs in scene index 4.
		using (Play play = Menu(new Play().Prefs("ship=string=SkeletonDrakkar")))
		{
			play.Run("tap Map");
			Assert.Contains("Purchase/Board/Name: \"Skeleton Drakkar\"", play.Run("show"));
			play.Run("tap Purchase/Close", "swipe Ship 0 200", "wait 0.5", "tap Map");
			Assert.False(Active("Purchase"));
			Assert.True(Object.FindObjectOfType<Animation>().isPlaying);

			play.Run("wait 3");
			Assert.NotNull(Object.FindObjectOfType<MapManager>());
			Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		}
	}

	[Fact]
	public void Job23_TheLevelListLoadsTheChosenLevelAndTheSerpentLevel()
	{
		using (Play play = Menu(new Play()))
		{
			// Level 2 in the list is Shipwreck and loads the shared level scene, index 2; a fresh
			// game is started for the Serpent case, which loads scene 3.
			string printed = play.Run("tap Play", "tap Level 2", "wait 2.5");
			Assert.Contains("Shipwreck", printed);
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(Level.Shipwreck, ApplicationManager.instance.SelectedLevelObject.levelName);
		}
		using (Play play = Menu(new Play()))
		{
			play.Run("tap Play", "tap Serpent Level", "wait 2.5");
			Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(Level.Serpent, ApplicationManager.instance.currentLevel);
		}
	}
}
