// Stand-in for the Unity engine (UnityEngine): Animation, AnimationState.
// Plain replacement so the game's scripts build and run without Unity: nothing is posed, but each clip's state
// keeps its time and speed, its time runs on with the game clock (Time.time) while it plays, and a clip that does
// not loop stops at its end and rewinds, as Unity's WrapMode.Once does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		// One state a clip, in the order they were added or first asked for; the first is the default clip.
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				Own();
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				AnimationState made = new AnimationState(this, name);
				states.Add(made);
				return made;
			}
		}

		// host-side: declares a clip (length in seconds, looping or not); the first clip declared is the
		// default one, and it starts playing at once, as Unity's "play automatically" does.
		public AnimationState AddClip(string name, float length = 1f, bool loop = false)
		{
			bool first = Count() == 0;
			AnimationState s = this[name];
			s.length = length;
			s.loop = loop;
			if (first) s.Start();
			return s;
		}

		public bool isPlaying
		{
			get
			{
				Own();
				foreach (AnimationState s in states)
					if (s.playing) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			Own();
			foreach (AnimationState s in states)
				if (s.name == name) return s.playing;
			return false;
		}

		// Plays the default clip.
		public bool Play()
		{
			if (Count() == 0) return false;
			return Play(states[0].name);
		}

		// Plays the clip and stops the others; a clip already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in states)
				if (s != target) s.Halt();
			if (!target.playing) target.Start();
			return true;
		}

		// Nothing is blended here, so the fade is immediate: as Play.
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Play(animation);
		}

		// Stops every clip and rewinds it.
		public void Stop()
		{
			Own();
			foreach (AnimationState s in states) s.Halt();
		}

		int Count()
		{
			Own();
			return states.Count;
		}

		// After Instantiate the clone's list still holds the original's states: give the clone its own.
		void Own()
		{
			for (int i = 0; i < states.Count; i++)
				if (!ReferenceEquals(states[i].owner, this)) states[i] = states[i].CopyFor(this);
		}
	}

	public sealed class AnimationState
	{
		internal readonly Animation owner;
		internal readonly string name;
		internal bool loop;
		bool _playing;
		float _time;
		float _speed = 1f;
		// The game time (Time.time) up to which _time is brought.
		float stamp;

		internal AnimationState(Animation owner, string name)
		{
			this.owner = owner;
			this.name = name;
			length = 1f;
		}

		internal AnimationState CopyFor(Animation other)
		{
			Advance();
			AnimationState c = new AnimationState(other, name);
			c.length = length;
			c.loop = loop;
			c._playing = _playing;
			c._time = _time;
			c._speed = _speed;
			c.stamp = stamp;
			return c;
		}

		// host-side setter; the clip's length in seconds.
		public float length { get; set; }

		public float time
		{
			get { Advance(); return _time; }
			set { Advance(); _time = value; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float speed
		{
			get { return _speed; }
			set { Advance(); _speed = value; }
		}

		internal bool playing
		{
			get { Advance(); return _playing; }
		}

		internal void Start()
		{
			Advance();
			_playing = true;
		}

		internal void Halt()
		{
			Advance();
			_playing = false;
			_time = 0f;
		}

		// Runs the time on to now; a clip that does not loop stops at its end (or at its start when played
		// backwards) and rewinds.
		void Advance()
		{
			float now = Time.time;
			if (_playing)
			{
				_time += Math.Max(0f, now - stamp) * _speed;
				if (!loop && (_time >= length || _time < 0f))
				{
					_playing = false;
					_time = 0f;
				}
			}
			stamp = now;
		}
	}
}
