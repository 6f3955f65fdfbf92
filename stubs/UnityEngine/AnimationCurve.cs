// Stand-in for UnityEngine's AnimationCurve and Keyframe (the engine can't be had here): keys joined by cubic Hermite segments.
using System;

namespace UnityEngine
{
	/// <summary>One key: value at time, with the slopes arriving (in) and leaving (out).</summary>
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Copies of the keys, in time order.</summary>
		public Keyframe[] keys
		{
			get => (Keyframe[])_keys.Clone();
			set { _keys = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time)); }
		}

		public int length => _keys.Length;

		/// <summary>A straight line from (t0, v0) to (t1, v1).</summary>
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float slope = t1 == t0 ? 0 : (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, 0, slope), new Keyframe(t1, v1, slope, 0));
		}

		/// <summary>Value at time; before the first key or after the last, that key's value; 0 with no keys.</summary>
		public float Evaluate(float time)
		{
			if (_keys.Length == 0) return 0;
			if (time <= _keys[0].time) return _keys[0].value;
			int i = 1;
			while (i < _keys.Length && _keys[i].time < time) i++;
			if (i == _keys.Length) return _keys[i - 1].value;
			return Segment(_keys[i - 1], _keys[i], time);
		}

		// Cubic Hermite between two keys; an infinite tangent holds the first value (a step).
		static float Segment(Keyframe k0, Keyframe k1, float time)
		{
			float dt = k1.time - k0.time;
			if (dt <= 0) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float u = (time - k0.time) / dt, u2 = u * u, u3 = u2 * u;
			return (2 * u3 - 3 * u2 + 1) * k0.value + (u3 - 2 * u2 + u) * dt * k0.outTangent
				+ (-2 * u3 + 3 * u2) * k1.value + (u3 - u2) * dt * k1.inTangent;
		}
	}
}
