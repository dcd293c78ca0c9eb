// Stand-in for the Unity engine (UnityEngine): static services (Time, Input, Screen, Application, QualitySettings, RenderSettings, Debug, Random).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Time {
		// Frame time x timeScale; the fixed step inside FixedUpdate. Set by Engine.RunFrame.
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode {
		None, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Mouse0, Mouse1, Mouse2,
	}

	public static class Input {
		// Fed by the host through Engine.PressKey / Engine.SetAxis.
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool anyKeyDown => keysDown.Count > 0;
		/// <summary>
		/// An axis name that was never set reads as 0 here, where Unity throws an ArgumentException
		/// for an axis not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
	}

	public static class Screen {
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080 };
		public static bool showCursor { get; set; } = true;
		public static bool lockCursor { get; set; }
	}

	public enum SystemLanguage {
		Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hungarian, Italian,
		Japanese, Korean, Norwegian, Polish, Portuguese, Russian, Spanish, Swedish, Turkish, Unknown,
	}

	public static class Application {
		static string dataPath;

		public static bool isEditor { get; set; }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		// Defaults to ./GameData, created when first asked for.
		public static string persistentDataPath {
			get {
				string p = dataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "GameData");
				Directory.CreateDirectory(p);
				return p;
			}
			// Unity offers this path read-only; this stub adds a setter that redirects it.
			set { dataPath = value; }
		}
		// The scene registered under this name is loaded at the end of the current frame.
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
	}

	public static class QualitySettings {
		static int level = 2;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() => level;
	}

	public static class RenderSettings {
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Random {
		static System.Random rng = new System.Random();
		static int seedValue;

		public static int seed { get => seedValue; set { seedValue = value; rng = new System.Random(value); } }
		// 0..1, both ends included.
		public static float value => rng.Next(16777217) / 16777216f;
		public static float Range(float min, float max) => min + (max - min) * value;
		// max is excluded.
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
	}
}
