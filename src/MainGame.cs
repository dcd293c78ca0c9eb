/*
 * Sets up a level scene and then runs it as a per-frame state machine kept in
 * GameGlobals.mainGameState. Awake loads or restores settings and caches scene objects and
 * components into GameGlobals. It then leaves the level in INIT with the player disabled, the
 * loading screen opaque and master volume at zero. Update moves from INIT through FADE_IN to MAIN,
 * and from MAIN into PAUSE, the game-over chain, the exit chain or LEVEL_SUCCESS. During MAIN it
 * calls playerMainControl each frame to apply the player flags to movement, camera, health and
 * lights. The fade fields and delay are shared by several states and are reset whenever a sequence
 * starts.
 */
using UnityEngine;

public class MainGame : MonoBehaviour
{
	/// <summary>
	/// Fifteen entries, so casting gives indices 0 to 14; LEVEL_SUCCESS loads the outro once
	/// levelIndex reaches 15.
	/// </summary>
	public enum Level
	{
		Level_01,
		Level_02,
		Level_03,
		Level_04,
		Level_05,
		Level_06,
		Level_07,
		Level_08,
		Level_09,
		Level_10,
		Level_11,
		Level_12,
		Level_13,
		Level_14,
		Level_15,
	}

	/// <summary>
	/// Read only in the editor, and only when GameGlobals.levelIndex is still -1.
	/// </summary>
	public Level currentLevel;

	public bool DontShowHighlights = false;
	/// <summary>
	/// When false, playerMainControl forces the ambient light off every frame; when true, the
	/// ambient light is shown whenever the flashlight is off.
	/// </summary>
	public bool playerAmbientLightActive = true;

	/// <summary>
	/// Player builds always load settings; this flag only decides it inside the editor.
	/// </summary>
	public bool loadSettings = true;

	/// <summary>
	/// These inspector mirrors are overwritten at the end of every Update and are not read back.
	/// </summary>
	public int debugLevelIndex;
	public GameGlobals.MainGameState debugGameState;

	/// <summary>
	/// Countdown shared by GAME_OVER, which starts it at 15.5 seconds, and GAME_OVER_FADEOUT, which
	/// restarts it at 1.
	/// </summary>
	private float delay;

	public float batteryPower = 1.0f;

	public Steamworks steamworks;
	
