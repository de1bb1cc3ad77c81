// Stand-in for the Unity 4 engine (UnityEngine): legacy Animation with named states. Nothing is posed: states
// keep their time, layer, weight and wrap mode, end after their length unless they loop, and clips' events send
// their message when play passes their time. A name the host gave no clip gets a blank clip of 1 s.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length { get; internal set; } = 1;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		public string name;
		internal AnimationClip clip;
		public int layer;
		public WrapMode wrapMode;
		public float time, weight;
		public bool enabled;
		internal readonly List<Transform> mixingTransforms = new List<Transform>();

		public float length { get { return clip.length; } }
		public void AddMixingTransform(Transform mix) { mixingTransforms.Add(mix); }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> queue = new List<string>();

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		internal override void AfterCopy()
		{
			clips = new Dictionary<string, AnimationClip>(clips);
			states = new Dictionary<string, AnimationState>();
			queue = new List<string>();
		}

		/// <summary>
		/// A name with no clip gets a blank 1 s clip here, while Unity's indexer gives null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s))
				{
					if (!clips.TryGetValue(name, out AnimationClip clip)) clips[name] = clip = new AnimationClip { name = name };
					states[name] = s = new AnimationState { name = name, clip = clip, wrapMode = clip.wrapMode };
				}
				return s;
			}
		}

		static void Begin(AnimationState s, float weight)
		{
			if (!s.enabled) s.time = 0;
			s.enabled = true;
			s.weight = weight;
		}

		/// <summary>
		/// Stops states on every layer and always returns true; Unity's Play by default stops only
		/// the same layer and returns false when it cannot play.
		/// </summary>
		public bool Play(string name)
		{
			foreach (AnimationState other in states.Values) other.enabled = false;
			queue.Clear();
			Begin(this[name], 1);
			return true;
		}

		public void CrossFade(string name) { CrossFade(name, 0.3f); }

		/// <summary>
		/// The fade length is ignored: the state starts at full weight at once, where Unity fades
		/// over fadeLength.
		/// </summary>
		public void CrossFade(string name, float fadeLength)
		{
			AnimationState s = this[name];
			foreach (AnimationState other in states.Values)
				if (other != s && other.layer == s.layer) other.enabled = false;
			Begin(s, 1);
		}

		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = this[name];
			if (targetWeight <= 0) s.enabled = false;
			else Begin(s, targetWeight);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) s.enabled = false;
			queue.Clear();
		}

		public void Stop(string name) { this[name].enabled = false; }

		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.enabled; }

		public bool isPlaying { get { return states.Values.Any(s => s.enabled) || queue.Count > 0; } }

		public AnimationState CrossFadeQueued(string name)
		{
			queue.Add(name);
			NextQueued();
			return this[name];
		}

		void NextQueued()
		{
			if (queue.Count == 0 || states.Values.Any(s => s.enabled)) return;
			AnimationState s = this[queue[0]];
			queue.RemoveAt(0);
			Begin(s, 1);
		}

		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Values.Where(s => s.enabled).ToList())
			{
				float before = s.time;
				s.time += dt;
				foreach (AnimationEvent e in s.clip.events.ToList())
					if (e.time > before && e.time <= s.time || e.time == 0 && before == 0 && dt > 0)
						gameObject.SendMessage(e.functionName);
				if (s.time < s.length) continue;
				if (s.wrapMode == WrapMode.Loop) s.time %= s.length;
				else if (s.wrapMode == WrapMode.ClampForever) s.time = s.length;
				else s.enabled = false;
			}
			NextQueued();
		}
	}
}
