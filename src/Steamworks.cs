using UnityEngine;
using ManagedSteam;

/// <summary>
/// The game's link to the Steam client, made once on first use. SteamInterface is null when no
/// client runs; achievements are then skipped.
/// </summary>
public class Steamworks {
	private static Steamworks s_instance;

	public static Steamworks instance {
		get {
			if (s_instance == null) {
				s_instance = new Steamworks();
			}
			return s_instance;
		}
	}

	public Steam SteamInterface { get; private set; }

	private Steamworks() {
		SteamInterface = Steam.Initialize();
		Debug.Log(SteamInterface != null ? "Steam client started." : "No Steam client running.");
	}

	public void SetAchievement(string id) {
		if (SteamInterface == null) {
			return;
		}
		SteamInterface.SetAchievement(id);
	}
}