	private void Awake()
	{
		if (!Application.isEditor || loadSettings)
		{
			// If loading fails, defaults are restored and written out so the next start finds a
			// settings file.
			if (!Settings.Load())
			{
				Settings.Restore();
				Settings.Save();
			}
		}

		// Example: with currentLevel set to Level_03 in the inspector, levelIndex becomes 2.
		if (Application.isEditor && GameGlobals.levelIndex == -1)
		{
			GameGlobals.levelIndex = (int)currentLevel;
		}

		if (!Application.isEditor)
		{
			QualitySettings.SetQualityLevel((int)Settings.graphicsQuality);
		}

		Settings.SetLanguage(Settings.language);

		steamworks = Steamworks.instance;
		setInitsForNewGame();
		
		GameGlobals.flashlightCollected = true;
		GameGlobals.health = 1.0f;
		
		batteryPower = 1.0f;

		if (Application.isEditor)
		{
			Screen.showCursor = true;
			Screen.lockCursor = false;
		}
		else
		{
			Screen.showCursor = false;
			Screen.lockCursor = true;
		}

		
		// These lookups need objects with exactly these names and child paths; a missing one
		// leaves null and the next dereference throws.
		GameGlobals.mainCamera = GameObject.Find("MainCamera");
		GameGlobals.mainCameraTransform = GameGlobals.mainCamera.transform;
		GameGlobals.mainGame = gameObject.GetComponent<MainGame>();
		GameGlobals.weatherController = null;
		
		GameGlobals.main = GameObject.Find("Main");
		GameGlobals.player = GameObject.Find("Player");
		GameGlobals.playerRefPosLeft = GameGlobals.player.transform.Find("refLeft");
		GameGlobals.playerRefPosRight = GameGlobals.player.transform.Find("refRight");
		GameGlobals.playerRefPosFront = GameGlobals.player.transform.Find("refFront");
		GameGlobals.playerRefPosBack = GameGlobals.player.transform.Find("refBack");
		GameGlobals.playerRefPosBackLeft = GameGlobals.player.transform.Find("refBackLeft");
		GameGlobals.playerRefPosBackRight = GameGlobals.player.transform.Find("refBackRight");
		GameGlobals.playerRefPosFrontLeft = GameGlobals.player.transform.Find("refFrontLeft");
		GameGlobals.playerRefPosFrontRight = GameGlobals.player.transform.Find("refFrontRight");
		GameGlobals.whereIsObjectToPlayer = GameGlobals.player.GetComponent<WhereIsObjectToPlayer>();
		GameGlobals.playerCharacterController = GameGlobals.player.GetComponent<CharacterController>();
		GameGlobals.playerCharacterMotor = GameGlobals.player.GetComponent<CharacterMotor>();
		GameGlobals.uiRoot = GameObject.Find("UIRoot");
		GameGlobals.uiRootPause = GameObject.Find("UIRootPause");
		GameGlobals.ingameMenu = GameGlobals.uiRootPause.GetComponent<IngameMenu>();
		GameGlobals.hudDisplay = GameGlobals.uiRoot.GetComponent<HudDisplay>();
		GameGlobals.flashlight = GameGlobals.mainCameraTransform.Find("Null/Flashlight").gameObject;
		GameGlobals.roomInfo = gameObject.GetComponent<RoomInfo>();
		GameGlobals.levelController = GameObject.Find("LevelController").GetComponent<LevelController>();
		// The light is activated here so its inspector intensity can be read below as the fade-in
		// ceiling.
		playerAmbientLight = GameGlobals.mainCamera.transform.Find("playerAmbientLight").gameObject;
		playerAmbientLight.SetActive(true);
		GameGlobals.disablePause = false;
		GameGlobals.globalBrightnessOverwrite = 1.0f;

		// The original moon intensity is stored so brightness scaling always starts from it and
		// does not compound from frame to frame.
		moonLight = GameObject.Find("MoonLight").GetComponent<Light>();
		moonLightIntensity = moonLight.intensity;

		GameGlobals.levelDone = false;
		
		GameGlobals.postEffectSSAO = GameGlobals.mainCamera.GetComponent<AmbientObscurance>();
		GameGlobals.postEffectAA = GameGlobals.mainCamera.GetComponent<AntialiasingAsPostEffect>();
		GameGlobals.postEffectVignetting = GameGlobals.mainCamera.GetComponent<Vignetting>();
		GameGlobals.lensDirtiness = GameGlobals.mainCamera.GetComponent<LensDirtiness>();
		GameGlobals.cameraFreeflight = GameGlobals.mainCamera.GetComponent<CameraFreeflight>();
		GameGlobals.cameraInside = GameGlobals.mainCamera.GetComponent<CameraInside>();
		GameGlobals.motionBlur = GameGlobals.mainCamera.GetComponent<MotionBlur>();

		// Starts silent; the FADE_IN branch raises master volume as the loading screen clears.
		MasterAudio.masterAudioController.masterVolume = 0.0f;

		GameGlobals.mainGameState = GameGlobals.MainGameState.INIT;
		GameGlobals.hudDisplay.showLoadingScreen = true;
		GameGlobals.hudDisplay.loadingScreenFadeValue = 1.0f;
		GameGlobals.cameraInside.enabled = false;
		GameGlobals.cameraFreeflight.enabled = false;
		GameGlobals.flashlightActive = false;
		GameGlobals.flashlight.SetActive(false);
		GameGlobals.uiRoot.SetActive(true);
		GameGlobals.uiRootPause.SetActive(false);
		// Deactivates the player object until FADE_IN switches to LAUFEN.
		setPlayerMode(GameGlobals.PlayerMode.NONE);
		GameGlobals.playerCharacterMotor.enabled = false;
		GameGlobals.playerCharacterController.enabled = false;
		GameGlobals.playerRunning = false;
		GameGlobals.playerJumping = false;
		GameGlobals.playerTalking = false;
		GameGlobals.playerCantMove = false;
		GameGlobals.playerDisabled = true;
		GameGlobals.playerUnderPressure = false;

		GameGlobals.flashlightDistortion = false;

		ambientLightIntens = playerAmbientLight.light.intensity;
		playerAmbientLightMax = playerAmbientLight.light.intensity;

		GameGlobals.health = 1.0f;

		// Base ambient colour captured once, for the same reason as moonLightIntensity.
		ambientColor = RenderSettings.ambientLight;

		Savegames.Initialize();
		// The current level index is saved each time a level scene starts.
		Savegames.Save(GameGlobals.levelIndex);
		
		Debug.Log("-------------------------------------------");
		Debug.Log("Level = " + GameGlobals.levelIndex);
		Debug.Log("-------------------------------------------");
	}

