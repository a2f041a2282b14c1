// Stand-in for the Unity engine's Animation, AnimationState, AnimationClip, AnimationCurve and Keyframe,
// written for this project (not Unity's source). Art is not written, so an Animation holds no clips
// and its states list is empty; AnimationCurve evaluates its keys for real.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default,
		Once,
		Loop,
	}

	public enum QueueMode
	{
		CompleteOthers,
		PlayNow,
	}

	public class AnimationClip : Object
	{
	}

	public class TrackedReference
	{
		public static bool operator ==(TrackedReference a, TrackedReference b)
		{
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(TrackedReference a, TrackedReference b)
		{
			return !ReferenceEquals(a, b);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal AnimationClip clip { get; set; }

		public bool enabled { get; set; }
		public float speed { get; set; }
		public float time { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length { get; internal set; }

		public string name
		{
			get { return clip.name; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		internal readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		// Plays the first clip.
		public bool Play()
		{
			return states.Count > 0 && Play(states[0].name);
		}

		// Starts the clip from its beginning and stops the others on its layer.
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states)
			{
				if (o != s && o.layer == s.layer) o.enabled = false;
			}
			s.enabled = true;
			s.time = 0f;
			return true;
		}

		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !states.Exists(o => o.enabled))
			{
				s.enabled = true;
				s.time = 0f;
			}
			return s;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.enabled = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}
	}

	public struct Keyframe
	{
		internal float time;
		internal float value;
		internal float inTangent;
		internal float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	// Keys sorted by time; between two keys a cubic Hermite curve through their values and tangents,
	// outside them the end values.
	public class AnimationCurve
	{
		readonly List<Keyframe> keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			foreach (Keyframe k in keys) AddKey(k);
		}

		// The index of the new key, or -1 when a key already sits at that time.
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < keys.Count && keys[i].time < key.time) i++;
			if (i < keys.Count && keys[i].time == key.time) return -1;
			keys.Insert(i, key);
			return i;
		}

		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Count - 1];
			if (time >= last.time) return last.value;
			int i = 0;
			while (keys[i + 1].time <= time) i++;
			Keyframe a = keys[i];
			Keyframe b = keys[i + 1];
			float dt = b.time - a.time;
			float s = (time - a.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}
}
