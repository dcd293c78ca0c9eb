/*
 * Holds, in static fields, the flags, counters and scene references that the game's scripts share,
 * plus the enums for the main game's state, the player's movement mode and the pastures. Static
 * fields outlive scene loads, but every GameObject and component they point to is destroyed when
 * Engine loads a scene, and the stale reference then compares equal to null.
 */
using UnityEngine;

/// <summary>
/// Game-wide state shared between the scripts of a level. MainGame.Awake fills the scene
/// references on every level load; levelIndex survives scene loads (-1 = no level chosen yet).
/// </summary>
public static class GameGlobals {
	public enum MainGameState {
		INIT,
		FADE_IN,
		MAIN,
		PAUSE,
		INIT_GAME_OVER,
		GAME_OVER,
		GAME_OVER_FADEOUT,
		EXIT_INIT,
		EXIT_MAIN,
		LEVEL_SUCCESS
	}

	public enum PlayerMode {
		NONE,
		LAUFEN,
		FREEFLIGHT
	}

	// Serialized in RoomInfo and DogController, so the order must stay.
	public enum Weide {
		/// <summary>
		/// Scenes casts pasture numbers 1 to 4 straight to this enum and stores 4 times the value
		/// in a map's alpha, so NONE must stay 0 and WEIDE1 to WEIDE4 must stay 1 to 4.
		/// </summary>
		NONE,
		WEIDE1,
		WEIDE2,
		WEIDE3,
		WEIDE4
	}

	public const string LevelMainMenu = "MainMenu", LevelMainGame = "MainGame", LevelOuttro = "Outtro";

	public static int levelIndex = -1;
	public static MainGameState mainGameState;
	public static PlayerMode playerMode;
	public static Weide cowFallingOnWeide;

	public static float health;
	public static bool flashlightCollected;
	public static bool flashlightActive;
	public static bool flashlightDistortion;
	public static bool gameStartedAsNewGame;
	public static bool levelDone;
	public static bool disablePause;
	public static float globalBrightnessOverwrite;

	public static bool playerRunning;
	public static bool playerJumping;
	public static bool playerTalking;
	public static bool playerCantMove;
	public static bool playerDisabled;
	public static bool playerUnderPressure;
	public static bool playerWalking;
	public static bool playerWalkingInDeepWater;
	public static float playerPressureValue;

	public static GameObject mainCamera;
	public static Transform mainCameraTransform;
	public static MainGame mainGame;
	public static GameObject main;
	public static GameObject player;
	public static Transform playerRefPosLeft;
	public static Transform playerRefPosRight;
	public static Transform playerRefPosFront;
	public static Transform playerRefPosBack;
	public static Transform playerRefPosBackLeft;
	public static Transform playerRefPosBackRight;
	public static Transform playerRefPosFrontLeft;
	public static Transform playerRefPosFrontRight;
	public static WhereIsObjectToPlayer whereIsObjectToPlayer;
	public static CharacterController playerCharacterController;
	public static CharacterMotor playerCharacterMotor;
	public static GameObject uiRoot;
	public static GameObject uiRootPause;
	public static IngameMenu ingameMenu;
	public static HudDisplay hudDisplay;
	public static GameObject flashlight;
	public static RoomInfo roomInfo;
	public static LevelController levelController;
	public static ReflectionProbeController reflectionProbeController;
	/// <summary>
	/// Typed as object, so code that uses it has to cast.
	/// </summary>
	public static object weatherController;

	public static AmbientObscurance postEffectSSAO;
	public static AntialiasingAsPostEffect postEffectAA;
	public static Vignetting postEffectVignetting;
	public static LensDirtiness lensDirtiness;
	public static CameraFreeflight cameraFreeflight;
	public static CameraInside cameraInside;
	public static MotionBlur motionBlur;
}
