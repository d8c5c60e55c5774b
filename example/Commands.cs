// The start's options and commands: each command feeds the engine stand-in the input a person would
// give (touches, keys, focus) and plays frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Turns a scripted session into engine input. Start configures the static Engine and loads a
	/// scene once. Each later Execute call plays one command's frames against that same shared
	/// Engine state, so Start has to run before any command.
	/// </summary>
	public class Commands
	{
		/// <summary>
		/// Every seconds argument becomes frames at this rate, so "wait 1.5" plays 90 frames.
		/// </summary>
		private const int FramesPerSecond = 60;

		/// <summary>Sets up the engine from the options, registers the scenes and loads the first one.</summary>
		public static Commands Start(params string[] args)
		{
			// Defaults used when an option is absent: scene "0", Android, 1920x1080, and a "data"
			// folder under the current directory.
			string scene = "0";
			RuntimePlatform platform = RuntimePlatform.Android;
			int width = 1920, height = 1080;
			string data = Path.Combine(Environment.CurrentDirectory, "data");
			for (int i = 0; i < args.Length; i++)
			{
				// Each option takes the next word as its value, and at the last word that value is
				// null. --scene and --data store the null, and the check after the loop rejects
				// it. --platform and --screen fail their parse on it at once.
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--scene":
						scene = value;
						break;
					case "--platform":
						if (!Enum.TryParse(value, true, out platform))
							throw new ArgumentException("unknown platform: " + value + " (one of " + string.Join(", ", Enum.GetNames(typeof(RuntimePlatform))) + ")");
						break;
					case "--screen":
						// "2048x1536" splits into "2048" and "1536". A value with no x, or with
						// two, gives the wrong count and is refused.
						string[] size = (value ?? string.Empty).Split('x');
						if (size.Length != 2 || !int.TryParse(size[0], out width) || !int.TryParse(size[1], out height))
							throw new ArgumentException("--screen takes WIDTHxHEIGHT, for example 2048x1536");
						break;
					case "--data":
						data = value;
						break;
					default:
						throw new ArgumentException("unknown option: " + args[i]);
				}
				// Skips the value word just consumed, so options always come in pairs.
				i++;
			}
			if (scene == null || data == null)
				throw new ArgumentException("an option lacks its value");
			// A refused scene throws before Engine.Reset, so a failed start leaves the engine
			// untouched.
			if (new[] { "1", "2", "3", "Tutorial", "Level", "SerpentLevel" }.Contains(scene))
				throw new ArgumentException("scene " + scene + " opens from the menu or the map: start at 0, 4 to 7, TestScene or TestLoader");

			// Platform, screen and data path are set before the scenes are registered and the
			// first scene loads.
			Engine.Reset();
			Engine.SetPlatform(platform);
			Engine.SetScreen(width, height);
			Engine.SetDataPath(data);
			Scenes.Register();
			int index;
			// A numeric scene such as "4" loads by index, and any other word, such as "TestScene",
			// loads by name.
			if (int.TryParse(scene, out index))
				Engine.LoadFirstScene(index);
			else
				Engine.LoadFirstScene(scene);
			return new Commands();
		}

		/// <summary>Runs one command line; false once the program should end.</summary>
		public bool Execute(string line)
		{
			// Words are split on runs of spaces. Blank lines and lines starting with "#" are
			// skipped without an echo and keep the session running.
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return true;
			// The echo comes before the command runs, so any output from its frames follows it.
			Console.WriteLine("> " + line.Trim());
			try
			{
				switch (words[0])
				{
					case "wait":
						Frames(Seconds(words, 1));
						break;
					case "tap":
						Tap(words);
						break;
					case "hold":
						Hold(Seconds(words, 1));
						break;
					case "swipe":
						Swipe(words[1], Number(words, 2), Number(words, 3));
						break;
					case "key":
						KeyCode key;
						// A word that parses as a KeyCode, ignoring case, presses that key; any
						// other word goes to PressButton as a button name. Either way, one frame
						// then plays.
						if (Enum.TryParse(words[1], true, out key))
							Engine.PressKey(key);
						else
							Engine.PressButton(words[1]);
						Engine.Frame();
						break;
					case "focus":
						Engine.Focus(OnOff(words));
						break;
					case "pause":
						Engine.Pause(OnOff(words));
						break;
					case "show":
						Show();
						break;
					case "quit":
						return false;
					default:
						Console.WriteLine("unknown command: " + words[0] + " (wait S, tap NAME, tap X Y, hold S, swipe NAME DX DY, key NAME, focus on|off, pause on|off, show, quit)");
						break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine("cannot read the command: " + line.Trim());
			}
			// Even a command that ran cleanly ends the session if its frames requested quit.
			return !Engine.QuitRequested;
		}

		private static void Frames(float seconds)
		{
			// Rounds to the nearest frame: 0.01 s gives 1 frame (0.6 rounds up), and 0.005 s gives
			// 0 (0.3 rounds down).
			int frames = Mathf.RoundToInt(seconds * FramesPerSecond);
			for (int i = 0; i < frames && !Engine.QuitRequested; i++)
				Engine.Frame();
		}

		private static void Tap(string[] words)
		{
			Vector2 point;
			float x, y;
			// Exactly two number words, read in invariant culture, mean screen coordinates, as in
			// "tap 100 200". Anything else, including "tap 100", is joined back into an object
			// name, so names containing spaces work.
			bool mouse = words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
			if (mouse)
			{
				point = new Vector2(Number(words, 1), Number(words, 2));
			}
			else if (!ScreenPoint(string.Join(" ", words.Skip(1)), out point))
			{
				return;
			}
			// The press and the release fall on consecutive frames, so a tap lasts two frames.
			// Mouse state is set only for coordinate taps.
			Touch(TouchPhase.Began, point);
			if (mouse)
				Engine.SetMouse(point, true);
			Engine.Frame();
			Touch(TouchPhase.Ended, point);
			if (mouse)
				Engine.SetMouse(point, false);
			Engine.Frame();
		}

		private static void Hold(float seconds)
		{
			// Holds at the centre of the main camera's pixel area, or at (0, 0) when there is no
			// main camera.
			Vector2 point = new Vector2(Camera.main != null ? Camera.main.pixelWidth / 2f : 0f, Camera.main != null ? Camera.main.pixelHeight / 2f : 0f);
			// There are always at least two frames, so a Began and an Ended both occur. "hold 1"
			// gives 60 frames: Began, 58 Stationary, then Ended; "hold 0" gives just Began and
			// Ended.
			int frames = Math.Max(2, Mathf.RoundToInt(seconds * FramesPerSecond));
			for (int i = 0; i < frames; i++)
			{
				Touch(i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary, point);
				Engine.Frame();
			}
		}

		private static void Swipe(string name, float dx, float dy)
		{
			Vector2 start;
			if (!ScreenPoint(name, out start))
				return;
			// Seven frames run along a straight line: i = 0 is Began at the start, i = 6 is Ended
			// at start + (dx, dy), and the five between are Moved. "swipe Ship 60 0" advances 10
			// pixels a frame.
			const int steps = 6;
			for (int i = 0; i <= steps; i++)
			{
				Vector2 point = start + new Vector2(dx, dy) * ((float)i / steps);
				Touch(i == 0 ? TouchPhase.Began : i == steps ? TouchPhase.Ended : TouchPhase.Moved, point);
				Engine.Frame();
			}
		}

		private static void Touch(TouchPhase phase, Vector2 point)
		{
			// Always reports one touch with finger id 0, so every gesture here is single-finger.
			Engine.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = phase, position = point });
		}

		/// <summary>Where the camera that takes touches sees the named object: the live
		/// ButtonTouchHandler's camera, or the main camera when there is none. A frame plays first, so
		/// what was just shown has started and stands where a person would see it.</summary>
		private static bool ScreenPoint(string name, out Vector2 point)
		{
			Engine.Frame();
			point = Vector2.zero;
			GameObject target = Find(name);
			if (target == null)
			{
				Console.WriteLine("no active object named " + name);
				return false;
			}
			ButtonTouchHandler handler = UnityEngine.Object.FindObjectOfType<ButtonTouchHandler>();
			Camera camera = handler != null && handler.uiCamera != null ? handler.uiCamera : Camera.main;
			// Aims at the 2D collider's bounds centre when the object has one, otherwise at its
			// transform position.
			Collider2D collider = target.GetComponent<Collider2D>();
			Vector3 world = collider != null ? collider.bounds.center : target.transform.position;
			// WorldToScreenPoint returns a Vector3, and the conversion to Vector2 drops its depth.
			point = camera.WorldToScreenPoint(world);
			return true;
		}

		/// <summary>The first active object with that name; "Parent/Name" narrows it by the names of
		/// the objects above it.</summary>
		public static GameObject Find(string path)
		{
			// "Menu/Play" becomes {"Menu", "Play"}. The candidates are every object named "Play"
			// among all Transforms, taken in the order Unity returns them.
			string[] names = path.Split('/');
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == names[names.Length - 1]))
			{
				int i = names.Length - 2;
				// Walks up the ancestors, matching the remaining names from last to first.
				// Unmatched ancestors in between are skipped, so "Menu/Play" also matches
				// Menu/Panel/Play. A plain name starts with i at -1, so the first candidate wins.
				for (Transform t = go.transform.parent; t != null && i >= 0; t = t.parent)
				{
					if (t.name == names[i])
						i--;
				}
				if (i < 0)
					return go;
			}
			return null;
		}

		public static string PathOf(Transform t)
		{
			// Recurses to the root, giving paths such as "HUD/GameScreen/Pause", the form Find
			// accepts.
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		private static void Show()
		{
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
				TextMesh text = t.GetComponent<TextMesh>();
				// Text objects print their text in quotes. Otherwise only an enabled renderer with
				// a sprite is listed, and objects with neither are skipped.
				string what = text != null ? "\"" + text.text + "\"" : sprite != null && sprite.enabled && sprite.sprite != null ? "sprite " + sprite.sprite.name : null;
				if (what != null)
					Console.WriteLine(PathOf(t) + ": " + what + " at " + (Vector2)t.position);
			}
			// Sources without a clip are skipped. Volume is printed in invariant culture, so the
			// output reads the same on every locale.
			foreach (AudioSource audio in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.clip != null))
				Console.WriteLine(PathOf(audio.transform) + ": audio " + audio.clip.name + (audio.isPlaying ? " playing" : " stopped") + ", volume " + audio.volume.ToString(CultureInfo.InvariantCulture) + (audio.mute ? ", muted" : ""));
		}

		private static float Seconds(string[] words, int index)
		{
			return Number(words, index);
		}

		private static float Number(string[] words, int index)
		{
			return float.Parse(words[index], CultureInfo.InvariantCulture);
		}

		private static bool OnOff(string[] words)
		{
			// Any word other than "on" or "off" raises FormatException, which Execute reports as
			// an unreadable command.
			if (words[1] != "on" && words[1] != "off")
				throw new FormatException();
			return words[1] == "on";
		}
	}
}
