// Stand-in for the ManagedSteam wrapper of the Steam client library. Whether a client runs and its
// game language come from the environment: STEAM_STUB_RUNNING=1, STEAM_STUB_LANGUAGE=german
// (Steam API language names; english when unset).
using System;
using System.Collections.Generic;

namespace ManagedSteam {
	public class Steam {
		/// <summary>
		/// Starts the client connection; null when no client runs.
		/// </summary>
		public static Steam Initialize() {
			if (Environment.GetEnvironmentVariable("STEAM_STUB_RUNNING") != "1") {
				return null;
			}
			string language = Environment.GetEnvironmentVariable("STEAM_STUB_LANGUAGE");
			return new Steam(new SteamApps(string.IsNullOrEmpty(language) ? "english" : language));
		}

		private Steam(SteamApps apps) {
			Apps = apps;
		}

		public SteamApps Apps { get; private set; }

		/// <summary>
		/// Achievements set so far, in order.
		/// </summary>
		public readonly List<string> achievements = new List<string>();

		public void SetAchievement(string id) {
			if (!achievements.Contains(id)) {
				achievements.Add(id);
			}
			Console.WriteLine("Steam: achievement set: " + id);
		}
	}

	public class SteamApps {
		private readonly string m_language;

		internal SteamApps(string language) {
			m_language = language;
		}

		public string GetCurrentGameLanguage() {
			return m_language;
		}
	}
}
