// Stand-in for the Facebook SDK (Facebook.Unity): sign-in and a small Graph server kept in a plain
// text file, Application.persistentDataPath + "/facebook.txt", one user a line: id<TAB>name<TAB>score.
// The first line is the user who signs in; the other lines are friends, added by editing the file.
// Logging in creates the file with a default local user when it is missing. Callbacks run at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		private const string DefaultUserLine = "100001\tLocal Player\t0";

		private class User
		{
			public string id;
			public string name;
			public int score;
		}

		private static string _userName;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		private static string FilePath
		{
			get { return Application.persistentDataPath + "/facebook.txt"; }
		}

		/// <summary>
		/// onHideUnity is ignored here; the SDK calls it with false when its own dialogs cover the
		/// game and with true when they close.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		/// <summary>
		/// Empty here, while the SDK's ActivateApp logs an app activation event for Facebook's app
		/// analytics.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		public static void LogOut()
		{
			if (AccessToken.CurrentAccessToken != null)
			{
				Debug.Log("Facebook: " + _userName + " signed out");
			}
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			GraphResult result = Serve(query, method, formData);
			if (callback != null)
			{
				callback(result);
			}
		}

		private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (!File.Exists(FilePath))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				File.WriteAllText(FilePath, DefaultUserLine + "\n");
			}

			LoginResult result = new LoginResult();
			List<User> users = ReadUsers();
			if (users.Count == 0)
			{
				result.Error = "No user in " + FilePath;
			}
			else
			{
				User user = users[0];
				List<string> granted = new List<string>();
				AccessToken current = AccessToken.CurrentAccessToken;
				if (current != null && current.UserId == user.id)
				{
					granted.AddRange(current.Permissions);
				}
				if (permissions != null)
				{
					granted.AddRange(permissions.Where(p => !granted.Contains(p)));
				}
				AccessToken.CurrentAccessToken = new AccessToken(user.id, granted);
				_userName = user.name;
				Debug.Log("Facebook: " + user.name + " (" + user.id + ") signed in, permissions: " + string.Join(", ", granted));
			}

			if (callback != null)
			{
				callback(result);
			}
		}

		private static GraphResult Serve(string query, HttpMethod method, IDictionary<string, string> formData)
		{
			string path = query.Split('?')[0].Trim('/');
			string[] parts = path.Split('/');
			if (parts.Length != 2)
			{
				return Error("Unsupported Graph path: " + method + " " + query);
			}

			string node = parts[0];
			string edge = parts[1];
			if (node == "me")
			{
				if (!IsLoggedIn)
				{
					return Error("An active access token is needed to query /me");
				}
				node = AccessToken.CurrentAccessToken.UserId;
			}
			bool me = parts[0] == "me";

			if (edge == "scores" && method == HttpMethod.POST && me)
			{
				return PostScore(formData);
			}
			// Any node other than me gives every user in the file, the signed-in one included; the
			// Graph API answers for the node named in the path.
			if (edge == "scores" && method == HttpMethod.GET && !me)
			{
				return Scores();
			}
			// Gives a blank texture sized from the width and height in formData, which must both
			// be present; the Graph API sends the user's real profile picture.
			if (edge == "picture" && method == HttpMethod.GET)
			{
				return new GraphResult
				{
					ResultDictionary = new Dictionary<string, object>(),
					Texture = new Texture2D(FormInt(formData, "width"), FormInt(formData, "height"))
				};
			}
			// Only logs the message and makes up a post id; the Graph API publishes the post.
			if (edge == "feed" && method == HttpMethod.POST && me)
			{
				string message;
				if (formData == null || !formData.TryGetValue("message", out message))
				{
					message = string.Empty;
				}
				Debug.Log("Facebook: " + _userName + " posted to the feed: " + message);
				return new GraphResult { ResultDictionary = new Dictionary<string, object> { { "id", node + "_1" } } };
			}
			return Error("Unsupported Graph path: " + method + " " + query);
		}

		private static GraphResult PostScore(IDictionary<string, string> formData)
		{
			string text;
			int score;
			if (formData == null || !formData.TryGetValue("score", out text) || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
			{
				return Error("A score is needed to post to /me/scores");
			}

			List<User> users = ReadUsers();
			User user = users.FirstOrDefault(u => u.id == AccessToken.CurrentAccessToken.UserId);
			if (user == null)
			{
				return Error("User " + AccessToken.CurrentAccessToken.UserId + " is not in " + FilePath);
			}
			user.score = score;
			File.WriteAllLines(FilePath, users.Select(u => u.id + "\t" + u.name + "\t" + u.score.ToString(CultureInfo.InvariantCulture)));
			return new GraphResult { ResultDictionary = new Dictionary<string, object> { { "success", true } } };
		}

		private static GraphResult Scores()
		{
			List<object> data = new List<object>();
			foreach (User user in ReadUsers())
			{
				data.Add(new Dictionary<string, object>
				{
					{ "score", user.score },
					{ "user", new Dictionary<string, object> { { "name", user.name }, { "id", user.id } } }
				});
			}
			return new GraphResult { ResultDictionary = new Dictionary<string, object> { { "data", data } } };
		}

		private static GraphResult Error(string message)
		{
			return new GraphResult { Error = message };
		}

		private static int FormInt(IDictionary<string, string> formData, string key)
		{
			return int.Parse(formData[key], CultureInfo.InvariantCulture);
		}

		// Blank lines are skipped; a missing name is the id, a missing or unreadable score is 0.
		private static List<User> ReadUsers()
		{
			List<User> users = new List<User>();
			if (!File.Exists(FilePath))
			{
				return users;
			}
			foreach (string line in File.ReadAllLines(FilePath))
			{
				if (line.Trim().Length == 0)
				{
					continue;
				}
				string[] fields = line.Split('\t');
				User user = new User { id = fields[0].Trim() };
				user.name = fields.Length > 1 && fields[1].Trim().Length > 0 ? fields[1].Trim() : user.id;
				if (fields.Length > 2)
				{
					int.TryParse(fields[2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out user.score);
				}
				users.Add(user);
			}
			return users;
		}
	}
}
