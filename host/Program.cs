using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the engine's part of loading a scene and running its frames under the stand-in.
///   startup                 runs as a built game from the start-up scene until the main menu is asked for
///   level N [seconds]       runs level N (1..15) as the editor does when MainGame is started directly
/// </summary>
public static class Program {

	const float Fps = 60f;

	public static int Main(string[] args) {
		Scenes.Register();
		if (args.Length >= 1 && args[0] == "startup") {
			Application.isEditor = false;
			Engine.LoadScene(Scenes.StartUpScene);
			bool videoShown = false;
			for (int frame = 1; !Scenes.mainMenuRequested && frame < 600 * Fps; frame++) {
				Engine.RunFrame(1f / Fps);
				if (!videoShown && GameObject.Find("VideoPlane") != null) {
					videoShown = true;
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}s] video plane shown, intro movie playing", frame / Fps));
				}
			}
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}s] movie ended", Time.time));
			return 0;
		}
		int level;
		if (args.Length >= 2 && args[0] == "level" && int.TryParse(args[1], out level) && level >= 1 && level <= 15) {
			float seconds = args.Length >= 3 ? float.Parse(args[2], CultureInfo.InvariantCulture) : 10f;
			Application.isEditor = true;
			Scenes.editorLevel = (MainGame.Level)(level - 1);
			Engine.LoadScene(GameGlobals.LevelMainGame);
			for (int frame = 1; frame <= seconds * Fps && !Scenes.mainMenuRequested; frame++) {
				Engine.RunFrame(1f / Fps);
				if (frame % (int)Fps == 0) {
					PrintState(frame / Fps);
				}
			}
			return 0;
		}
		Console.Error.WriteLine("usage: startup | level N [seconds]");
		return 2;
	}

	static void PrintState(float time) {
		HudDisplay hud = GameGlobals.hudDisplay;
		UITexture loading = hud.transform.Find("LoadingScreen/plane").GetComponent<UITexture>();
		string line = string.Format(CultureInfo.InvariantCulture, "[{0,4:0}s] {1,-17} clock {2}  cows {3}  loading alpha {4:0.00}",
			time, GameGlobals.mainGameState, hud.gameTime, hud.cowCount, loading.gameObject.activeInHierarchy ? loading.color.a : 0f);
		if (hud.showQuestText) {
			line += "  quest: " + hud.questText;
		}
		Console.WriteLine(line);
	}
}
