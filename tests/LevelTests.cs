using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Xunit;

public class LevelTests
{
	private const string TutorialSeen = "Tutorial=string=Seen";

	private static Play ToLevel(Play play, string button = "Level 1", params string[] options)
	{
		play.Start(options);
		play.Run("wait 1", "tap Play", "wait 1.5", "tap " + button, "wait 2.5");
		Assert.Equal(button == "Serpent Level" ? 3 : 2, SceneManager.GetActiveScene().buildIndex);
		return play;
	}

	private static Play Run(Play play, params string[] options)
	{
		ToLevel(play, "Level 1", options).Run("hold 0.3");
		return play;
	}

	private static void UntilGameOver(Play play)
	{
		for (int i = 0; i < 200 && !GameManager.instance.isGameOver; i++)
			play.Run("wait 1");
		Assert.True(GameManager.instance.isGameOver);
	}

	private static Transform Wheel
	{
		get { return Play.Find("ShipWheel").transform; }
	}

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
		item.transform.position = Wheel.position;
		play.Run("wait 0.05");
		return item;
	}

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
			play.Run("hold 0.3");
			Assert.False(LevelBeginning.wasShipKickedOff);

			play.Run("tap Next");
			Assert.Equal("Seen", play.Pref("Tutorial"));
			Assert.True(Play.Find("GameScreen") != null);
			Assert.True(Play.Find("TapToStart") != null);
			float start = Wheel.position.x;
			play.Run("wait 1");
			Assert.Equal(start, Wheel.position.x);

			play.Run("hold 0.5");
			Assert.True(LevelBeginning.wasShipKickedOff);
			Assert.Null(Play.Find("TapToStart"));
			Assert.True(Play.Find<Animator>("SerpentBody").GetBool("gameStarted"));

			Rigidbody2D wheel = Wheel.GetComponent<Rigidbody2D>();
			Engine.SetTouches(new Touch { phase = TouchPhase.Stationary, position = Vector2.zero });
			Engine.Frame();
			Assert.Equal(Play.Find<ShipControl>("ShipWheel").gravityScaleShoot, wheel.gravityScale);

			Transform firstFragment = Play.Find("Sea/SeaFragment").transform;
			float firstX = firstFragment.position.x;
			play.Run("wait 15");
			float x = Wheel.position.x;
			Assert.True(x > start + 100f, "the ship rode on");
			Assert.True(firstFragment.position.x > firstX, "the sea recycled its first fragment");
			Assert.InRange(Wheel.position.y, LevelSpawner.instance.currentlyLowestY - 1f, LevelSpawner.instance.currentlyHighestY + 60f);
			Assert.InRange(Camera.main.transform.position.x - x, 0f, 30f);
			Assert.Equal(GameManager.instance.distanceCounter.ToString(), Play.Find<TextMesh>("Distance").text);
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
			Assert.False(mug.activeSelf);
			Assert.Equal(1, GameManager.instance.mugCounter);
			Assert.Equal("1", play.Pref("MugsTotal"));
			Assert.Equal("1", Play.Find<TextMesh>("MugCount").text);
			Assert.Equal("digit 1", Play.Find<SpriteNumber>("MugsCollected").myDigits[0].sprite.name);

			Rigidbody2D wheel = Wheel.GetComponent<Rigidbody2D>();
			float speed = wheel.velocity.magnitude;
			Plant(play, "Kegs");
			Assert.Equal(1, GameManager.instance.kegCounter);
			Assert.Equal("1", play.Pref("KegsTotal"));
			Assert.True(wheel.velocity.magnitude > speed + 5f);
			Plant(play, "Kegs");
			Assert.True(UnlockingManager.instance.currentRequirementStates[UnlockingRequirement.KegsTotal]);
		}
	}

	[Fact]
	public void Job16_AKegBreaksTheSerpentsGrip()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen)))
		{
			for (int i = 0; i < 12000 && !GameManager.instance.hasSnakeCaughtUp; i++)
				Engine.Frame();
			Assert.True(GameManager.instance.hasSnakeCaughtUp);

			Plant(play, "Kegs");
			Assert.False(GameManager.instance.hasSnakeCaughtUp);
			play.Run("wait 3");
			Assert.False(GameManager.instance.isGameOver);
		}
	}

	[Fact]
	public void Job17_TheSerpentDevoursTheShipAndTheRunEnds()
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen, "DistanceHighScore=int=100")))
		{
			PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;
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
			Assert.Equal(Play.Find<ButtonGamePause>("Pause").pauseMenu.position.y, Play.Find("PauseMenu").transform.position.y);
		}
	}

	[Theory]
	[InlineData(500, 0, 4, "2000-", "0", "0+")]
	[InlineData(5500, 8, 39, "5000+", "8", "35+")]
	[InlineData(15500, 9, 41, "9000+", "8+", "40+")]
	public void TheEndOfARunIsReportedInBuckets(int distance, int kegs, int mugs, string distanceBucket, string kegBucket, string mugBucket)
	{
		using (Play play = Run(new Play().Prefs(TutorialSeen, "DistanceHighScore=int=5000")))
		{
			PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;
			platform.achievements.Clear();
			float start = Wheel.position.x - distance;
			GameManager.instance.kegCounter = kegs;
			GameManager.instance.mugCounter = mugs;
			typeof(GameManager).GetField("_shipStartPosition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GameManager.instance, start);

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
			Assert.Equal(System.Math.Max(distance, 5000).ToString(), play.Pref("DistanceHighScore"));
		}
	}
}
