/*
 * Drives the map scene through the Play harness: Map starts the game, taps Map on the menu and
 * waits for the map to load, then each test reads lock states, animator flags and the parchment
 * checklist before tapping on to load a level. Parchment flattens the four checkbox sprites and
 * requirement texts into one string, so a whole checklist is compared at once. MapTakesTouches
 * tells whether the map's colliders are on, which is how the tests see that a parchment or popup
 * is blocking it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
	/// <summary>
	/// Waits are in game seconds: 1 lets the menu settle after the splash, and 3 covers the switch
	/// to the map.
	/// </summary>
	private static Play Map(Play play)
	{
		play.Start();
		play.Run("wait 1", "tap Map", "wait 3");
		return play;
	}

	private static string Parchment()
	{
		// Each row reads like "Done: Unlock Green Hills", built by stripping "Checkbox " from the
		// sprite name; rows 1 to 4 are joined with "|" in order.
		return string.Join("|", Enumerable.Range(1, 4).Select(i => Play.Find<SpriteRenderer>("Parchment/Checkbox " + i).sprite.name.Replace("Checkbox ", "") + ": " + Play.Find<TextMesh>("Parchment/Requirement " + i).text));
	}

	private static bool MapTakesTouches()
	{
		// True only when every child collider is enabled, so a single disabled one makes it false.
		return MapManager.instance.childColliders.All(c => c.enabled);
	}

	[Fact]
	public void Job13_TheMapShowsLocksAndGoalsAndLoadsAnUnlockedLevel()
	{
		// Four mugs in total is below the 10 the Shipwreck goal asks for, so only Green Hills is
		// open.
		using (Play play = Map(new Play().Prefs("MugsTotal=int=4")))
		{
			Assert.Equal(LockState.Unlocked, Play.Find<MapSceneLevelButton>("GreenHills").state);
			Assert.Equal(LockState.Locked, Play.Find<MapSceneLevelButton>("Shipwreck").state);
			Assert.True(Play.Find<Animator>("GreenHills").GetBool("unlocked"));
			Assert.True(Play.Find<Animator>("Serpent").GetBool("locked"));
			Assert.False(Play.Find("Parchment") != null);

			play.Run("tap Shipwreck");
			Assert.Equal("Done: Unlock Green Hills|Not Done: Travel 1500 meters in one run|Not Done: Collect 10 mugs of mead (0)|Not Done: Collect 2 kegs (0)", Parchment());
			Assert.False(MapTakesTouches());
			play.Run("tap Parchment/Close", "tap SnowyPeaks");
			// Snowy Peaks comes after the next level to unlock, so its goals stay hidden as "???".
			Assert.Equal("Not Done: Unlock Shipwreck|Not Done: ???|Not Done: ???|Not Done: ???", Parchment());
			play.Run("tap Parchment/Close");
			Assert.True(MapTakesTouches());

			play.Run("tap Serpent");
			// Serpent is bought rather than earned; the test store declines, so the popup closes
			// and the map takes touches again.
			Assert.Contains("Popup/Price: \"Price: $1.99\"", play.Run("show"));
			Assert.Contains("declined the purchase of 'Extra Level - Inside The Serpent'", play.Run("tap Buy", "wait 0.1"));
			Assert.Null(Play.Find("Popup"));
			Assert.True(MapTakesTouches());

			play.Run("tap GreenHills", "wait 1.2");
			// The loading screen shows partway through; after one more second the shared level
			// scene, index 2, is active.
			Assert.Contains("\"Loading", play.Run("show"));
			play.Run("wait 1");
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(Level.GreenHills, ApplicationManager.instance.currentLevel);
		}
	}

	[Fact]
	public void Job13_WithEveryLevelOpenTheMapShowsTheSpecialShipChecklistAndTheSerpentLevel()
	{
		// With every level open and NextToUnlock at None, the parchment shows the special ship's
		// goals: 9000 m meets 8500 and 15 kegs meet 15, but 20 mugs fall short of 50.
		using (Play play = Map(new Play().Prefs("FirstTime=string=False", "GreenHillsState=string=Unlocked", "ShipwreckState=string=Unlocked", "SnowyPeaksState=string=Unlocked", "IceAgeState=string=Unlocked", "LandOfFireState=string=FirstUnlock", "SerpentState=string=Unlocked", "NextToUnlock=string=None", "Distance=int=9000", "MugsSingleRun=int=20", "KegsSingleRun=int=15", "ship=string=SkeletonDrakkar", "SkeletonDrakkarState=string=Unlocked")))
		{
			string screen = play.Run("show");
			Assert.Contains("Ship: sprite Map Ship SkeletonDrakkar ", screen);
			Assert.Contains("Parchment/Title: \"To unlock a special ship\"", screen);
			Assert.Equal("Done: Unlock Land Of Fire|Done: Travel 8500 meters in one run|Not Done: Collect 50 mugs of mead in one run|Done: Collect 15 kegs in one run", Parchment());
			Assert.Contains(AchievementsManager.ACH_Leif_the_Explorer, play.Output);
			// LandOfFire in the FirstUnlock state plays its first-unlock animation, and a second
			// later the pref is saved as Unlocked.
			Assert.True(Play.Find<Animator>("LandOfFire").GetBool("firstUnlock"));
			play.Run("wait 1");
			Assert.Equal("Unlocked", play.Pref("LandOfFireState"));

			play.Run("tap Parchment/Close", "tap Menu", "wait 0.1");
			Assert.Null(Object.FindObjectOfType<MapManager>());
			Assert.NotNull(Object.FindObjectOfType<MenuManager>());
			// An unlocked Serpent loads its own scene, index 3, instead of the shared level scene.
			play.Run("wait 1", "tap Map", "wait 3", "tap Serpent", "wait 2.2");
			Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		}
	}
}
