// Stand-in for the Google Play Games plug-in (GooglePlayGames): a Local social platform, one per
// process, so achievements and scores reported earlier in the run load back at the next sign-in.
// Its leaderboard and achievements screens print what they would show.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		private static PlayGamesPlatform _instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return _instance ?? (_instance = new PlayGamesPlatform()); }
		}

		private PlayGamesPlatform()
		{
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			if (DebugLogEnabled)
			{
				Debug.Log("Play Games: activated as the social platform");
			}
			return Instance;
		}

		public override void ShowLeaderboardUI()
		{
			if (scores.Count == 0)
			{
				Debug.Log("Play Games leaderboards: no scores");
				return;
			}
			foreach (KeyValuePair<string, List<long>> board in scores)
			{
				Debug.Log("Play Games leaderboard '" + board.Key + "': " + string.Join(", ", board.Value.OrderByDescending(s => s)));
			}
		}

		public void ShowAchievementsUI()
		{
			if (achievements.Count == 0)
			{
				Debug.Log("Play Games achievements: none");
				return;
			}
			foreach (Achievement achievement in achievements.Values)
			{
				Debug.Log("Play Games achievement '" + achievement.id + "': " + (float)achievement.percentCompleted + "%");
			}
		}
	}
}
