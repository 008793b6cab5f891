// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioBehaviour, AudioSource.
// Plain replacement so the game's scripts build and run without Unity: no sound is made, but a source keeps its
// state, and a clip that does not loop stops playing once its length has passed (in real time, times the pitch).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// host-side: a clip of that name and length in seconds.
		public AudioClip(string name, float length = 1f)
		{
			this.name = name;
			this.length = length;
		}

		// host-side setter; Unity's clip length in seconds.
		public float length { get; set; }
	}

	public class AudioBehaviour : Behaviour
	{
	}

	public sealed class AudioSource : AudioBehaviour
	{
		bool playing;
		// Seconds of the clip played up to stamp (in Time.unscaledTime).
		float position;
		float stamp;
		float _pitch = 1f;
		bool _loop;

		public AudioClip clip { get; set; }

		public bool loop
		{
			get { return _loop; }
			set { Advance(); _loop = value; }
		}

		public bool mute { get; set; }

		public float volume { get; set; } = 1f;

		public float pitch
		{
			get { return _pitch; }
			set { Advance(); _pitch = value; }
		}

		public bool isPlaying
		{
			get { Advance(); return playing; }
		}

		public void Play()
		{
			if (clip == null) { playing = false; return; }
			playing = true;
			position = 0f;
			stamp = Time.unscaledTime;
		}

		public void Stop()
		{
			playing = false;
			position = 0f;
		}

		// Brings the play position up to now; a clip that does not loop ends at its length.
		void Advance()
		{
			float now = Time.unscaledTime;
			if (playing)
			{
				position += Math.Max(0f, now - stamp) * Math.Abs(_pitch);
				if (clip == null || position >= clip.length)
				{
					if (_loop && clip != null && clip.length > 0f)
						position %= clip.length;
					else
					{
						playing = false;
						position = 0f;
					}
				}
			}
			stamp = now;
		}
	}
}
