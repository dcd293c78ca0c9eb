// Stand-in for the Unity engine (UnityEngine): Resources.Load from the Resources folder shipped beside the program.
using System.IO;

namespace UnityEngine {
	public static class Resources {
		/// <summary>path + ".txt" gives a TextAsset, path + ".wav" an AudioClip; null where neither exists.</summary>
		public static Object Load(string path) {
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
			string name = Path.GetFileName(file);
			if (File.Exists(file + ".txt")) return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			if (File.Exists(file + ".wav")) return AudioClip.FromWav(name, File.ReadAllBytes(file + ".wav"));
			return null;
		}
	}
}
