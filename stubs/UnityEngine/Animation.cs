// Stand-in for the Unity engine (UnityEngine): the legacy Animation component as named clips with clocks (nothing moves).
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AnimationState {
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		internal bool loop, playing;
	}

	public sealed class Animation : Behaviour {
		Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

		/// <summary>Host API: adds (or replaces) a clip of the given length in seconds.</summary>
		public void AddClip(string name, float length, bool loop = false) {
			clips[name] = new AnimationState { name = name, length = length, loop = loop };
		}

		public AnimationState this[string name] { get { clips.TryGetValue(name, out AnimationState s); return s; } }

		public bool isPlaying { get { foreach (AnimationState s in clips.Values) if (s.playing) return true; return false; } }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

		/// <summary>Stops every other clip and plays this one, from the start unless it is already playing; false when there is no such clip.</summary>
		public bool Play(string name) {
			AnimationState s = this[name];
			if (s == null) return false;
			float time = s.playing ? s.time : 0f;
			Stop();
			s.playing = true;
			s.time = time;
			return true;
		}

		public void Stop() { foreach (AnimationState s in clips.Values) { s.playing = false; s.time = 0f; } }

		internal override void EngineUpdate() {
			foreach (AnimationState s in clips.Values) {
				if (!s.playing) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.loop) { if (s.length > 0f) s.time %= s.length; }
				else if (s.time >= s.length || s.time < 0f) { s.playing = false; s.time = 0f; }
			}
		}

		internal override void AfterClone() {
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in clips.Values)
				copy[s.name] = new AnimationState { name = s.name, length = s.length, speed = s.speed, time = s.time, loop = s.loop, playing = s.playing };
			clips = copy;
		}
	}
}
