// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode = WrapMode.Default;

		public AnimationClip() { name = ""; }
	}

	// Plain data: time runs from Time.time while the state is enabled; nothing is sampled.
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public int layer;
		public float weight;
		public WrapMode wrapMode = WrapMode.Default;
		bool on;
		float startTime, speed = 1f, stoppedTime;

		public float length { get { return clip != null ? clip.length : 0f; } }

		public bool enabled {
			get { return on; }
			set { if (value != on) { if (value) startTime = Time.time - stoppedTime / speed; else stoppedTime = time; on = value; } }
		}

		public float time {
			get { return on ? (Time.time - startTime) * speed : stoppedTime; }
			set { stoppedTime = value; startTime = Time.time - value / (speed == 0 ? 1 : speed); }
		}

		// Still running: enabled and, for a clip that plays once, not past its end.
		internal bool running(WrapMode animWrap)
		{
			WrapMode w = wrapMode != WrapMode.Default ? wrapMode : animWrap;
			return on && (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || time < length);
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Default;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in states) if (s.name == name) return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }

		public void RemoveClip(string name) { states.RemoveAll(s => s.name == name); }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
			s.enabled = false;
			s.time = 0f;
			s.weight = 1f;
			s.enabled = true;
			return true;
		}

		public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
		/// <summary>
		/// Starts at once through Play and ignores the queue mode; Unity's PlayQueued with
		/// CompleteOthers waits for the other animations to finish and plays a copy of the state.
		/// </summary>
		public AnimationState PlayQueued(string name, QueueMode queue) { Play(name); return this[name]; }

		public void Blend(string name, float targetWeight) { Blend(name, targetWeight, 0.3f); }
		/// <summary>
		/// Sets the weight at once and ignores fadeLength, where Unity fades the weight toward
		/// targetWeight over that time.
		/// </summary>
		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.weight = targetWeight;
			s.enabled = true;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0; outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// Linear between keys, clamped at the ends.
	public class AnimationCurve
	{
		List<Keyframe> list = new List<Keyframe>();

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys {
			get { return list.ToArray(); }
			set { list = new List<Keyframe>(value); list.Sort((a, b) => a.time.CompareTo(b.time)); }
		}

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe k)
		{
			int i = 0;
			while (i < list.Count && list[i].time < k.time) i++;
			if (i < list.Count && list[i].time == k.time) return -1;
			list.Insert(i, k);
			return i;
		}

		/// <summary>
		/// Tangents are ignored; Unity's curve is a cubic shaped by each key's inTangent and
		/// outTangent.
		/// </summary>
		public float Evaluate(float t)
		{
			if (list.Count == 0) return 0f;
			if (t <= list[0].time) return list[0].value;
			for (int i = 1; i < list.Count; i++) {
				if (t <= list[i].time) {
					Keyframe a = list[i - 1], b = list[i];
					return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
				}
			}
			return list[list.Count - 1].value;
		}
	}
}