	private void setInitsForNewGame()
	{
		GameGlobals.health = 1.0f;
		GameGlobals.flashlightCollected = true;
	}

	private void setPlayerMode(GameGlobals.PlayerMode newPlayerMode)
	{
		// The LAUFEN and FREEFLIGHT branches are skipped when GameGlobals.playerMode already holds
		// that mode. NONE is applied every time. This method does not write GameGlobals.playerMode
		// itself.
		if (newPlayerMode == GameGlobals.PlayerMode.LAUFEN && GameGlobals.playerMode != GameGlobals.PlayerMode.LAUFEN)
		{
			GameGlobals.player.SetActive(true);
			GameGlobals.cameraFreeflight.enabled = false;
		}
		else if (newPlayerMode == GameGlobals.PlayerMode.FREEFLIGHT && GameGlobals.playerMode != GameGlobals.PlayerMode.FREEFLIGHT)
		{
			GameGlobals.player.SetActive(false);
			GameGlobals.cameraFreeflight.enabled = true;
		}
		else if (newPlayerMode == GameGlobals.PlayerMode.NONE)
		{
			GameGlobals.player.SetActive(false);
			GameGlobals.cameraFreeflight.enabled = false;
		}
	}

	/// <summary>
	/// Runs only from the MAIN branch of Update, once per frame, after that frame's state checks.
	/// </summary>
	private void playerMainControl()
	{
		// playerDisabled switches both components. playerCantMove below then turns off only the
		// motor, so the controller can stay enabled while movement is frozen.
		if (GameGlobals.playerDisabled)
		{
			GameGlobals.playerCharacterMotor.enabled = false;
			GameGlobals.playerCharacterController.enabled = false;
		}
		else
		{
			GameGlobals.playerCharacterMotor.enabled = true;
			GameGlobals.playerCharacterController.enabled = true;
		}

		if (GameGlobals.playerCantMove)
		{
			GameGlobals.playerCharacterMotor.enabled = false;
		}
		else if (!GameGlobals.playerUnderPressure && !GameGlobals.cameraInside.enabled)
		{
			GameGlobals.motionBlur.enabled = false;

			GameGlobals.mainCamera.camera.fieldOfView = 60.0f;
		}

		// Field of view grows with pressure. Example: playerPressureValue 0.4 gives 60 + 20 = 80
		// normally, or 70 + 20 = 90 with cameraInside enabled. Without pressure, blur and 60 are
		// restored unless cameraInside is enabled, which leaves the field of view as it is.
		if (GameGlobals.playerUnderPressure)
		{
			if (GameGlobals.cameraInside.enabled)
			{
				GameGlobals.motionBlur.enabled = true;
				GameGlobals.motionBlur.blurAmount = GameGlobals.playerPressureValue;

				GameGlobals.mainCamera.camera.fieldOfView = 70.0f + (GameGlobals.playerPressureValue * 50.0f);
			}
			else
			{
				GameGlobals.motionBlur.enabled = true;
				GameGlobals.motionBlur.blurAmount = GameGlobals.playerPressureValue;

				GameGlobals.mainCamera.camera.fieldOfView = 60.0f + (GameGlobals.playerPressureValue * 50.0f);
			}
		}
		else if (!GameGlobals.playerCantMove && !GameGlobals.cameraInside.enabled)
		{
			GameGlobals.motionBlur.enabled = false;

			GameGlobals.mainCamera.camera.fieldOfView = 60.0f;
		}

		if (!GameGlobals.playerRunning && !GameGlobals.playerUnderPressure)
		{
			// Regenerates 0.0005 per second while walking calmly, so a full refill from zero takes
			// 2000 seconds; it is clamped at 1.
			GameGlobals.health += Time.deltaTime * 0.0005f;
			if (GameGlobals.health >= 1.0f)
			{
				GameGlobals.health = 1.0f;
			}
		}
		
		if (GameGlobals.flashlightCollected)
		{
			// The sound is chosen from the state before the toggle, so switching on plays
			// "flashlightSwitchOn".
			if (Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.Mouse1))
			{
				if (GameGlobals.flashlightActive == false)
				{
					MasterAudio.sound2DPlay("flashlightSwitchOn", 1.0f, 0.0f);
				}
				else
				{
					MasterAudio.sound2DPlay("flashlightSwitchOff", 1.0f, 0.0f);
				}

				GameGlobals.flashlightActive = !GameGlobals.flashlightActive;
				GameGlobals.flashlight.SetActive(GameGlobals.flashlightActive);

				if (playerAmbientLightActive)
				{
					playerAmbientLight.SetActive(!GameGlobals.flashlightActive);
				}
			}
		}

