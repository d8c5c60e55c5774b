/*
 * Builds single components in the empty TestScene to check the rules they keep. Launch seeds prefs
 * and starts that scene. Create adds a component to a new GameObject inside Engine.Build, and its
 * optional wire callback can set fields in the same step. Most tests wait 0.05 s so the
 * component's start-up code has run, then read prefs, fields, or the achievements that
 * SignedInPlatform's local platform collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>The rules the jobs rest on, tried on objects made in a running (empty) scene.</summary>
public class RuleTests
{
	private static Play Launch(params string[] prefs)
	{
		return new Play().Prefs(prefs).Start("--scene", "TestScene");
	}

	/// <summary>
	/// Wire runs right after AddComponent in the same Build call; the component is handed back once
	/// Build returns.
	/// </summary>
	private static T Create<T>(Action<T> wire = null) where T : Component, new()
	{
		T component = null;
		Engine.Build(() =>
		{
			component = new GameObject(typeof(T).Name).AddComponent<T>();
			if (wire != null)
				wire(component);
		});
		return component;
	}

	private static Local SignedInPlatform()
	{
		// The user is authenticated before the platform becomes Social.Active, so reports land in
		// platform.achievements.
		Local platform = new Local();
		platform.localUser.Authenticate(success => { });
		Social.Active = platform;
		return platform;
	}

	[Fact]
	public void FirstRunLocksEveryLevelButGreenHillsAndAimsAtShipwreck()
	{
		using (Play play = Launch())
		{
			UnlockingManager manager = Create<UnlockingManager>();
			play.Run("wait 0.05");

			Assert.Equal("Unlocked", play.Pref("GreenHillsState"));
			foreach (string level in new[] { "Shipwreck", "SnowyPeaks", "IceAge", "LandOfFire", "Serpent" })
				Assert.Equal("Locked", play.Pref(level + "State"));
			// No state is ever stored for Level.None.
			Assert.Null(play.Pref("NoneState"));
			Assert.Equal("Shipwreck", play.Pref("NextToUnlock"));
			// On the first run the level goal for Shipwreck already counts as met, while the
			// distance goal does not.
			Assert.Same(manager.shipwreckRequirements, manager.currentRequirements);
			Assert.True(manager.currentRequirementStates[UnlockingRequirement.Level]);
			Assert.False(manager.currentRequirementStates[UnlockingRequirement.Distance]);
			Assert.NotNull(play.Pref("FirstTime"));
		}
	}

	/// <summary>
	/// The targets are 1500 m, 2 kegs and 10 mugs; the second row sits one below each target and
	/// meets none.
	/// </summary>
	[Theory]
	[InlineData(1500, 2, 10, true, true, true)]
	[InlineData(1499, 1, 9, false, false, false)]
	public void AStoredValueMeetsAGoalFromItsTargetOn(int distance, int kegs, int mugs, bool distanceMet, bool kegsMet, bool mugsMet)
	{
		using (Play play = Launch("FirstTime=string=False", "NextToUnlock=string=Shipwreck", "Distance=int=" + distance, "KegsTotal=int=" + kegs, "MugsTotal=int=" + mugs))
		{
			UnlockingManager manager = Create<UnlockingManager>();
			play.Run("wait 0.05");

			Assert.Equal(distanceMet, manager.currentRequirementStates[UnlockingRequirement.Distance]);
			Assert.Equal(kegsMet, manager.currentRequirementStates[UnlockingRequirement.KegsTotal]);
			Assert.Equal(mugsMet, manager.currentRequirementStates[UnlockingRequirement.MugsTotal]);
		}
	}

	[Fact]
	public void LevelsUnlockInMapOrderThenTheSpecialShipsGoalsApply()
	{
		using (Play play = Launch())
		{
			Create<UnlockingManager>();
			play.Run("wait 0.05");
			foreach (string level in new[] { "Shipwreck", "SnowyPeaks", "IceAge", "LandOfFire" })
			{
				// Each new manager reads the prefs the last one left. A second UnlockLevel still
				// leaves FirstUnlock and does not move past the level.
				UnlockingManager manager = Create<UnlockingManager>();
				play.Run("wait 0.05");
				Assert.Equal(level, manager.nextToUnlock.ToString());
				manager.UnlockLevel();
				manager.UnlockLevel();
				Assert.Equal("FirstUnlock", play.Pref(level + "State"));
			}
			UnlockingManager last = Create<UnlockingManager>();
			play.Run("wait 0.05");

			// After LandOfFire nothing is left to unlock, so the special ship's goals apply;
			// Serpent stays Locked because it is bought.
			Assert.Equal(Level.None, last.nextToUnlock);
			Assert.Same(last.specialShipRequirements, last.currentRequirements);
			Assert.Equal("Locked", play.Pref("SerpentState"));
		}
	}

	[Fact]
	public void UnlockingAProductByStoreIdUnlocksItsCharacterAndCountsTheCollector()
	{
		using (Play play = Launch())
		{
			Local platform = SignedInPlatform();
			Create<StoreManager>();
			play.Run("wait 0.05");

			// An unknown id still awards Precious Possession but unlocks no character.
			StoreManager.UnlockProduct("no_such_product");
			Assert.Contains(AchievementsManager.ACH_Precious_Possesion, platform.achievements.Keys);
			Assert.DoesNotContain(play.Pref("SkeletonDrakkarState"), new[] { "Unlocked" });

			// All five characters and the Serpent level do not earn Collector; adding remove_ads
			// does.
			foreach (string id in new[] { "skeleton_drakkar", "space_griffin", "nordhilde_narwhal_rider", "sven_surfer", "jetmund_jetskier", "serpent_level" })
				StoreManager.UnlockProduct(id);
			Assert.Equal("FirstUnlock", play.Pref("SerpentState"));
			Assert.DoesNotContain(AchievementsManager.ACH_Collector, platform.achievements.Keys);

			StoreManager.UnlockProduct("remove_ads");
			Assert.Equal("Unlocked", play.Pref("RemoveAdsState"));
			Assert.Contains(AchievementsManager.ACH_Collector, platform.achievements.Keys);
		}
	}

	[Fact]
	public void AchievementsAreSentOnlyAboveTheKnownProgress()
	{
		using (Play play = Launch())
		{
			Local platform = SignedInPlatform();
			string id = AchievementsManager.ACH_Keg_Monger1;
			AchievementsManager.LoadedAchievements = new IAchievement[] { new Achievement { id = id, percentCompleted = 40f } };

			// With 40% already known, a report of 30 is not sent and a report of 60 is.
			AchievementsManager.ReportAchievement(id, 30f);
			Assert.DoesNotContain(id, platform.achievements.Keys);
			AchievementsManager.ReportAchievement(id, 60f);
			Assert.Equal(60f, platform.achievements[id].percentCompleted);

			AchievementsManager.LoadedAchievements = new IAchievement[] { new Achievement { id = id, percentCompleted = 100f } };
			platform.achievements.Clear();
			// With a list loaded, neither an id already at 100 nor an id absent from the list is
			// sent.
			AchievementsManager.ReportAchievement(id, 100f);
			AchievementsManager.ReportAchievement(AchievementsManager.ACH_Parking_Lot, 100f);
			Assert.Empty(platform.achievements);

			AchievementsManager.LoadedAchievements = null;
			// With no list loaded, every report goes through.
			AchievementsManager.ReportAchievement(id, 5f);
			Assert.Equal(5f, platform.achievements[id].percentCompleted);
		}
	}

	[Fact]
	public void EricTheRedIsAwardedWhenItAloneIsMissing()
	{
		using (Play play = Launch())
		{
			Local platform = SignedInPlatform();
			IAchievement[] allButEric = AchievementsManager.allAchievements
				.Where(a => a != AchievementsManager.ACH_Eric_The_Red)
				.Select(a => (IAchievement)new Achievement { id = a, percentCompleted = 100f }).ToArray();

			// With two achievements missing nothing is awarded; once Eric the Red is the only one
			// missing, it alone is sent.
			StoreManager.OnAchievementsLoaded(allButEric.Skip(1).ToArray());
			Assert.Empty(platform.achievements);
			StoreManager.OnAchievementsLoaded(allButEric);
			Assert.Equal(new[] { AchievementsManager.ACH_Eric_The_Red }, platform.achievements.Keys.ToArray());
		}
	}

	[Fact]
	public void SpriteNumberDrawsDigitsFromTheRightAndClearsOldOnes()
	{
		using (Play play = Launch())
		{
			// The digit sprites are named "0" to "9", and four renderers hold the digits.
			Sprite[] digits = Enumerable.Range(0, 10).Select(i => Example.Kit.Sprite(i.ToString())).ToArray();
			SpriteNumber number = Create<SpriteNumber>(n =>
			{
				n.digitSprites = digits;
				n.myDigits = Enumerable.Range(0, 4).Select(i => n.gameObject.AddComponent<SpriteRenderer>()).ToArray();
			});
			Func<string> shown = () => string.Join("", number.myDigits.Select(d => d.sprite == null ? "-" : d.sprite.name));

			// 305 is drawn from the units up: "5", "0", "3" in renderers 0 to 2, with the fourth
			// cleared. 7 then clears the old digits, 0 still draws one digit, and five digits
			// overrun the four renderers.
			number.SetNumber(305);
			Assert.Equal("503-", shown());
			number.SetNumber(7);
			Assert.Equal("7---", shown());
			number.SetNumber(0);
			Assert.Equal("0---", shown());
			Assert.Throws<IndexOutOfRangeException>(() => number.SetNumber(12345));
		}
	}

	[Fact]
	public void TutorialPagesWrapAroundAtBothEnds()
	{
		using (Play play = Launch())
		{
			TutorialScript tutorial = Create<TutorialScript>(t =>
			{
				for (int i = 0; i < 3; i++)
					Example.Kit.Obj("Page " + i, t.transform);
			});
			// Without includeInactive, GetComponentsInChildren lists only active pages, so the
			// string names just the shown page.
			Func<string> shown = () => string.Join(",", tutorial.GetComponentsInChildren<Transform>().Where(c => c != tutorial.transform).Select(c => c.name));

			// Previous from the first page wraps to the last one, Page 2, and Next from there
			// wraps back to Page 0.
			tutorial.NavigationAction(NavigationButtonType.Previous);
			Assert.Equal("Page 2", shown());
			tutorial.NavigationAction(NavigationButtonType.Next);
			Assert.Equal("Page 0", shown());
			tutorial.NavigationAction(NavigationButtonType.Next);
			Assert.Equal("Page 1", shown());
		}
	}

	[Fact]
	public void TheScrollViewOffsetStaysBetweenZeroAndMaxOffset()
	{
		using (Play play = Launch())
		{
			Transform offset = null;
			VerticalScrollView view = Create<VerticalScrollView>(v =>
			{
				// Offset sits under Content, and the scroll range is 0 to maxOffset, here 3.
				offset = Example.Kit.Obj("Offset", Example.Kit.Obj("Content", v.transform).transform).transform;
				v.maxOffset = 3f;
				v.cellSize = 1.3f;
			});
			play.Run("wait 0.05");

			// y 5 is clamped to 3; y -2 is clamped to 0, and x and z also end at 0; y 1.5 is kept.
			view.SetOffset(new Vector3(0f, 5f));
			Assert.Equal(3f, offset.localPosition.y);
			view.SetOffset(new Vector3(0f, -2f, 4f));
			Assert.Equal(Vector3.zero, offset.localPosition);
			view.SetOffset(new Vector3(0f, 1.5f));
			Assert.Equal(1.5f, offset.localPosition.y);
		}
	}

	[Fact]
	public void ASeaSegmentSitsAtItsStartHeightAndReportsItsSurface()
	{
		using (Play play = Launch())
		{
			SpriteRenderer bottom = null, foam = null;
			SeaSegmentCollider segment = Create<SeaSegmentCollider>(s =>
			{
				// The sea sprite is 10 by 5 units, so the bottom image is stretched to 10 wide.
				s.gameObject.AddComponent<SpriteRenderer>().sprite = Example.Kit.Sprite("Sea", 10f, 5f);
				bottom = Example.Kit.Image("Bottom", null, 0f, 0f, 2f, 1f);
				foam = Example.Kit.Image("Foam");
			});
			segment.bottomOfSea = bottom;
			segment.seaFoam = foam;
			// The results fit one unit per 100 of collider y, counted downward from the first
			// point at the start height: 100 at -3, 200 at -4, 300 at -5.
			SeaSegmentCollider.SeaColliderMeta meta = new SeaSegmentCollider.SeaColliderMeta
			{
				height = 500,
				maxY = 300,
				collider = new[] { 100, 300, 200, 200 }.Select(y => new SeaSegmentCollider.CollisionPoint { y = y, direction = Vector2.right }).ToArray()
			};
			Sprite foamSprite = Example.Kit.Sprite("New foam");

			// The return value is the height where the segment ends, -4 here, for the next segment
			// to start from.
			float end = segment.LoadColliderAndUpdateYPosition(-3f, meta, foamSprite);

			Assert.Equal(-4f, end, 4);
			Assert.Equal(-5f, segment.curveLowestY, 4);
			Assert.Equal(-3f, segment.transform.position.y, 4);
			Assert.Equal(10f, bottom.bounds.size.x, 4);
			Assert.Same(foamSprite, foam.sprite);
			// Width counts collision points (4). At x 50, GetCollisionPoint returns the last
			// point.
			Assert.Equal(4, segment.Width());
			Assert.Equal(-1.5f, segment.MinY(-4.9f), 4);
			Assert.Equal(-3.5f, segment.MinY(-2.5f), 4);
			Assert.Same(meta.collider[3], segment.GetCollisionPoint(50f));
		}
	}
}
