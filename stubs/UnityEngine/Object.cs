// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and the
// attributes the scripts use. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private static int _nextId;
		internal readonly int id = ++_nextId;
		internal bool destroyed;
		private string _name = string.Empty;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		internal static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed;
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			return obj == this || (other == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			// The type shows here without its namespace, as in "Player (GameObject)", while Unity
			// prints the full name, as in "Player (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// This stub moves the root of the object's hierarchy, with all of that root's
			// children, into the persistent scene, while Unity acts only on root objects and warns
			// when given a child.
			if (go != null)
				go.transform.root.gameObject.SetScene(Engine.persistentScene);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.LiveComponents(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.LiveComponents(typeof(T)).Cast<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Engine.SceneData scene;
		internal bool activeSelfFlag = true;
		private Transform _transform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			scene = Engine.SceneForNewObjects;
			Engine.objects.Add(this);
			_transform = new Transform();
			AttachComponent(_transform);
		}

		public Transform transform { get { return _transform; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || scene == Engine.assetScene)
					return false;
				for (Transform t = _transform; t != null; t = t.parent)
				{
					if (!t.gameObject.activeSelfFlag)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			List<GameObject> wasActive = _transform.Hierarchy().Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();
			activeSelfFlag = value;
			Engine.ActivationChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			AttachComponent(component);
			if (!Engine.deferring && activeInHierarchy)
				Engine.Awaken(component);
			return component;
		}

		internal void AttachComponent(Component component)
		{
			component.owner = this;
			components.Add(component);
			Engine.Register(component);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return _transform.Hierarchy()
				.Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components)
				.Where(c => !c.destroyed && c is T)
				.Cast<T>().ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			Engine.SendMessage(this, methodName, value);
		}

		public static GameObject Find(string name)
		{
			// Only the object's own name is matched here, so a path with "/" never finds anything,
			// while Unity also accepts a hierarchy path.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal void SetScene(Engine.SceneData newScene)
		{
			foreach (Transform t in _transform.Hierarchy())
				t.gameObject.scene = newScene;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal readonly int order = Engine.NextOrder();

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null && !(found is Object && IsNull(found as Object)))
					return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			owner.SendMessage(methodName, value);
		}

		// Engine components override this to start or stop what they run while enabled.
		internal virtual void OnEngineEnable(bool enable)
		{
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (owner != null && owner.activeInHierarchy && awoken)
					Engine.SetEnabled(this, value);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return _enabled && !destroyed && owner.activeInHierarchy; }
		}

		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal Dictionary<string, Action> messageCache;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped here; Unity keeps it in a readonly header field and shows it
		/// in the Inspector.
		/// </summary>
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}
}
