/*
 * End-to-end tests that drive the game with a scripted Play session and check scenes, prefs,
 * printed output and the active social platform's records. Each test builds a Play with preset
 * prefs in key=type=value form, starts it, and feeds it commands such as "tap", "hold", "wait",
 * "key" and "show". Play.Find and Engine.Frame reach objects and step single frames directly.
 * ToLevel and Run bring almost every test into a level, so their command sequence and expected
 * scene index are shared by all of them. Some tests set fields or the ship's body by hand and set
 * Time.timeScale to 0 to check the response of one frame.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Marks the tutorial as seen, so a level opens on the game screen. Job15 starts without it and
	/// gets the tutorial first.
	/// </summary>
	private const string TutorialSeen = "Tutorial=string=Seen";

	/// <summary>
	/// Taps through the main menu to the given level button. The serpent level must land on build
	/// index 3 and every other button on index 2, so a level with a scene of its own would fail
	/// this assertion.
	/// </summary>
	private static Play ToLevel(Play play, string button = "Level 1", params string[] options)
	{
		play.Start(options);
		play.Run("wait 1", "tap Play", "wait 1.5", "tap " + button, "wait 2.5");
		Assert.Equal(button == "Serpent Level" ? 3 : 2, SceneManager.GetActiveScene().buildIndex);
		return play;
	}

	/// <summary>
	/// The 0.3 s hold after entering Level 1 kicks the ship off once the tutorial is seen, so
	/// callers get a run already under way.
	/// </summary>
	private static Play Run(Play play, params string[] options)
	{
		ToLevel(play, "Level 1", options).Run("hold 0.3");
		return play;
	}

	/// <summary>
	/// Advances in one-second steps for at most 200 steps, then asserts the run ended. A longer run
	/// needs a higher bound.
	/// </summary>
	private static void UntilGameOver(Play play)
	{
		for (int i = 0; i < 200 && !GameManager.instance.isGameOver; i++)
			play.Run("wait 1");
		Assert.True(GameManager.instance.isGameOver);
	}

	/// <summary>
	/// Tests read this transform's x to measure distance and put pickups and landings at the ship.
	/// </summary>
	private static Transform Wheel
	{
		get { return Play.Find("ShipWheel").transform; }
	}

	/// <summary>
	/// First throws if every child of the pool is active, so planting more items than the pool
	/// holds fails here.
	/// </summary>
	private static GameObject Pooled(string parent)
	{
		Transform pool = Play.Find(parent).transform;
		return Enumerable.Range(0, pool.childCount).Select(i => pool.GetChild(i).gameObject).First(g => !g.activeSelf);
	}

	// Puts a pooled pickup where the ship will be on the next step, as the spawner would.
	private static GameObject Plant(Play play, string parent)
	{
		GameObject item = Pooled(parent);
		item.SetActive(true);
		// Placing the item on the wheel and running 0.05 s lets the game's own pickup handling
		// collect it. The counters and prefs then change as for a real pickup.
		item.transform.position = Wheel.position;
		play.Run("wait 0.05");
		return item;
	}

	/// <summary>
	/// In Level 3, the level's art, snow rather than leaves, its cloud colour and a 1.15 time scale
	/// must be chosen, and the ship pref must pick the ship sprite. The serpent level must use its
	/// own scene, slimes and music.
	/// </summary>
	[Fact]
	public void Job14_TheLevelTakesTheChosenScenesAndTheSavedShip()
	{
		using (Play play = ToLevel(new Play().Prefs(TutorialSeen, "ship=string=SkeletonDrakkar"), "Level 3"))
		{
			string screen = play.Run("show");
			Assert.Contains("GameCamera/SnowyPeaks Sky: sprite SnowyPeaks Sky", screen);
			Assert.Contains("ShipSprites: sprite SkeletonDrakkar ", screen);
			Assert.Contains("sprite SnowyPeaks sea ", screen);
			Assert.Contains("CloseBackgrounds/CloseBackground: sprite SnowyPeaks close", screen);
			Assert.Contains("FarBackgrounds/FarBackground: sprite SnowyPeaks far", screen);
			// Single throws unless exactly one dumped line names a child of ShipSpritesForSnake,
			// and that line must carry the snake variant.
			Assert.Contains("for snake", screen.Split('\n').Single(l => l.Contains("ShipSpritesForSnake/")));
			Assert.True(Object.FindObjectOfType<SnowSpawner>().enabled);
			Assert.False(Object.FindObjectOfType<LeavesSpawner>().enabled);
			Assert.Equal(ApplicationManager.instance.SelectedLevelObject.cloudsColor, Play.Find<SpriteRenderer>("Clouds/Cloud").color);
			Assert.Equal(1.15f, Time.timeScale);
		}
		using (Play play = ToLevel(new Play().Prefs(TutorialSeen, "ship=string=SpaceGriffin"), "Serpent Level"))
		{
			string screen = play.Run("show");
			Assert.Contains("ShipSprites: sprite SpaceGriffin ", screen);
			Assert.Contains("Slimes/Slime:", screen);
			Assert.Equal(Level.Serpent, ApplicationManager.instance.currentLevel);
			Assert.Equal("serpent_belly_theme", Play.Find<AudioSource>("AudioManager/Music").clip.name);
		}
	}

	[Fact]
	public void Job15_AfterTheFirstTutorialATouchKicksTheShipOffAlongTheWaves()
	{
		using (Play play = ToLevel(new Play()))
		{
			Assert.True(Play.Find("Tutorial") != null);
			Assert.Null(Play.Find("GameScreen"));
			// A hold while the tutorial is showing must not kick the ship off.
			play.Run("hold 0.3");
			Assert.False(LevelBeginning.wasShipKickedOff);

			play.Run("tap Next");
			Assert.Equal("Seen", play.Pref("Tutorial"));
			Assert.True(Play.Find("GameScreen") != null);
			Assert.True(Play.Find("TapToStart") != null);
			// After the tutorial closes, the ship stays still until the first touch.
			float start = Wheel.position.x;
			play.Run("wait 1");
			Assert.Equal(start, Wheel.position.x);

			play.Run("hold 0.5");
			Assert.True(LevelBeginning.wasShipKickedOff);
			Assert.Null(Play.Find("TapToStart"));
			Assert.True(Play.Find<Animator>("SerpentBody").GetBool("gameStarted"));

			Rigidbody2D wheel = Wheel.GetComponent<Rigidbody2D>();
			// After kick-off, a stationary touch held for one frame must set the wheel to the
			// shoot gravity scale.
			Engine.SetTouches(new Touch { phase = TouchPhase.Stationary, position = Vector2.zero });
			Engine.Frame();
			Assert.Equal(Play.Find<ShipControl>("ShipWheel").gravityScaleShoot, wheel.gravityScale);

			Transform firstFragment = Play.Find("Sea/SeaFragment").transform;
			float firstX = firstFragment.position.x;
			// 15 s of riding must carry the ship more than 100 units. The first sea fragment must
			// have moved ahead, the ship must stay between the lowest spawned y minus 1 and the
			// highest plus 60, and the camera must lead it by 0 to 30 units.
			play.Run("wait 15");
			float x = Wheel.position.x;
			Assert.True(x > start + 100f, "the ship rode on");
			Assert.True(firstFragment.position.x > firstX, "the sea recycled its first fragment");
			Assert.InRange(Wheel.position.y, LevelSpawner.instance.currentlyLowestY - 1f, LevelSpawner.instance.currentlyHighestY + 60f);
			Assert.InRange(Camera.main.transform.position.x - x, 0f, 30f);
			Assert.Equal(GameManager.instance.distanceCounter.ToString(), Play.Find<TextMesh>("Distance").text);
			// The counter may differ from the covered x distance by one, e.g. 250.6 units allow
			// 249 to 251.
			Assert.InRange(GameManager.instance.distanceCounter, (int)(x - start) - 1, (int)(x - start) + 1);
		}
	}

	[Fact]
	public void Job16_MugsAndKegsAreCountedStoredAndAKegBoostsTheShip()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			play.Run("wait 2");
			GameObject mug = Plant(play, "BeerMugs");
			// A collected mug goes back to its pool inactive.
			Assert.False(mug.activeSelf);
			Assert.Equal(1, GameManager.instance.mugCounter);
			Assert.Equal("1", play.Pref("MugsTotal"));
			Assert.Equal("1", Play.Find<TextMesh>("MugCount").text);
			Assert.Equal("digit 1", Play.Find<SpriteNumber>("MugsCollected").myDigits[0].sprite.name);

			Rigidbody2D wheel = Wheel.GetComponent<Rigidbody2D>();
			// Speed is taken before the keg, so the boost is checked as a rise of more than 5.
			float speed = wheel.velocity.magnitude;
			Plant(play, "Kegs");
			Assert.Equal(1, GameManager.instance.kegCounter);
			Assert.Equal("1", play.Pref("KegsTotal"));
			Assert.True(wheel.velocity.magnitude > speed + 5f);
			// A second keg makes two in total, which must meet the KegsTotal unlock requirement.
			Plant(play, "Kegs");
			Assert.True(UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.KegsTotal]);
		}
	}

	[Fact]
	public void Job16_AKegBreaksTheSerpentsGrip()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			Animator serpent = Play.Find<Animator>("SerpentBody");
			for (int i = 0; i < 12000 && !serpent.GetBool("devour"); i++)
				Engine.Frame();
			Assert.True(GameManager.instance.hasSnakeCaughtUp);

			Plant(play, "Kegs");
			Assert.False(GameManager.instance.hasSnakeCaughtUp);
			Assert.True(serpent.GetBool("devourInterrupt"));
			play.Run("wait 3");
			Assert.False(GameManager.instance.isGameOver);
		}
	}

	[Fact]
	public void Job17_TheSerpentDevoursTheShipAndTheRunEnds()
	{
		// A preset high score of 100 must be beaten, so the pref ends as this run's distance.
		using (Play play = Run(new Play().Prefs(TutorialSeen, "DistanceHighScore=int=100")))
		{
			PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;
			// Scores are counted before the run, so exactly one new report is expected at its end.
			int scores = platform.scores.Values.Sum(s => s.Count);
			UntilGameOver(play);
			int distance = GameManager.instance.distanceCounter;
			Assert.Null(Play.Find("ShipSprites"));

			play.Run("wait 3");
			Assert.Equal(distance.ToString(), play.Pref("DistanceHighScore"));
			Assert.Equal("1", play.Pref("times_playedGreenHills"));
			Assert.Equal(GameManager.instance.mugCounter.ToString(), play.Pref("total_mugs_collected"));
			Assert.Contains("Level Completed / Distance Traveled / label '' / value " + distance, play.Output);
			Assert.Contains("Score reported successfully.", play.Output);
			Assert.Equal(scores + 1, platform.scores.Values.Sum(s => s.Count));
			Assert.Contains(AchievementsManager.ACH_No_Wind_Today, platform.achievements.Keys);
			string menu = play.Run("show");
			Assert.Contains("PauseMenu/PauseTitle: sprite Game Over Title", menu);
			Assert.Contains("PauseMenu/Share:", menu);
			Assert.DoesNotContain("PauseMenu/Resume:", menu);
			// The shown pause menu must sit at the y of the pause button's pauseMenu target.
			Assert.Equal(Play.Find<ButtonGamePause>("Pause").pauseMenu.position.y, Play.Find("PauseMenu").transform.position.y);
		}
	}

	/// <summary>
	/// Bucket labels come from these rows: distances 500, 5500 and 15500 give "2000-", "5000+" and
	/// "9000+"; kegs 8 and 9 give "8" and "8+"; mugs 4, 39 and 41 give "0+", "35+" and "40+".
	/// </summary>
	[Theory]
	[InlineData(500, 0, 4, "2000-", "0", "0+")]
	[InlineData(5500, 8, 39, "5000+", "8", "35+")]
	[InlineData(15500, 9, 41, "9000+", "8+", "40+")]
	public void TheEndOfARunIsReportedInBuckets(int distance, int kegs, int mugs, string distanceBucket, string kegBucket, string mugBucket)
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen, "DistanceHighScore=int=5000", "total_kegs_collected=int=50", "total_mugs_collected=int=500")))
		{
			PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;
			// Clearing the records means the ContainsKey checks see only what this run's end
			// reports.
			platform.achievements.Clear();
			// Setting the private start position to the wheel's x minus the wanted distance makes
			// the run's distance that value. For example, a wheel at 320 and a distance of 500
			// give a start of -180.
			float start = Wheel.position.x - distance;
			GameManager.instance.kegCounter = kegs;
			GameManager.instance.mugCounter = mugs;
			typeof(GameManager).GetField("_shipStartPosition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GameManager.instance, start);

			// One frame runs with the planted counters before isGameOver ends the run; only the
			// second Run's output is checked.
			string printed = play.Run();
			GameManager.instance.isGameOver = true;
			printed = play.Run();

			Assert.Contains("Level Distribution / Distance Traveled / label '" + distanceBucket + "'", printed);
			Assert.Contains("Level Distribution / Kegs Collected / label '" + kegBucket + "'", printed);
			Assert.Contains("Level Distribution / Mugs Collected / label '" + mugBucket + "'", printed);
			Assert.Equal(distance < 1000, platform.achievements.ContainsKey(AchievementsManager.ACH_No_Wind_Today));
			Assert.Equal(distance >= 5000, platform.achievements.ContainsKey(AchievementsManager.ACH_Far_Away_From_Home_5000));
			Assert.Equal(distance >= 10000, platform.achievements.ContainsKey(AchievementsManager.ACH_Far_Away_From_Home_10000));
			Assert.Equal(distance >= 15000, platform.achievements.ContainsKey(AchievementsManager.ACH_Far_Away_From_Home_15000));
			Assert.False(platform.achievements.ContainsKey(AchievementsManager.ACH_Edge_Of_The_World));
			// Keg progress is the 50 saved kegs plus this run's, one percent each. Mug progress is
			// (500 + mugs) / 10, so 39 mugs give 53.9.
			Assert.Equal(50 + kegs, platform.achievements[AchievementsManager.ACH_Keg_Monger1].percentCompleted, 3);
			Assert.Equal((500 + mugs) / 10.0, platform.achievements[AchievementsManager.ACH_Mug_Monger1].percentCompleted, 3);
			// The high score keeps the larger of the preset 5000 and this run.
			Assert.Equal(System.Math.Max(distance, 5000).ToString(), play.Pref("DistanceHighScore"));
		}
	}

	[Fact]
	public void Job18_PauseResumeRestartAndBackToTheMenuWithTheInterstitial()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			play.Run("wait 1");
			Transform pauseMenu = Play.Find("PauseMenu").transform;
			float hidden = pauseMenu.position.y;
			// Each of the three triggers (button, Escape and losing focus) must pause and then
			// resume in the same way.
			foreach (string pause in new[] { "tap Pause", "key Escape", "focus off" })
			{
				play.Run(pause);
				Assert.True(GameManager.instance.IsPaused, pause);
				Assert.Equal(0f, Time.timeScale);
				// The pause menu rises 10 units when shown and returns to its hidden y on resume.
				// With time scale 0, the wheel must not move during the wait.
				Assert.Equal(hidden + 10f, pauseMenu.position.y, 3);
				Assert.Null(Play.Find("Distance"));
				float x = Wheel.position.x;
				play.Run("wait 1");
				Assert.Equal(x, Wheel.position.x);

				play.Run("tap Resume", "wait 0.1");
				Assert.False(GameManager.instance.IsPaused);
				Assert.Equal(GameManager.inGameTimeScale, Time.timeScale);
				Assert.Equal(hidden, pauseMenu.position.y, 3);
				Assert.NotNull(Play.Find("Distance"));
				Assert.True(Wheel.position.x > x);
			}

			GameManager before = GameManager.instance;
			play.Run("tap Pause", "tap Restart", "wait 0.1");
			// A Restart must destroy the old GameManager, so the held reference compares equal to
			// null.
			Assert.True(before == null);
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
			Assert.False(LevelBeginning.wasShipKickedOff);

			// Leaving for the menu shows the interstitial, logs the level leave event and lands on
			// build index 4.
			string printed = play.Run("hold 0.3", "tap Pause", "tap Menu", "wait 0.1");
			Assert.Contains("Chartboost: interstitial shown at GameScreen", printed);
			Assert.Contains("Level / Level Leave / label 'GreenHills' / value 0", printed);
			Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		}
		// With the AreAdsRemoved pref set to 1, no interstitial may be shown.
		using (Play play = Run(new Play().Prefs(TutorialSeen, "AreAdsRemoved=int=1")))
		{
			Assert.DoesNotContain("interstitial shown", play.Run("tap Pause", "tap Menu", "wait 0.1"));
		}
	}

	[Fact]
	public void Job19_GoalsMetInARunUnlockTheNextLevelOnTheWayBackToTheMenu()
	{
		// The preset progress is one mug short of the goals: Distance 1600 and 2 kegs, but 9 mugs.
		string[] progress = { TutorialSeen, "FirstTime=string=False", "GreenHillsState=string=Unlocked", "ShipwreckState=string=Locked", "SnowyPeaksState=string=Locked", "IceAgeState=string=Locked", "LandOfFireState=string=Locked", "SerpentState=string=Locked", "NextToUnlock=string=Shipwreck", "Distance=int=1600", "KegsTotal=int=2", "MugsTotal=int=9" };
		using (Play play = Run(new Play().Prefs(progress)))
		{
			// Leaving without meeting the goals keeps Shipwreck locked and the mug total
			// unchanged.
			play.Run("tap Pause", "tap Menu", "wait 0.1");
			Assert.Equal("Locked", play.Pref("ShipwreckState"));
			Assert.Equal("9", play.Pref("MugsTotal"));
		}
		using (Play play = Run(new Play().Prefs(progress)))
		{
			play.Run("wait 1");
			// The tenth mug meets the goals. Leaving then marks Shipwreck FirstUnlock, moves
			// NextToUnlock to SnowyPeaks and resets the totals. The map plays the unlock
			// animation, and the state becomes Unlocked.
			Plant(play, "BeerMugs");
			Assert.Equal("10", play.Pref("MugsTotal"));

			play.Run("tap Pause", "tap Menu", "wait 0.1");
			Assert.Equal("FirstUnlock", play.Pref("ShipwreckState"));
			Assert.Equal("SnowyPeaks", play.Pref("NextToUnlock"));
			Assert.Equal("0", play.Pref("MugsTotal"));
			Assert.Equal("0", play.Pref("Distance"));
			Assert.Contains("Player Progress / Level Unlocking / label 'Shipwreck'", play.Output);

			play.Run("wait 1", "tap Map", "wait 3");
			Assert.True(Play.Find<Animator>("Shipwreck").GetBool("firstUnlock"));
			play.Run("wait 2");
			Assert.Equal("Unlocked", play.Pref("ShipwreckState"));
		}
	}

	[Fact]
	public void Job19_TheSpecialShipUnlocksOnceEveryLevelIsOpenAndItsGoalsAreMet()
	{
		// Every level is open, NextToUnlock is None and the single-run goals are preset, so
		// leaving must unlock FireEater and select it as the ship.
		using (Play play = Run(new Play().Prefs(TutorialSeen, "FirstTime=string=False", "ShipwreckState=string=Unlocked", "SnowyPeaksState=string=Unlocked", "IceAgeState=string=Unlocked", "LandOfFireState=string=Unlocked", "NextToUnlock=string=None", "Distance=int=8500", "MugsSingleRun=int=50", "KegsSingleRun=int=15")))
		{
			play.Run("tap Pause", "tap Menu", "wait 0.1");

			Assert.Equal("Unlocked", play.Pref("FireEaterState"));
			Assert.Equal("FireEater", play.Pref("ship"));
			Assert.Contains("Ships/Ship: sprite FireEater ", play.Run("wait 0.5", "show"));
		}
	}

	[Fact]
	public void Job20_TheGameOverMenuSharesTheScoreOnFacebook()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			// Sharing after game over must post the run's distance, show the confirmation and
			// leave publish_actions among the token's permissions.
			UntilGameOver(play);
			play.Run("wait 3");

			string printed = play.Run("tap Share");

			Assert.Contains("posted to the feed: I just traveled " + GameManager.instance.distanceCounter + " meters", printed);
			Assert.Contains("SharePopup/ShareMessage: \"Score shared on Facebook\"", play.Run("show"));
			Assert.Contains("publish_actions", global::Facebook.Unity.AccessToken.CurrentAccessToken.Permissions);
		}
	}

	[Fact]
	public void Job21_ARunReportsOnlyAchievementsAboveWhatTheMenuLoaded()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			string noWind = AchievementsManager.ACH_No_Wind_Today;
			GameManager.instance.isGameOver = true;
			// With nothing loaded yet, the search logs that LoadedAchievements is null and reports
			// the achievement.
			Assert.Contains("Searching for: " + noWind + "\nLoadedAchievements is null!\n" + noWind + " loaded. \nAchievement reported successfully", play.Run().Replace("\r", ""));

			play.Run("tap Pause", "tap Menu", "wait 0.1");
			Assert.Contains(AchievementsManager.LoadedAchievements, a => a.id == noWind && a.percentCompleted == 100f);
			play.Run("wait 1", "tap Play", "wait 1.5", "tap Level 1", "wait 2.5", "hold 0.3");
			GameManager.instance.isGameOver = true;
			// Appending "Trying" lets the match pass when the output ends after "loaded." or
			// "Trying" follows it. It fails if a report line follows.
			Assert.Contains("Searching for: " + noWind + "\n" + noWind + " loaded. \nTrying", play.Run().Replace("\r", "") + "Trying");

			// Every achievement except Eric_The_Red is reported at 100, so the next search in the
			// menu must reach that one.
			foreach (string id in AchievementsManager.allAchievements.Where(a => a != AchievementsManager.ACH_Eric_The_Red))
				Social.ReportProgress(id, 100.0, success => { });
			Assert.Contains("Searching for: " + AchievementsManager.ACH_Eric_The_Red, play.Run("tap Pause", "tap Menu", "wait 0.1"));
		}
	}

	[Fact]
	public void Job22_MusicFollowsTheLevelAndTheSettingsAndTheGrowlTheDistance()
	{
		using (Play play = new Play().Prefs(TutorialSeen))
		{
			play.Start();
			play.Run("wait 1", "tap Play", "wait 1.5", "tap Level 2", "wait 2.5");
			AudioSource music = Play.Find<AudioSource>("AudioManager/Music");
			Assert.Equal("shipwreck_theme", music.clip.name);
			Assert.False(music.isPlaying);
			play.Run("hold 0.3", "wait 3");
			// Music must not play before kick-off; 3 s after it, the level theme plays at full
			// volume.
			Assert.Contains("AudioManager/Music: audio shipwreck_theme playing, volume 1\n", play.Run("show").Replace("\r", ""));

			PlayerPrefs.SetInt("Music", 0);
			play.Run("wait 0.1");
			Assert.True(music.mute);

			AudioSource serpent = Play.Find<AudioSource>("Serpent");
			Assert.Equal("serpent_growl", serpent.clip.name);
			float distance = Wheel.position.x - serpent.transform.position.x;
			// Growl volume is clamp01(1 - d / 150); a serpent 60 units behind gives 0.6.
			Assert.Equal(Mathf.Clamp01(1f - distance / 150f), serpent.volume, 1);

			UntilGameOver(play);
			play.Run("wait 3.5");
			// After the run ends, the music must be between 0.01 and 0.95 volume, neither full nor
			// silent.
			Assert.InRange(music.volume, 0.01f, 0.95f);
		}
		using (Play play = Run(new Play().Prefs(TutorialSeen, "Music=int=0", "Sound=int=0")))
		{
			play.Run("wait 2");
			Assert.False(Play.Find<AudioSource>("AudioManager/Music").isPlaying);
			Assert.False(Play.Find<AudioSource>("AudioManager/Sea").isPlaying);
		}
	}

	/// <summary>
	/// Angles of 20 and -10 keep the speed of 12 with no splash. 38 and 55 slow the ship to 5.4 and
	/// 5 with a small splash, and 80 gives 5 with the big splash. A ship already touching last
	/// frame keeps its speed.
	/// </summary>
	[Theory]
	[InlineData(20f, false, 12f, null)]
	[InlineData(-10f, false, 12f, null)]
	[InlineData(38f, false, 5.4f, "SmallSplashes/SplashSmall")]
	[InlineData(55f, false, 5f, "SmallSplashes/SplashSmall")]
	[InlineData(80f, false, 5f, "Splash")]
	[InlineData(80f, true, 12f, null)]
	public void ALandingIsSortedByItsAngleToTheWave(float angle, bool inContact, float speedAfter, string splash)
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			play.Run("wait 1");
			ShipCollider ship = Play.Find<ShipCollider>("ShipWheel");
			Rigidbody2D body = ship.GetComponent<Rigidbody2D>();
			float x = Wheel.position.x;
			SeaSegmentCollider fragment = ship.seaRotator.GetObjectAtXPos(x).GetComponent<SeaSegmentCollider>();
			Vector2 direction = fragment.GetCollisionPoint(x).direction.normalized;
			Assert.Null(Play.Find("SmallSplashes/SplashSmall"));
			Assert.Null(Play.Find("Splash"));

			// Time scale 0 leaves only the collision response to change the body in the frame. The
			// ship starts 0.05 below the wave, moving at 12 along the wave direction turned by
			// -angle.
			Time.timeScale = 0f;
			Wheel.position = new Vector3(x, fragment.MinY(x) - 0.05f);
			body.velocity = (Vector2)(Quaternion.Euler(0f, 0f, -angle) * direction) * 12f;
			ship.didHitLastFrame = inContact;
			Engine.Frame();

			// After the frame, the speed must match and the x direction must follow the wave. The
			// ship must rest on the wave's MinY.
			Assert.Equal(speedAfter, body.velocity.magnitude, 2);
			Assert.Equal(direction.x, body.velocity.normalized.x, 2);
			Assert.Equal(fragment.MinY(x), Wheel.position.y, 3);
			if (splash != null)
				Assert.NotNull(Play.Find(splash));
			Assert.Null(splash == "Splash" ? Play.Find("SmallSplashes/SplashSmall") : Play.Find("Splash"));
		}
	}

	[Fact]
	public void AFastGlideIsASwooshOnlyOnANewWave()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			play.Run("wait 1");
			ShipCollider ship = Play.Find<ShipCollider>("ShipWheel");
			Rigidbody2D body = ship.GetComponent<Rigidbody2D>();
			SpriteRenderer current = ship.seaRotator.GetObjectAtXPos(Wheel.position.x).GetComponent<SpriteRenderer>();
			// Two units past the current fragment's right edge lies on the next fragment. Landing
			// there twice must count one swoosh.
			float x = current.bounds.max.x + 2f;
			SeaSegmentCollider next = ship.seaRotator.GetObjectAtXPos(x).GetComponent<SeaSegmentCollider>();
			Assert.NotSame(current.GetComponent<SeaSegmentCollider>(), next);
			int swooshes = GameManager.instance.totalSwooshes;
			int inRow = GameManager.instance.SwooshesInRow;

			Time.timeScale = 0f;
			for (int landing = 0; landing < 2; landing++)
			{
				Wheel.position = new Vector3(x, next.MinY(x) - 0.05f);
				body.velocity = next.GetCollisionPoint(x).direction.normalized * 25f;
				ship.didHitLastFrame = false;
				Engine.Frame();
			}

			Assert.Equal(swooshes + 1, GameManager.instance.totalSwooshes);
			Assert.Equal(inRow + 1, GameManager.instance.SwooshesInRow);
			Assert.True(Play.Find<Animator>("SwooshMessage").GetBool("playMessage"));
		}
	}

	[Fact]
	public void TheSeaRecyclesItsFragmentsEdgeToEdgeAheadOfTheShip()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			play.Run("wait 20");
			float x = Wheel.position.x;
			Bounds[] fragments = Object.FindObjectsOfType<SeaSegmentCollider>().Select(s => s.GetComponent<SpriteRenderer>().bounds).OrderBy(b => b.min.x).ToArray();

			// After 20 s, all 9 fragments remain, at most one lies wholly behind the ship, and
			// neighbours overlap by up to 0.11 or gap by up to 0.01.
			Assert.Equal(9, fragments.Length);
			Assert.True(x > 300f);
			Assert.InRange(fragments.Count(b => b.max.x < x), 0, 1);
			for (int i = 1; i < fragments.Length; i++)
				Assert.InRange(fragments[i].min.x - fragments[i - 1].max.x, -0.11f, 0.01f);
		}
	}

	[Fact]
	public void TheWaveFilesAreReadSampleBySample()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			SeaSegmentCollider.SeaColliderMeta[] metas = LevelSpawner.instance.metaLevelObjects;
			LevelSpawner.SeaFragmentPart[] parts = LevelSpawner.instance.levelObjects;
			// At least one wave must have more than 1300 samples, so long files are read whole.
			Assert.Contains(metas, m => m.collider.Length > 1300);
			for (int i = 0; i < metas.Length; i++)
			{
				string[] lines = parts[i].colliderFile.text.Split('\n');
				string[] header = lines[0].Split(' ');
				// The header line holds the height and the sample count.
				Assert.Equal(int.Parse(header[0]), metas[i].height);
				Assert.Equal(int.Parse(header[1]), metas[i].collider.Length);
				Assert.All(metas[i].collider, point => Assert.NotNull(point));
				Assert.Equal(metas[i].collider.Max(p => p.y), metas[i].maxY);
				string[] first = lines[1].Split(' ');
				Assert.Equal(int.Parse(first[0]), metas[i].collider[0].y);
				// The first sample's y is the first number of the second line, and its direction
				// is (third number, second number).
				Assert.Equal(new Vector2(int.Parse(first[2]), int.Parse(first[1])), metas[i].collider[0].direction);
			}
		}
	}
}
