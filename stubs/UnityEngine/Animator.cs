// Stand-in for Unity's Animator: it keeps the parameters and speed it is asked for.
// Nothing animates; instead the host attaches to a parameter what the clip it plays would fire: a
// method sent to this object after a delay, or the exit of a state, which reaches the attached
// StateMachineBehaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
	}

	public class Animator : Behaviour
	{
		[Serializable]
		public struct ClipEvent
		{
			public string parameter;
			public bool value;
			public float delay;
			public string method;
			public string exitedState;
			public string interrupted;
		}

		public float speed = 1f;
		public List<ClipEvent> clipEvents = new List<ClipEvent>();
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		[NonSerialized] private Dictionary<string, object> _parameters = new Dictionary<string, object>();
		[NonSerialized] private Dictionary<string, int> _plays = new Dictionary<string, int>();

		private int Plays(string parameter)
		{
			int plays;
			return _plays.TryGetValue(parameter, out plays) ? plays : 0;
		}

		public static int StringToHash(string name)
		{
			return (int)Crc32.Compute(name.Select(c => (byte)c).ToArray());
		}

		public void SetTrigger(string name)
		{
			_parameters[name] = true;
			Fire(name, true);
		}

		public void ResetTrigger(string name)
		{
			_parameters[name] = false;
		}

		public void SetBool(string name, bool value)
		{
			bool changed = GetBool(name) != value || !_parameters.ContainsKey(name);
			_parameters[name] = value;
			if (changed)
				Fire(name, value);
		}

		/// <summary>A trigger reads true from when it is set until it is reset.</summary>
		public bool GetBool(string name)
		{
			object value;
			return _parameters.TryGetValue(name, out value) && value is bool && (bool)value;
		}

		public void SetFloat(string name, float value)
		{
			_parameters[name] = value;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
		}

		/// <summary>Host side: when the parameter is set to the value (a trigger counts as true; an
		/// empty name means whenever the animator starts playing), the method is sent to this object
		/// after the delay.</summary>
		public void AddClipEvent(string parameter, bool value, float delay, string method)
		{
			clipEvents.Add(new ClipEvent { parameter = parameter, value = value, delay = delay, method = method });
		}

		/// <summary>Host side: as AddClipEvent, but the state with that full path ("Base Layer.Name")
		/// is left on layer 0, which reaches the attached StateMachineBehaviours.</summary>
		public void AddStateExit(string parameter, bool value, float delay, string fullPath)
		{
			clipEvents.Add(new ClipEvent { parameter = parameter, value = value, delay = delay, exitedState = fullPath });
		}

		/// <summary>Host side: setting the parameter to the value leaves the clip that the other
		/// parameter played, so what that clip had still to fire never fires.</summary>
		public void AddInterrupt(string parameter, bool value, string interrupted)
		{
			clipEvents.Add(new ClipEvent { parameter = parameter, value = value, interrupted = interrupted });
		}

		internal override void OnEngineEnable(bool enable)
		{
			if (enable)
				Fire(string.Empty, true);
		}

		private void Fire(string parameter, bool value)
		{
			foreach (ClipEvent clipEvent in clipEvents.Where(e => e.parameter == parameter && e.value == value).ToList())
			{
				ClipEvent e = clipEvent;
				if (e.interrupted != null)
				{
					_plays[e.interrupted] = Plays(e.interrupted) + 1;
					continue;
				}
				int play = Plays(parameter);
				Engine.After(this, e.delay, () =>
				{
					if (!isActiveAndEnabled || Plays(parameter) != play)
						return;
					if (e.exitedState == null)
					{
						gameObject.SendMessage(e.method);
						return;
					}
					AnimatorStateInfo info = new AnimatorStateInfo { fullPathHash = StringToHash(e.exitedState) };
					foreach (StateMachineBehaviour behaviour in behaviours.ToList())
						behaviour.OnStateExit(this, info, 0);
				});
			}
		}
	}
}
