using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game through the start: its own data folder, the start's options and commands,
/// and what was printed. The engine is one per process, so tests run one at a time.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	private readonly StringWriter _output = new StringWriter();
	private readonly TextWriter _console = Console.Out;
	private Commands _commands;
	private int _read;

	public Play()
	{
		Directory.CreateDirectory(Data);
	}

	/// <summary>Writes PlayerPrefs before the launch, as an earlier run would have left them.</summary>
	public Play Prefs(params string[] lines)
	{
		File.AppendAllLines(Path.Combine(Data, "playerprefs.txt"), lines.Select(l => l.Replace('=', '\t')));
		return this;
	}

	public Play Facebook(params string[] users)
	{
		File.WriteAllLines(Path.Combine(Data, "facebook.txt"), users.Select(u => u.Replace(',', '\t')));
		return this;
	}

	/// <summary>Launches the start with the options (scene 0, Android, 1920x1080 unless given).</summary>
	public Play Start(params string[] options)
	{
		RelaunchStatics();
		UnityEngine.Random.InitState(7);
		Console.SetOut(_output);
		_commands = Commands.Start(options.Concat(new[] { "--data", Data }).ToArray());
		return this;
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run(params string[] lines)
	{
		foreach (string line in lines)
			_commands.Execute(line);
		string all = _output.ToString();
		string printed = all.Substring(_read);
		_read = all.Length;
		return printed;
	}

	public string Output { get { return _output.ToString(); } }

	public string Pref(string key)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, PlayerPrefs.GetInt(key).ToString()) : null;
	}

	public static GameObject Find(string path)
	{
		return Commands.Find(path);
	}

	public static T Find<T>(string path)
	{
		GameObject go = Commands.Find(path);
		Assert.True(go != null, "no active object " + path);
		return go.GetComponent<T>();
	}

	/// <summary>Every launch ends with no script exception printed.</summary>
	public void Dispose()
	{
		Console.SetOut(_console);
		Assert.Empty(Engine.Errors);
		try
		{
			Directory.Delete(Data, true);
		}
		catch (IOException)
		{
		}
	}

	/// <summary>A new launch of the app starts with the static state a new process has.</summary>
	private static void RelaunchStatics()
	{
		global::Facebook.Unity.FB.LogOut();
		GooglePlayGames.PlayGamesPlatform.Instance.achievements.Clear();
		GooglePlayGames.PlayGamesPlatform.Instance.scores.Clear();
		Social.Active = new UnityEngine.SocialPlatforms.Local();
		MenuManager.isMenuButtonPressed = false;
		MenuManager.isBackButtonPressed = false;
		MenuManager.isLevelLoadingButtonPressed = false;
		MapSceneLevelButton.isLoadingLevel = false;
		AchievementsManager.LoadedAchievements = null;
		typeof(UnityIAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(UnityIAPManager).GetField("m_StoreExtensionProvider", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}
