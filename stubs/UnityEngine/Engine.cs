// Stand-in for the Unity player loop, and the host side that the example drives: scenes built by
// registered builders, the frame (Start, FixedUpdate and physics, Update, coroutines and invokes,
// LateUpdate, OnGUI, end-of-frame destroys), the script messages found by name, and the input fed
// for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class SceneData
		{
			public int buildIndex = -1;
			public string name = string.Empty;
		}

		private class SceneEntry
		{
			public int buildIndex;
			public string name;
			public Action build;
		}

		private class PendingLoad
		{
			public SceneEntry entry;
			public bool additive;
			public AsyncOperation operation;
		}

		private class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitFor;
			public float resumeTime;
			public int resumeFrame;
		}

		private class Timer
		{
			public Component owner;
			public float time;
			public int frame;
			public Action action;
		}

		internal static readonly SceneData assetScene = new SceneData { name = "Assets" };
		internal static readonly SceneData persistentScene = new SceneData { name = "DontDestroyOnLoad" };
		internal static SceneData activeScene = new SceneData { name = "Untitled" };
		private static SceneData _buildingScene;

		internal static List<GameObject> objects = new List<GameObject>();
		private static List<Component> _components = new List<Component>();
		private static List<Routine> _routines = new List<Routine>();
		private static List<Timer> _timers = new List<Timer>();
		private static List<Action> _nextFrame = new List<Action>();
		private static List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		private static List<PendingLoad> _loads = new List<PendingLoad>();
		private static readonly List<SceneEntry> _scenes = new List<SceneEntry>();
		private static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();
		private static int _order;
		private static float _fixedTime;

		internal static bool deferring;
		internal static int frameCount;
		internal static float realTime;
		/// <summary>
		/// Fixed defaults until the host sets them; Unity reports the running device's screen size
		/// and platform.
		/// </summary>
		internal static int screenWidth = 1920;
		internal static int screenHeight = 1080;
		internal static RuntimePlatform platform = RuntimePlatform.Android;
		internal static string dataPath;

		/// <summary>What scripts threw, as printed; the frame goes on after each, as in Unity.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static bool QuitRequested { get; internal set; }

		internal static SceneData SceneForNewObjects
		{
			get { return _buildingScene ?? activeScene; }
		}

		internal static int NextOrder()
		{
			return ++_order;
		}

		// Host side: configuration.

		public static void AddScene(int buildIndex, string name, Action build)
		{
			_scenes.Add(new SceneEntry { buildIndex = buildIndex, name = name, build = build });
		}

		public static void SetPlatform(RuntimePlatform value)
		{
			platform = value;
		}

		public static void SetScreen(int width, int height)
		{
			screenWidth = width;
			screenHeight = height;
		}

		public static void SetDataPath(string path)
		{
			System.IO.Directory.CreateDirectory(path);
			dataPath = path;
			PlayerPrefs.Reload();
		}

		public static void AddResource(string path, Object asset)
		{
			_resources[path] = asset;
		}

		internal static Object LoadResource(string path)
		{
			Object asset;
			return _resources.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>Turns an object built by the host into an asset (a prefab): it stays out of every
		/// scene and only its copies run.</summary>
		public static GameObject Asset(GameObject go)
		{
			go.SetScene(assetScene);
			return go;
		}

		/// <summary>Runs a host build: objects created in it wake (Awake, OnEnable) only when it ends,
		/// once their fields are wired, as objects loaded with a scene do.</summary>
		public static void Build(Action build)
		{
			bool outer = !deferring;
			int first = objects.Count;
			deferring = true;
			try
			{
				build();
			}
			finally
			{
				if (outer)
					deferring = false;
			}
			if (outer)
			{
				foreach (GameObject go in objects.Skip(first).ToList())
				{
					if (go.activeInHierarchy)
						AwakenObject(go);
				}
			}
		}

		/// <summary>Clears everything a run left, as a new launch would: objects (destroyed as a scene
		/// unload destroys them), scenes loaded, timers, time and input.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
				DestroyNow(go);
			objects = new List<GameObject>();
			_components = new List<Component>();
			_routines = new List<Routine>();
			_timers = new List<Timer>();
			_nextFrame = new List<Action>();
			_destroys = new List<KeyValuePair<Object, float>>();
			_loads = new List<PendingLoad>();
			activeScene = new SceneData { name = "Untitled" };
			Errors.Clear();
			QuitRequested = false;
			Time.timeScale = 1f;
			Time.time = 0f;
			Time.timeSinceLevelLoad = 0f;
			_fixedTime = 0f;
			Input.Clear();
		}

		// Host side: playing.

		/// <summary>Loads a scene by build index at once, as the player does with scene 0.</summary>
		public static void LoadFirstScene(int buildIndex)
		{
			SceneManager.LoadScene(buildIndex);
			ProcessLoads();
		}

		public static void LoadFirstScene(string name)
		{
			SceneManager.LoadScene(name);
			ProcessLoads();
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.touchList = touches.ToArray();
		}

		public static void SetMouse(Vector2 position, bool held)
		{
			Input.mousePositionValue = position;
			Input.mouseHeld = held;
		}

		public static void PressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		public static void PressButton(string name)
		{
			Input.buttonsHeld.Add(name);
		}

		public static void Focus(bool hasFocus)
		{
			Broadcast("OnApplicationFocus", hasFocus);
		}

		public static void Pause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		/// <summary>Plays one frame with the input set for it; one-frame input is cleared after.</summary>
		public static void Frame()
		{
			frameCount++;
			// Every frame lasts exactly one sixtieth of a second, scaled by timeScale; Unity
			// measures the real time each frame took, capped by Time.maximumDeltaTime.
			realTime += 1f / 60f;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Input.BeginFrame();

			List<Action> queued = _nextFrame;
			_nextFrame = new List<Action>();
			foreach (Action action in queued)
				Run(action);
			ProcessLoads();
			RunStarts();

			float frameDelta = Time.deltaTime;
			// Fixed steps are always 0.02 seconds; in Unity that is only the default of
			// Time.fixedDeltaTime, which scripts can change.
			while (_fixedTime + 0.02f <= Time.time)
			{
				_fixedTime += 0.02f;
				Time.deltaTime = 0.02f;
				Broadcast("FixedUpdate", null);
				Physics2D.Step(0.02f);
			}
			Time.deltaTime = frameDelta;

			Broadcast("Update", null);
			RunRoutines();
			RunTimers();
			Broadcast("LateUpdate", null);
			// OnGUI runs once a frame with no event; Unity calls it several times a frame, once
			// for each GUI event such as layout, repaint and input.
			Broadcast("OnGUI", null);
			ProcessDestroys();
			Input.EndFrame();
		}

		internal static void NextFrame(Action action)
		{
			_nextFrame.Add(action);
		}

		// Scenes.

		internal static AsyncOperation RequestLoad(int buildIndex, string name, bool additive)
		{
			AsyncOperation operation = new AsyncOperation();
			SceneEntry entry = _scenes.FirstOrDefault(s => name != null ? s.name == name : s.buildIndex == buildIndex);
			if (entry == null)
			{
				Debug.Log("Scene '" + (name ?? buildIndex.ToString()) + "' couldn't be loaded because it has not been added to the build settings");
				return operation;
			}
			_loads.Add(new PendingLoad { entry = entry, additive = additive, operation = operation });
			return operation;
		}

		private static void ProcessLoads()
		{
			List<PendingLoad> loads = _loads;
			_loads = new List<PendingLoad>();
			foreach (PendingLoad load in loads)
			{
				SceneData scene = new SceneData { buildIndex = load.entry.buildIndex, name = load.entry.name };
				if (!load.additive)
				{
					foreach (GameObject go in objects.Where(g => g.transform.parent == null && g.scene != persistentScene && g.scene != assetScene).ToList())
						DestroyNow(go);
					activeScene = scene;
					Time.timeSinceLevelLoad = 0f;
				}
				SceneData previous = _buildingScene;
				_buildingScene = scene;
				try
				{
					Build(load.entry.build);
				}
				catch (Exception e)
				{
					Report(e);
				}
				finally
				{
					_buildingScene = previous;
				}
				Broadcast("OnLevelWasLoaded", load.entry.buildIndex, false);
				load.operation.isDone = true;
			}
		}

		// Objects and components.

		internal static void Register(Component component)
		{
			_components.Add(component);
		}

		internal static IEnumerable<Component> LiveComponents(Type type)
		{
			return _components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.owner.activeInHierarchy).ToList();
		}

		internal static void Awaken(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			if (behaviour == null)
			{
				component.OnEngineEnable(true);
				return;
			}
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake", null);
			}
			if (behaviour.enabled && !behaviour.destroyed && behaviour.owner.activeInHierarchy)
			{
				behaviour.OnEngineEnable(true);
				Send(behaviour, "OnEnable", null);
			}
		}

		private static void AwakenObject(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				if (!go.activeInHierarchy)
					return;
				if (!c.destroyed)
					Awaken(c);
			}
		}

		internal static void SetEnabled(Behaviour behaviour, bool enable)
		{
			behaviour.OnEngineEnable(enable);
			Send(behaviour, enable ? "OnEnable" : "OnDisable", null);
		}

		internal static void ActivationChanged(GameObject root, List<GameObject> wasActive)
		{
			if (deferring)
				return;
			foreach (Transform t in root.transform.Hierarchy())
			{
				GameObject go = t.gameObject;
				bool before = wasActive.Contains(go);
				bool now = go.activeInHierarchy;
				if (!before && now)
				{
					AwakenObject(go);
				}
				else if (before && !now)
				{
					foreach (Component c in go.components.ToList())
					{
						Behaviour b = c as Behaviour;
						if (b != null && b.enabled && b.awoken)
						{
							b.OnEngineEnable(false);
							Send(b, "OnDisable", null);
						}
						else if (b == null)
						{
							c.OnEngineEnable(false);
						}
					}
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static void ProcessDestroys()
		{
			List<KeyValuePair<Object, float>> due = _destroys.Where(d => d.Value <= Time.time).ToList();
			_destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due)
			{
				if (!Object.IsNull(d.Key))
					DestroyNow(d.Key);
			}
		}

		private static void DestroyNow(Object obj)
		{
			Component component = obj as Component;
			if (component != null)
			{
				// Destroying a Transform is silently ignored; Unity logs an error that says to
				// destroy the GameObject instead.
				if (component is Transform)
					return;
				Retire(component);
				component.owner.components.Remove(component);
				return;
			}
			GameObject go = (GameObject)obj;
			List<Transform> hierarchy = go.transform.Hierarchy().ToList();
			foreach (Transform t in hierarchy)
			{
				foreach (Component c in t.gameObject.components.ToList())
					Retire(c);
			}
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			foreach (Transform t in hierarchy)
			{
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
		}

		private static void Retire(Component c)
		{
			if (c.destroyed)
				return;
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
			{
				if (b.enabled && b.owner.activeInHierarchy)
				{
					b.OnEngineEnable(false);
					Send(b, "OnDisable", null);
				}
				Send(b, "OnDestroy", null);
			}
			else if (b == null)
			{
				c.OnEngineEnable(false);
			}
			c.destroyed = true;
			_components.Remove(c);
		}

		// Messages.

		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!_methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				_methods[type] = byName;
			}
			MethodInfo method;
			if (!byName.TryGetValue(name, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1)
						.OrderByDescending(m => m.GetParameters().Length)
						.FirstOrDefault();
				}
				byName[name] = method;
			}
			return method;
		}

		// Calls a message on one behaviour; a method returning IEnumerator runs as a coroutine.
		internal static bool Send(MonoBehaviour target, string name, object argument)
		{
			MethodInfo method = FindMethod(target.GetType(), name);
			if (method == null)
				return false;
			try
			{
				object[] args = method.GetParameters().Length == 1 ? new object[] { argument } : null;
				object result = method.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					StartCoroutine(target, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return true;
		}

		internal static void Send(Behaviour target, string name, object argument)
		{
			MonoBehaviour mono = target as MonoBehaviour;
			if (mono != null)
				Send(mono, name, argument);
		}

		private static readonly HashSet<string> _frameMessages = new HashSet<string> { "Update", "LateUpdate", "FixedUpdate", "OnGUI" };

		private static void Broadcast(string name, object argument, bool startedOnly = true)
		{
			bool frameMessage = _frameMessages.Contains(name);
			foreach (Component c in _components.ToList())
			{
				MonoBehaviour mono = c as MonoBehaviour;
				if (mono == null || mono.destroyed || !mono.awoken || !mono.isActiveAndEnabled)
					continue;
				if (startedOnly && !mono.started)
					continue;
				if (frameMessage)
				{
					Action action;
					if (mono.messageCache == null)
						mono.messageCache = new Dictionary<string, Action>();
					if (!mono.messageCache.TryGetValue(name, out action))
					{
						MethodInfo method = FindMethod(mono.GetType(), name);
						action = method == null || method.GetParameters().Length != 0 || method.ReturnType != typeof(void) ? null : (Action)Delegate.CreateDelegate(typeof(Action), mono, method);
						mono.messageCache[name] = action;
					}
					if (action != null)
						Run(action);
				}
				else
				{
					Send(mono, name, argument);
				}
			}
		}

		internal static void SendMessage(GameObject go, string name, object argument)
		{
			if (!go.activeInHierarchy)
				return;
			bool received = false;
			foreach (MonoBehaviour mono in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!mono.destroyed)
					received |= Send(mono, name, argument);
			}
			if (!received)
				Debug.Log("SendMessage " + name + " has no receiver!");
		}

		private static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (Component c in _components.ToList())
				{
					MonoBehaviour mono = c as MonoBehaviour;
					if (mono == null || mono.started || !mono.awoken || !mono.isActiveAndEnabled)
						continue;
					mono.started = true;
					any = true;
					Send(mono, "Start", null);
				}
			}
		}

		private static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		internal static void Report(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message;
			string frame = (e.StackTrace ?? string.Empty).Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
			if (frame != null)
				text += "\n  " + frame;
			Errors.Add(text);
			Console.WriteLine(text);
		}

		// Coroutines and invokes.

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return new Coroutine();
			}
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			_routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		// Runs a coroutine until it next waits, or to its end.
		private static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					more = false;
					r.stack.Clear();
				}
				if (!more)
				{
					if (r.stack.Count > 0)
						r.stack.Pop();
					continue;
				}
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					r.stack.Push(nested);
					continue;
				}
				// Any other yielded value waits one frame, and a Coroutine from StartCoroutine is
				// one of them; Unity waits for a yielded Coroutine to run to its end.
				r.waitFor = current;
				r.resumeFrame = frameCount + 1;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
					r.resumeTime = Time.time + wait.seconds;
				return;
			}
			_routines.Remove(r);
		}

		private static bool Ready(Routine r)
		{
			if (frameCount < r.resumeFrame)
				return false;
			if (r.waitFor is WaitForSeconds)
				return Time.time >= r.resumeTime;
			AsyncOperation operation = r.waitFor as AsyncOperation;
			return operation == null || operation.isDone;
		}

		private static void RunRoutines()
		{
			foreach (Routine r in _routines.ToList())
			{
				if (!_routines.Contains(r))
					continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
				{
					_routines.Remove(r);
					continue;
				}
				if (Ready(r))
					Advance(r);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
		{
			// A missing method is skipped without a word; Unity logs that the method couldn't be
			// called.
			After(owner, delay, () => Send(owner, methodName, null));
		}

		internal static void After(Component owner, float delay, Action action)
		{
			_timers.Add(new Timer { owner = owner, time = Time.time + delay, frame = frameCount, action = action });
		}

		private static void RunTimers()
		{
			List<Timer> due = _timers.Where(t => t.time <= Time.time && t.frame < frameCount).ToList();
			foreach (Timer t in due)
			{
				_timers.Remove(t);
				if (!t.owner.destroyed)
					Run(t.action);
			}
		}
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
