/*
 * Registers builder delegates with Engine under the scene names the scripts load, and each builder
 * creates, purely in code, the named GameObjects and components those scripts look up. Register
 * must run before Engine.LoadScene is asked for any of these names, or the load throws.
 * Engine.LoadScene destroys every object, then runs the builder while building is set, so Awake
 * and OnEnable of every component added here wait until the whole scene exists. BuildMainGame lays
 * out a 100 by 100 meadow of four pastures and then calls the HUD, pause menu, level controller
 * and audio builders in that order.
 */
using UnityEngine;

/// <summary>
/// The engine's part of the game: builds, in code, the scenes that the scripts load by name, with the
/// objects they look up (plainest form; nothing is drawn). Tests reuse it.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Name under which BuildStartUp is registered; the other three scene names come from
	/// GameGlobals.
	/// </summary>
	public const string StartUpScene = "StartUp";

	/// <summary>The level a MainGame scene started directly (as in the editor) begins with.</summary>
	public static MainGame.Level editorLevel = MainGame.Level.Level_01;

	/// <summary>Set when the main menu, which is not part of this code, is asked for.</summary>
	public static bool mainMenuRequested;

	/// <summary>
	/// Calling it again replaces the builders, since Engine keeps one builder per name. The
	/// MainMenu entry creates no objects, so loading it leaves an empty scene after the usual
	/// destroy-all.
	/// </summary>
	public static void Register() {
		Register(StartUpScene, BuildStartUp);
		Register(GameGlobals.LevelMainGame, BuildMainGame);
		Register(GameGlobals.LevelOuttro, () => Make("Outtro").AddComponent<HudDisplayOuttro>());
		Register(GameGlobals.LevelMainMenu, () => {
			mainMenuRequested = true;
			Debug.Log("Main menu asked for; the main menu is not part of this code.");
		});
	}

	/// <summary>
	/// Wraps the builder so every load logs its scene name before any object is made.
	/// </summary>
	static void Register(string name, System.Action build) {
		Engine.RegisterScene(name, () => {
			Debug.Log("Loading scene " + name);
			build();
		});
	}

	/// <summary>
	/// position is the world position, so x, y and z are world coordinates even for a child; a
	/// caller that passes the parent's own coordinates, as for Flashlight under the camera at (50,
	/// 1.7, 50), gets a child with zero local offset.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Creates a child called name under parent at world position (0, 0, 0) and returns only the
	/// new component, so its fields can be set in one expression.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component {
		return Make(name, parent).AddComponent<T>();
	}

	static void BuildStartUp() {
		Make("VideoPlane");
		GameObject start = Make("StartUp");
		// 3 * 8000 samples at 8000 Hz on one channel make a 3 second clip, the same length as the
		// movie duration set below.
		start.AddComponent<AudioSource>().clip = AudioClip.Create("intro", 3 * 8000, 1, 8000, false);
		StartUp startUp = start.AddComponent<StartUp>();
		startUp.volume = 1f;
		startUp.movieTexture = new MovieTexture();
		startUp.movieTexture.duration = 3f;
	}

	/// <summary>Four pastures, one per quarter of a 100 x 100 meadow, with a 10 m lane between them.</summary>
	static GameGlobals.Weide PastureAt(float x, float z) {
		// The lane is every point within 5 m of x = 50 or z = 50. Elsewhere the index is 1, plus 1
		// when x >= 50, plus 2 when z >= 50: (75, 25) gives 2, WEIDE2, and (25, 75) gives 3,
		// WEIDE3; this relies on the Weide values 0 to 4.
		if (Mathf.Abs(x - 50) < 5 || Mathf.Abs(z - 50) < 5) return GameGlobals.Weide.NONE;
		return (GameGlobals.Weide)(1 + (x < 50 ? 0 : 1) + (z < 50 ? 0 : 2));
	}

	/// <summary>
	/// Row i - 1 is the centre of pasture i as PastureAt numbers them; row 1, (75, 25), lies in
	/// WEIDE2.
	/// </summary>
	static readonly float[,] pastureCentres = { { 25, 25 }, { 75, 25 }, { 25, 75 }, { 75, 75 } };

	static void BuildMainGame() {
		// The camera starts 1.7 m above the meadow centre.
		GameObject cam = Make("MainCamera", null, 50, 1.7f, 50);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<MainCamera>();
		cam.AddComponent<AmbientObscurance>();
		cam.AddComponent<AntialiasingAsPostEffect>();
		cam.AddComponent<Vignetting>();
		cam.AddComponent<LensDirtiness>();
		cam.AddComponent<CameraFreeflight>();
		cam.AddComponent<CameraInside>();
		cam.AddComponent<MotionBlur>();
		// The Null holder and the Flashlight are both placed at the camera's own position, so each
		// sits at zero offset from its parent.
		GameObject flashlight = Make("Flashlight", Make("Null", cam.transform, 50, 1.7f, 50).transform, 50, 1.7f, 50);
		flashlight.AddComponent<Light>().intensity = 2f;
		flashlight.AddComponent<Flashlight>();
		Add<Light>("playerAmbientLight", cam.transform).intensity = 0.5f;

		GameObject main = Make("Main");
		main.AddComponent<MainGame>().currentLevel = editorLevel;
		RoomInfo roomInfo = main.AddComponent<RoomInfo>();
		roomInfo.xMax = 100;
		roomInfo.zMax = 100;
		// Each 20 x 20 map covers the 100 x 100 m room, so one pixel spans 5 m.
		roomInfo.undergroundMap = new Texture2D(20, 20);
		roomInfo.weidenInfoMap = new Texture2D(20, 20);
		for (int px = 0; px < 20; px++) {
			for (int py = 0; py < 20; py++) {
				// RoomInfo reads the maps mirrored in x and flipped in z; this is the inverse.
				float x = 100 - (px + 0.5f) * 5;
				// For px = 0, py = 0 the cell centre is x = 100 - 2.5 = 97.5, z = 19.5 * 5 = 97.5;
				// px = 19, py = 19 gives x = 2.5, z = 2.5.
				float z = (19 - py + 0.5f) * 5;
				roomInfo.undergroundMap.SetPixel(px, py, new Color(0, 0, 0, 112 / 255f));
				// The pasture number goes into alpha in steps of 4/255: a WEIDE3 cell gets 12/255
				// and a lane cell 0.
				roomInfo.weidenInfoMap.SetPixel(px, py, new Color(0, 0, 0, 4 * (int)PastureAt(x, z) / 255f));
			}
		}

		GameObject player = Make("Player", null, 50, 0, 50);
		player.AddComponent<WhereIsObjectToPlayer>();
		player.AddComponent<CharacterController>();
		player.AddComponent<CharacterMotor>();
		player.AddComponent<FPSInputController>();
		// The eight reference markers start at the player's own position, so each has zero local
		// offset.
		foreach (string reference in new[] { "refLeft", "refRight", "refFront", "refBack", "refBackLeft", "refBackRight", "refFrontLeft", "refFrontRight" }) {
			Make(reference, player.transform, 50, 0, 50);
		}
		GameObject moon = Make("MoonLight");
		moon.AddComponent<Light>().intensity = 0.4f;
		RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.3f);

		BuildHud();
		BuildPauseMenu();
		BuildLevelController();
		BuildAudio();

		// The level's actors.
		Transform ratGroup = Make("RatGroup").transform;
		Transform wayPoints = Make("ratWayPoints", ratGroup).transform;
		for (int i = 0; i < 4; i++) {
			// i % 2 picks x and i / 2 picks z, giving the square (48, 48), (52, 48), (48, 52),
			// (52, 52) around the meadow centre.
			Make("wayPoint" + i, wayPoints, 48 + 4 * (i % 2), 0, 48 + 4 * (i / 2));
		}
		GameObject rat = Make("rat", ratGroup, 50, 0, 48);
		rat.AddComponent<NavMeshAgent>();
		rat.AddComponent<Animation>().AddClip("run", 0.5f, true);
		rat.AddComponent<RatController>();
		GameObject sam = Make("Sam", null, 52, 0, 50);
		// The animated sam object sits at the same point as its Sam parent, so it has no local
		// offset.
		Animation samAnimation = Make("sam", sam.transform, 52, 0, 50).AddComponent<Animation>();
		samAnimation.AddClip("idle", 2f);
		samAnimation.AddClip("walk_inplace", 1f);
		samAnimation.AddClip("run_inplace", 0.6f);
		samAnimation.AddClip("talk", 1.5f);
		sam.AddComponent<SamController>();
		GameObject owl = Make("Owls");
		// The owl markers sit 8 m up at two opposite corners of the meadow.
		Make("owlMarker1", owl.transform, 10, 8, 10);
		Make("owlMarker2", owl.transform, 90, 8, 90);
		owl.AddComponent<RandomSoundOwl>();
		GameObject foliage = Make("Foliage");
		Make("foliageMarker1", foliage.transform, 45, 0, 60);
		Make("foliageMarker2", foliage.transform, 55, 0, 40);
		foliage.AddComponent<RandomSoundFoliageMove>();
	}

	static void BuildHud() {
		// The UI objects are empty placeholders identified only by name and parent; HudDisplay
		// goes on UIRoot last, after all of them exist.
		GameObject ui = Make("UIRoot");
		Transform root = ui.transform;
		Add<UITexture>("gameOver", Make("GameOverScreen", root).transform);
		Add<UITexture>("plane", Make("LoadingScreen", root).transform);
		Add<UITexture>("fadeplane", Make("ScreenFader", root).transform);
		// Both fader planes are named fadeplane; GameObject.Find scans in creation order, so a
		// bare name finds ScreenFader's plane, and ScreenFlash's needs the path
		// ScreenFlash/fadeplane.
		Add<UITexture>("fadeplane", Make("ScreenFlash", root).transform);
		Add<UILabel>("timer", Make("AnchorTimer", root).transform);
		Add<UILabel>("counter", Make("AnchorCowCount", root).transform);
		Add<UILabel>("levelcount", Make("AnchorLevel", root).transform);
		Add<UITexture>("hands", Make("AnchorHands", root).transform);
		Transform flashlight = Make("AnchorFlashlight", root).transform;
		Make("flashlight_off", flashlight);
		Make("flashlight_on", flashlight);
		Add<UITexture>("fly", Make("AnchorShockFly", root).transform);
		Add<UILabel>("questText", Make("AnchorQuesttext", root).transform);
		Transform gates = Make("AnchorGatter", root).transform;
		// Makes gatter2_open and gatter2_closed through gatter4_closed: three gates, numbered from
		// 2.
		for (int i = 2; i <= 4; i++) {
			Make("gatter" + i + "_open", gates);
			Make("gatter" + i + "_closed", gates);
		}
		HudDisplay hud = ui.AddComponent<HudDisplay>();
		// Four blank 1 x 1 frames fill the fly animation array.
		hud.flyAnim = new Texture2D[4];
		for (int i = 0; i < hud.flyAnim.Length; i++) {
			hud.flyAnim[i] = new Texture2D(1, 1);
		}
	}

	static void BuildPauseMenu() {
		// Both dialogs hang under AnchorCenter, and IngameMenu goes on the root only after they
		// exist.
		GameObject pause = Make("UIRootPause");
		Transform center = Make("AnchorCenter", pause.transform).transform;
		GameObject pauseDialog = Make("PanelPauseDialog", center);
		pauseDialog.AddComponent<UIPanel>();
		pauseDialog.AddComponent<PauseDialog>();
		GameObject optionsDialog = Make("PanelOptionsDialog", center);
		optionsDialog.AddComponent<UIPanel>();
		optionsDialog.AddComponent<OptionsDialog>();
		Add<UILabel>("WarningQuality", optionsDialog.transform);
		pause.AddComponent<IngameMenu>();
	}

	static void BuildLevelController() {
		GameObject levelControllerObject = Make("LevelController");
		// Its Start sets the gates' locks, so it must run before theirs (which hide unlocked padlocks).
		levelControllerObject.AddComponent<LevelController>();
		// Engine calls Start in component creation order, so adding LevelController before any
		// Gatter below is what puts its Start first.
		Transform root = levelControllerObject.transform;
		for (int i = 1; i <= 15; i++) {
			// The "00" format gives level_01 to level_15.
			LevelInfo info = Add<LevelInfo>("level_" + i.ToString("00"), root);
			info.levelTimeMinutes = 5;
			// Later levels bring more cows, open meadows and faster dogs.
			info.levelCowCount = 4 + i;
			// kuhfladenActive holds on levels 3, 6, 9, 12 and 15, wildschweinActive on even
			// levels, gate 1 is closed on 5, 10 and 15, and gates 2, 3 and 4 are closed below
			// levels 4, 8 and 12.
			info.kuhfladenActive = i % 3 == 0;
			info.wildschweinActive = i % 2 == 0;
			info.gatter1Closed = i % 5 == 0;
			info.gatter2Closed = i < 4;
			info.gatter3Closed = i < 8;
			info.gatter4Closed = i < 12;
			// Level 1 gives chase speed 4 and repath time 2; level 15 gives 5.4 and 0.6.
			info.dogChaseSpeed = 4f + 0.1f * (i - 1);
			info.dogRepathTime = 2f - 0.1f * (i - 1);
		}
		for (int i = 1; i <= 4; i++) {
			float x = pastureCentres[i - 1, 0], z = pastureCentres[i - 1, 1];
			// Each gate stands on the lane side of its pasture.
			GameObject gate = Make("gatter_weide" + i, root, x < 50 ? 44 : 56, 0, z);
			Make("tuere", gate.transform, gate.transform.position.x, 0, z).AddComponent<HighlightableObject>();
			// kette hangs 1 m above the door, at the same x and z.
			Make("kette", gate.transform, gate.transform.position.x, 1, z);
			gate.AddComponent<Gatter>().gatterWeidenNumber = i;

			// Each dog starts at its pasture's centre.
			GameObject dog = Make("dog_weide_" + i, root, x, 0, z);
			Animation animation = dog.AddComponent<Animation>();
			animation.AddClip("sleep", 2f, true);
			animation.AddClip("standUp", 1f);
			animation.AddClip("run", 0.5f, true);
			animation.AddClip("lieDown", 1f);
			animation.AddClip("walk", 1f, true);
			dog.AddComponent<NavMeshAgent>();
			MIVEZOAudioSource snore = dog.AddComponent<MIVEZOAudioSource>();
			// 2 * 8000 samples at 8000 Hz make a 2 second clip, played in a loop.
			snore.soundFile = AudioClip.Create("dogSleep", 2 * 8000, 1, 8000, false);
			snore.loopSound = true;
			// Casting i maps 1 to WEIDE1 through 4 to WEIDE4.
			dog.AddComponent<DogController>().dogWeide = (GameGlobals.Weide)i;

			GameObject icon = Make("gatter_icon" + i, root);
			icon.AddComponent<Renderer>();
			icon.AddComponent<GatterIcon>();
		}
		Make("wildschwein", root, 20, 0, 50);
		GameObject cowpats = Make("kuhfladen", root);
		for (int i = 1; i <= 4; i++) {
			Transform pasture = Make("weide" + i, cowpats.transform).transform;
			for (int j = 0; j < 4; j++) {
				// Four cowpats per pasture at x = centre - 6, - 2, + 2, + 6 and 5 m past the
				// centre in z: pasture 1 gets x 19, 23, 27, 31 at z 30.
				Make("kuhfladen" + j, pasture, pastureCentres[i - 1, 0] - 6 + 4 * j, 0, pastureCentres[i - 1, 1] + 5).AddComponent<Renderer>();
			}
		}
		KuhfladenController kuhfladen = cowpats.AddComponent<KuhfladenController>();
		// One count per level, 15 entries, each 2.
		kuhfladen.levelKuhfladenCount = new int[15];
		for (int i = 0; i < 15; i++) {
			kuhfladen.levelKuhfladenCount[i] = 2;
		}
	}

	static void BuildAudio() {
		// _vocal and _vocalList are switched off during the build; since Engine only wakes active
		// objects, their scripts get no Awake until something activates them.
		GameObject audio = Make("MasterAudio");
		audio.AddComponent<MasterAudioController>();
		audio.AddComponent<BusControl>();
		audio.AddComponent<MusicManager>();
		audio.AddComponent<MasterAudio>();
		GameObject vocals = Make("VocalManager", audio.transform);
		GameObject vocal = Make("_vocal", vocals.transform);
		vocal.AddComponent<AudioSource>();
		vocal.AddComponent<VocalPlay>();
		vocal.SetActive(false);
		GameObject vocalList = Make("_vocalList", vocals.transform);
		vocalList.AddComponent<VocalListPlay>();
		vocalList.SetActive(false);
		// VocalManager is added only after both its children exist.
		VocalManager manager = vocals.AddComponent<VocalManager>();
		manager.vocalFilesPathDE = "Vocals/DE";
		manager.vocalFilesPathEN = "Vocals/EN";
		manager.vocalFilesPathFR = "Vocals/FR";
	}
}
