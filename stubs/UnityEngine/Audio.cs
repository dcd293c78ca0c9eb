// Stand-in for the Unity engine (UnityEngine): audio clips, sources and the listener, as plain clocks (nothing is heard).
namespace UnityEngine {
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioClip : Object {
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int channels { get; internal set; }
		public int frequency { get; internal set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency,
				length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}

		/// <summary>Reads a RIFF/WAVE file's header: the length is the data chunk size over the byte rate.</summary>
		internal static AudioClip FromWav(string name, byte[] b) {
			int channels = 0, frequency = 0, byteRate = 0, blockAlign = 1, data = 0;
			for (int p = 12; p + 8 <= b.Length; ) {
				string id = System.Text.Encoding.ASCII.GetString(b, p, 4);
				int size = System.BitConverter.ToInt32(b, p + 4);
				if (id == "fmt ") {
					channels = System.BitConverter.ToInt16(b, p + 10);
					frequency = System.BitConverter.ToInt32(b, p + 12);
					byteRate = System.BitConverter.ToInt32(b, p + 16);
					blockAlign = System.Math.Max(1, (int)System.BitConverter.ToInt16(b, p + 20));
				} else if (id == "data") {
					data = size;
					break;
				}
				p += 8 + size + (size & 1);
			}
			return new AudioClip { name = name, channels = channels, frequency = frequency, samples = data / blockAlign,
				length = byteRate > 0 ? (float)data / byteRate : 0f };
		}
	}

	public sealed class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float panLevel { get; set; } = 1f;
		public float spread { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>Starts at time (0 after Stop; a time set before Play is kept), resumes after Pause,
		/// restarts a playing source. Without a clip nothing plays.</summary>
		public void Play() {
			if (clip == null) return;
			if (isPlaying) time = 0f;
			paused = false;
			isPlaying = true;
		}

		public void Stop() { isPlaying = paused = false; time = 0f; }

		public void Pause() {
			if (!isPlaying) return;
			isPlaying = false;
			paused = true;
		}

		bool paused;

		internal override void EngineUpdate() {
			if (!isPlaying || AudioListener.pause) return;
			if (clip == null) { Stop(); return; }
			time += Time.unscaledDeltaTime * pitch;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}

	public class AudioListener : Behaviour {
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}
}
