// Stand-in for UnityEngine's legacy Animation, AnimationState, AnimationClip and Animator (the engine can't be had here): named states keep time, speed, weight; nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		/// <summary>Length in seconds; a blank clip lasts one second.</summary>
		public float length { get; internal set; } = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal float targetWeight, fadeSpeed;

		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time;
		public float speed = 1f;
		public float weight;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float length { get { return clip != null ? clip.length : 1f; } }

		internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

		internal void FadeTo(float target, float fade)
		{
			targetWeight = target;
			fadeSpeed = fade > 0f ? Mathf.Abs(target - weight) / fade : float.PositiveInfinity;
		}

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }

		internal void Halt() { enabled = false; time = 0f; weight = 0f; targetWeight = 0f; }

		internal void Advance(float dt)
		{
			weight = Mathf.MoveTowards(weight, targetWeight, float.IsInfinity(fadeSpeed) ? fadeSpeed : fadeSpeed * dt);
			if (weight <= 0f && targetWeight <= 0f) { Halt(); return; }
			time += speed * dt;
			if (!Loops && (time >= length || time < 0f)) Halt();
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		List<KeyValuePair<string, float>> queue = new List<KeyValuePair<string, float>>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public void AddClip(AnimationClip added, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) states.Add(s = new AnimationState { name = newName });
			s.clip = added;
			s.wrapMode = added != null ? added.wrapMode : WrapMode.Default;
		}

		/// <summary>The state of that name; a placeholder state is made for a name never added.</summary>
		AnimationState State(string name)
		{
			AnimationState s = this[name];
			// Unity keeps no state for a name never added, so its indexer gives null and Play
			// fails, but this stub adds an empty state that then plays.
			if (s == null) states.Add(s = new AnimationState { name = name });
			return s;
		}

		void Start(AnimationState s)
		{
			if (!s.enabled) { s.enabled = true; s.time = 0f; }
		}

		public bool Play(string name)
		{
			AnimationState s = State(name);
			foreach (AnimationState o in states) if (o != s) o.Halt();
			Start(s);
			s.weight = s.targetWeight = 1f;
			// Always true here, while Unity's Play returns false when it has no animation of that
			// name.
			return true;
		}

		public void CrossFade(string name, float fadeLength)
		{
			AnimationState s = State(name);
			foreach (AnimationState o in states) if (o != s && o.enabled) o.FadeTo(0f, fadeLength);
			Start(s);
			s.FadeTo(1f, fadeLength);
		}

		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = State(name);
			Start(s);
			s.FadeTo(targetWeight, fadeLength);
		}

		public void Stop()
		{
			foreach (AnimationState s in states) s.Halt();
			queue.Clear();
		}

		public void PlayQueued(string name) { queue.Add(new KeyValuePair<string, float>(name, -1f)); }

		public void CrossFadeQueued(string name, float fadeLength) { queue.Add(new KeyValuePair<string, float>(name, fadeLength)); }

		protected internal override void OnCloned(Component source)
		{
			var copies = new List<AnimationState>();
			foreach (AnimationState s in ((Animation)source).states)
				copies.Add(s.Copy());
			states = copies;
			queue = new List<KeyValuePair<string, float>>(((Animation)source).queue);
		}

		protected internal override void Tick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states) if (s.enabled) s.Advance(dt);
			if (queue.Count == 0 || isPlaying) return;
			KeyValuePair<string, float> next = queue[0];
			queue.RemoveAt(0);
			if (next.Value < 0f) Play(next.Key);
			else CrossFade(next.Key, next.Value);
		}
	}

	/// <summary>
	/// Empty in this stub, unlike Unity's Animator, which has parameters, states and playback
	/// methods.
	/// </summary>
	public class Animator : Behaviour { }
}
