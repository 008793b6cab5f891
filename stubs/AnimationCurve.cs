// Stand-in for the Unity engine (UnityEngine): AnimationCurve, Keyframe. Plain replacement so the game's scripts build and run without Unity.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Keyframe
	{
		float m_in, m_out;
		// Set when the key was given tangents; keys without them are joined by straight lines.
		internal bool hasTangents;

		public Keyframe(float time, float value) { this.time = time; this.value = value; m_in = 0f; m_out = 0f; hasTangents = false; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; m_in = inTangent; m_out = outTangent; hasTangents = true; }

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get => m_in; set { m_in = value; hasTangents = true; } }
		public float outTangent { get => m_out; set { m_out = value; hasTangents = true; } }
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_keys = new Keyframe[0];

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		// Copies in and out, kept sorted by time.
		public Keyframe[] keys
		{
			get => (Keyframe[])m_keys.Clone();
			set => m_keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray();
		}

		public int length => m_keys.Length;

		// Value at time: Hermite between the two keys around it (a key without tangents uses the
		// segment's own slope, so two such keys give a straight line), held flat outside the keys.
		public float Evaluate(float time)
		{
			Keyframe[] k = m_keys;
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 1;
			while (k[i].time < time) i++;
			Keyframe a = k[i - 1], b = k[i];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float slope = (b.value - a.value) / dt;
			float m0 = a.hasTangents ? a.outTangent : slope;
			float m1 = b.hasTangents ? b.inTangent : slope;
			// An infinite tangent means a step: hold the left key's value.
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
			float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * m0 + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * m1;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
			=> new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
	}
}
