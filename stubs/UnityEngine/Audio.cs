// Stand-in for Unity's audio: nothing is heard; a source keeps its clip and settings and plays for the
// clip's length in real time, or until stopped when it loops.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		private float _volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake;
		[NonSerialized] private bool _playing;
		[NonSerialized] private float _startedAt;

		// Kept between 0 and 1, as Unity keeps it.
		public float volume
		{
			get { return _volume; }
			set { _volume = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get { return _playing && clip != null && (loop || Engine.realTime - _startedAt < clip.length); }
		}

		public void Play()
		{
			if (!isActiveAndEnabled)
				return;
			_playing = true;
			_startedAt = Engine.realTime;
		}

		public void Stop()
		{
			_playing = false;
		}

		internal override void OnEngineEnable(bool enable)
		{
			if (!enable)
				_playing = false;
			else if (playOnAwake)
				Play();
		}
	}
}