		if (!playerAmbientLightActive)
		{
			playerAmbientLight.SetActive(false);
		}

		// Fades up at 0.125 per second to the stored maximum. Example: a maximum of 0.5 takes 4
		// seconds. Switching off drops it to 0 at once, so each reactivation fades in again from
		// dark.
		if (playerAmbientLight.activeInHierarchy)
		{
			ambientLightIntens += Time.deltaTime * 0.125f;
			if (ambientLightIntens >= playerAmbientLightMax)
			{
				ambientLightIntens = playerAmbientLightMax;
			}
		}
		else
		{
			ambientLightIntens = 0.0f;
		}
		
		playerAmbientLight.light.intensity = ambientLightIntens * GameGlobals.globalBrightnessOverwrite;

		// Running raises the forward speed from 2 to 5 and the backward and sideways speeds from 1
		// to 2.5. Jumping stays enabled in both cases.
		if (GameGlobals.playerRunning)
		{
			GameGlobals.playerCharacterMotor.movement.maxForwardSpeed = 5.0f;
			GameGlobals.playerCharacterMotor.movement.maxBackwardsSpeed = 2.5f;
			GameGlobals.playerCharacterMotor.movement.maxSidewaysSpeed = 2.5f;
			GameGlobals.playerCharacterMotor.jumping.enabled = true;
		}
		else
		{
			GameGlobals.playerCharacterMotor.movement.maxForwardSpeed = 2.0f;
			GameGlobals.playerCharacterMotor.movement.maxBackwardsSpeed = 1.0f;
			GameGlobals.playerCharacterMotor.movement.maxSidewaysSpeed = 1.0f;
			GameGlobals.playerCharacterMotor.jumping.enabled = true;
		}
	}

	/// <summary>
	/// Called at the start of every Update, including while paused, so a brightness change applies
	/// at once. Example: brightness 0.5 halves the base ambient colour and the base moon intensity.
	/// </summary>
	private void SetGlobalLightIntensity()
	{
		RenderSettings.ambientLight = new Color(ambientColor.r * Settings.brightness, ambientColor.g * Settings.brightness, ambientColor.b * Settings.brightness);

		moonLight.intensity = moonLightIntensity * Settings.brightness;
	}

	/// <summary>
	/// Captured when pausing and restored on Continue, so a player disabled by a scene is not
	/// re-enabled by leaving the menu.
	/// </summary>
	private bool playerWasDisabledBeforePause;

	/// <summary>
	/// Regaining focus relocks and hides the cursor in builds, but not while paused, where the menu
	/// needs a free cursor.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if(!focus)
			return;
		if(Application.isEditor)
			return;
		if(GameGlobals.mainGameState == GameGlobals.MainGameState.PAUSE)
			return;

		Screen.showCursor = false;
		Screen.lockCursor = true;
	}
    
	private void Update()
	{
		SetGlobalLightIntensity();
		if (GameGlobals.mainGameState == GameGlobals.MainGameState.PAUSE)
		{
			IngameMenu.ExitCode code;
			
			// Nothing happens until the menu reports a result, so the game stays paused across
			// frames.
			if (GameGlobals.ingameMenu.GetExitCode(out code))
			{
				if (code == IngameMenu.ExitCode.Continue)
				{
					GameGlobals.playerDisabled = playerWasDisabledBeforePause;

					GameGlobals.mainGameState = GameGlobals.MainGameState.MAIN;

					GameGlobals.uiRootPause.SetActive(false);
					GameGlobals.uiRoot.SetActive(true);

					// Pausing set timeScale to 0, and every timer here uses deltaTime, so this
					// resumes all of them.
					Time.timeScale = 1.0f;

					GameGlobals.player.SetActive(true);
					AudioListener.pause = false;

					if (Application.isEditor)
					{
						Screen.showCursor = true;
						Screen.lockCursor = false;
					}
					else
					{
						Screen.showCursor = false;
						Screen.lockCursor = true;
					}
				}
				else if (code == IngameMenu.ExitCode.Quit)
				{
					// Quit does not reactivate the player; the exit chain fades to black and loads
					// the main menu.
					GameGlobals.playerDisabled = false;
					
					GameGlobals.mainGameState = GameGlobals.MainGameState.EXIT_INIT;

					GameGlobals.uiRootPause.SetActive(false);
					GameGlobals.uiRoot.SetActive(true);

					Time.timeScale = 1.0f;

					AudioListener.pause = false;
					
					if (Application.isEditor)
					{
						Screen.showCursor = true;
						Screen.lockCursor = false;
					}
					else
					{
						Screen.showCursor = false;
						Screen.lockCursor = true;
					}
				}
			}
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.INIT)
		{
			musicVolumeBuffer = MasterAudio.masterAudioController.musicMasterVolume;
			setPlayerMode(GameGlobals.PlayerMode.NONE);
			// Fade-in has two phases. Phase 0 holds the opaque loading screen for fadeTimer
			// seconds. Phase 1 activates the player and lowers fadeValue from 1 to 0 at one unit
			// per second, raising master volume by the same amount.
			fadeTimer = 1.0f;		//wait one second
			fadeMode = 0;
			fadeValue = 1.0f;
			GameGlobals.hudDisplay.showLoadingScreen = true;
			GameGlobals.hudDisplay.loadingScreenFadeValue = fadeValue;
			GameGlobals.mainGameState = GameGlobals.MainGameState.FADE_IN;
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.FADE_IN)
		{
			if (fadeMode == 0)
			{
				fadeTimer -= Time.deltaTime;
				if (fadeTimer <= 0.0f)
				{
					// The player is activated while the screen is still covered, so it is already
					// in place when the fade reveals it.
					setPlayerMode(GameGlobals.PlayerMode.LAUFEN);
					fadeMode = 1;
				}
			}
			else if (fadeMode == 1)
			{
				fadeValue -= Time.deltaTime;
				if (fadeValue <= 0.0f)
				{
					fadeValue = 0.0f;
					fadeMode = 2;
					fadeTimer = 2.0f;					
					GameGlobals.hudDisplay.showLoadingScreen = false;
					GameGlobals.mainGameState = GameGlobals.MainGameState.MAIN;
					MasterAudio.sound2DPlay("levelInit",1.0f,0.0f);

					// Control is handed over only once the loading screen is fully clear.
					GameGlobals.playerCantMove = false;
					GameGlobals.playerDisabled = false;
				}

				GameGlobals.hudDisplay.loadingScreenFadeValue = fadeValue;
				MasterAudio.masterAudioController.masterVolume = 1.0f - fadeValue;
			}
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.MAIN)
		{
			// If levelDone and near-zero health occur in the same frame, the later game-over block
			// sets the state last, so game over wins.
			if (GameGlobals.levelDone)
			{
				GameGlobals.player.GetComponent<FPSInputController>().enabled = false;
				GameGlobals.player.GetComponent<CharacterMotor>().enabled = false;
				GameGlobals.player.SetActive(false);
				GameGlobals.mainGameState = GameGlobals.MainGameState.LEVEL_SUCCESS;

				GameGlobals.hudDisplay.loadingScreenFadeValue = 0.0f;
				GameGlobals.hudDisplay.showLoadingScreen = true;
				MasterAudio.musicStopAll();
				MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_11, 1.0f, 0.0f, false);
				// Resets fadeValue so the LEVEL_SUCCESS fade starts from a transparent screen.
				fadeValue = 0.0f;
			}

			// Compared against 0.005 rather than 0, so a tiny leftover health value still counts
			// as death.
			if (GameGlobals.health <= 0.005f)
			{
				GameGlobals.player.GetComponent<FPSInputController>().enabled = false;
				GameGlobals.player.GetComponent<CharacterMotor>().enabled = false;
				GameGlobals.player.SetActive(false);
				GameGlobals.mainGameState = GameGlobals.MainGameState.INIT_GAME_OVER;
				GameGlobals.hudDisplay.screenFlashValue = 1.0f;
				GameGlobals.hudDisplay.showScreenFlash = true;
				GameGlobals.hudDisplay.gameOverValue = 0.0f;
				GameGlobals.hudDisplay.showGameOver = true;
				MasterAudio.musicStopAll();
				MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_10, 1.0f, 0.0f, false);
			}

			if (!GameGlobals.disablePause && Input.GetKeyDown(KeyCode.Escape))
			{
				playerWasDisabledBeforePause = GameGlobals.playerDisabled;
				GameGlobals.playerDisabled = true;
				GameGlobals.mainGameState = GameGlobals.MainGameState.PAUSE;
				GameGlobals.uiRootPause.SetActive(true);
				GameGlobals.uiRoot.SetActive(false);

				GameGlobals.player.SetActive(false);
				Screen.showCursor = true;
				Screen.lockCursor = false;
				// With timeScale at 0, deltaTime-based fades, regeneration and countdowns all stop
				// until Continue or Quit restores it.
				Time.timeScale = 0.0f;
				//player can move mouse to mainmenu
				GameGlobals.uiRoot.SetActive(false);
				GameGlobals.uiRootPause.SetActive(true);
			}
			// Still runs in the frame a transition is triggered, because the state change only
			// takes effect on the next Update.
			playerMainControl();
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.INIT_GAME_OVER)
		{
			// gameOverValue rises one unit per second; over that second, voice and effect volumes
			// fall as 1 minus the value.
			GameGlobals.hudDisplay.gameOverValue += Time.deltaTime * 1.0f;
			if (GameGlobals.hudDisplay.gameOverValue >= 1.0f)
			{
				GameGlobals.mainGameState = GameGlobals.MainGameState.GAME_OVER;
				MasterAudio.masterAudioController.masterVolume = 1.0f;
				Savegames.Save(GameGlobals.levelIndex);
				Debug.Log("-------------------------------------------");
				Debug.Log("chapter Index = " + GameGlobals.levelIndex);
				Debug.Log("-------------------------------------------");

				// Gives the game-over screen 15.5 seconds before it continues by itself; any key
				// skips the wait.
				delay = 15.5f;
			}
			else
			{
				MasterAudio.masterAudioController.vocalMasterVolume = Mathf.Clamp01(1.0f - GameGlobals.hudDisplay.gameOverValue);
				MasterAudio.masterAudioController.soundFXMasterVolume = Mathf.Clamp01(1.0f - GameGlobals.hudDisplay.gameOverValue);
			}
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.GAME_OVER)
		{
			delay -= Time.deltaTime;
			if (Input.anyKeyDown || delay < 0.0f)
			{
				delay = 1.0f;
				GameGlobals.mainGameState = GameGlobals.MainGameState.GAME_OVER_FADEOUT;
				GameGlobals.hudDisplay.showGameOver = true;
			}
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.GAME_OVER_FADEOUT)
		{
			// Starting at 1 and draining at half speed, this fade lasts 2 seconds, lowering master
			// volume and the game-over colour together. The scene then reloads with the unchanged
			// levelIndex, so the same level starts again.
			delay -= Time.deltaTime * 0.5f;
			if (delay < 0.0f)
			{
				delay = 0.0f;
				
				// Sub-volumes are restored to full before the reload, and master volume is left at
				// zero for the new scene's fade-in.
				MasterAudio.masterAudioController.vocalMasterVolume = 1.0f;
				MasterAudio.masterAudioController.musicMasterVolume = 1.0f;
				MasterAudio.masterAudioController.soundFXMasterVolume = 1.0f;
				MasterAudio.masterAudioController.masterVolume = 0.0f;

				Application.LoadLevel(GameGlobals.LevelMainGame);
			}

			MasterAudio.masterAudioController.masterVolume = delay;

			GameGlobals.hudDisplay.gameOverColor = delay;
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.EXIT_INIT)
		{
			// Exit starts from a transparent loading screen and fades it to opaque.
			fadeMode = 0;
			fadeValue = 0.0f;
			GameGlobals.hudDisplay.showLoadingScreen = true;
			GameGlobals.hudDisplay.loadingScreenFadeValue = fadeValue;
			GameGlobals.mainGameState = GameGlobals.MainGameState.EXIT_MAIN;
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.EXIT_MAIN)
		{
			if (fadeMode == 0)
			{
				// Rises at 0.5 per second, so the screen darkens and the sound fades over 2
				// seconds. Phase 1 then holds black for 1 second before loading the main menu.
				fadeValue += Time.deltaTime * 0.5f;
				if (fadeValue >= 1.0f)
				{
					fadeValue = 1.0f;
					fadeTimer = 1.0f;
					fadeMode = 1;
				}
				MasterAudio.masterAudioController.masterVolume = 1.0f - fadeValue;
			}
			else if (fadeMode == 1)
			{
				fadeTimer -= Time.deltaTime;
				if (fadeTimer <= 0.0f)
				{
					Application.LoadLevel(GameGlobals.LevelMainMenu);
				}
			}

			GameGlobals.hudDisplay.loadingScreenFadeValue = fadeValue;
		}
		else if (GameGlobals.mainGameState == GameGlobals.MainGameState.LEVEL_SUCCESS)
		{
			// Rises at 0.15 per second, so the fade takes about 6.7 seconds. Example: finishing
			// Level_15 (index 14) raises the index to 15 and loads the outro instead of another
			// level.
			fadeValue += Time.deltaTime * 0.15f;
			if (fadeValue >= 1.0f)
			{
				fadeValue = 1.0f;
				GameGlobals.levelIndex++;
				if (GameGlobals.levelIndex >= 15)
				{
					Application.LoadLevel(GameGlobals.LevelOuttro);
				}
				else
				{
					Application.LoadLevel(GameGlobals.LevelMainGame);
				}
			}

			GameGlobals.hudDisplay.loadingScreenFadeValue = fadeValue;
			MasterAudio.masterAudioController.masterVolume = 1.0f - fadeValue;
		}

		debugGameState = GameGlobals.mainGameState;
		debugLevelIndex = GameGlobals.levelIndex;
	}

	private float fadeTimer;//sec
	/// <summary>
	/// Stored as a float but only ever compared with whole phase numbers.
	/// </summary>
	private float fadeMode;
	/// <summary>
	/// Loading-screen opacity from 0 (clear) to 1 (opaque), also used to derive master volume as 1
	/// minus this value.
	/// </summary>
	private float fadeValue;

	private GameObject playerAmbientLight;
	/// <summary>
	/// The light's current intensity before it is multiplied by globalBrightnessOverwrite, capped
	/// at playerAmbientLightMax.
	/// </summary>
	private float ambientLightIntens;
	private float playerAmbientLightMax;

	private float musicVolumeBuffer;
	private Color ambientColor;
	private Light moonLight;
	private float moonLightIntensity;
}
