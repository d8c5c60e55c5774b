// Stand-in for Unity's social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the platform
// interfaces the scripts call, and Local, the platform Social.Active holds by default, which signs the
// local user in and keeps achievements and scores for the process.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Holds only id and percentCompleted, while Unity's IAchievement also has completed, hidden,
	/// lastReportedDate and ReportProgress.
	/// </summary>
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}

	/// <summary>
	/// Declares only Authenticate, while Unity's ILocalUser also has authenticated, friends and
	/// underage.
	/// </summary>
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	/// <summary>
	/// Lacks several members of Unity's ISocialPlatform, such as LoadScores and ShowAchievementsUI.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}

	/// <summary>
	/// Keeps what is reported for the life of the process: the highest progress of each achievement
	/// and every score by board.
	/// </summary>
	public class Local : ISocialPlatform
	{
		private readonly LocalUser _localUser = new LocalUser();
		internal readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
		internal readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		public ILocalUser localUser { get { return _localUser; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!_localUser.authenticated || string.IsNullOrEmpty(achievementID))
			{
				callback(false);
				return;
			}
			Achievement achievement;
			if (!achievements.TryGetValue(achievementID, out achievement))
			{
				achievement = new Achievement { id = achievementID };
				achievements.Add(achievementID, achievement);
			}
			achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
			callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(achievements.Values.Select(a => (IAchievement)new Achievement { id = a.id, percentCompleted = a.percentCompleted }).ToArray());
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!_localUser.authenticated)
			{
				callback(false);
				return;
			}
			List<long> list;
			if (!scores.TryGetValue(board, out list))
			{
				list = new List<long>();
				scores.Add(board, list);
			}
			list.Add(score);
			callback(true);
		}

		public virtual void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboard shown");
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform _active;

		public static ISocialPlatform Active
		{
			get { return _active ?? (_active = new Local()); }
			set { _active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}
