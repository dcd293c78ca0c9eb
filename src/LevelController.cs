/*
 * Runs one level chosen by GameGlobals.levelIndex. Awake gathers the fifteen level children and
 * hides them, and caches the Gatter, DogController and GatterIcon children and the wildschwein
 * object. Start reads the chosen level's LevelInfo into those objects and the HUD, destroys the
 * other levels and starts music. Update then steps a mode state machine: level 0 plays intro
 * messages first, mode 10 counts the clock down and tracks cow-count achievements, and a cowCount
 * of 0 marks the level done. Outside Start, this class only reads cowCount.
 */
using UnityEngine;
public class LevelController : MonoBehaviour {

	/// <summary>
	/// Update's state: 0 waits 3 s, 1 to 5 each queue the next intro message, 6 re-enables the
	/// player, 10 is normal play and -1 is done. With -1 no branch matches, so only the cow count
	/// display and the zero check run.
	/// </summary>
	public int mode;

	private int timeMinutes;
	private int timeSeconds;

	/// <summary>
	/// Milliseconds left in the current second, counted down from 1000. Start sets it to 99, so the
	/// first second is taken off after about 0.099 s.
	/// </summary>
	private float timeMSeconds;

	public int cowCount;

	private GameObject[] levelGroup ;

	private float delay;

	private Gatter gatter1;
	private Gatter gatter2;
	private Gatter gatter3;
	private Gatter gatter4;

	private DogController dogController1;
	private DogController dogController2;
	private DogController dogController3;
	private DogController dogController4;

	private GameObject wildschwein;

	private GatterIcon gatterIcon1;
	private GatterIcon gatterIcon2;
	private GatterIcon gatterIcon3;
	private GatterIcon gatterIcon4;

	/// <summary>
	/// Ring of ten slots for achievements. A slot opens when cowCount changes; it then counts later
	/// changes in cowCountArray and elapsed seconds in cowCountTimer.
	/// </summary>
	public int[] cowCountArray;
	public float[] cowCountTimer;
	public bool[] cowCountActive;
	public int nextCowCountIndex;
	public int lastFrameCowCount;

	/// <summary>
	/// Each achievement is requested at most once per controller instance.
	/// </summary>
	public bool done5;
	public bool done10;

	void Awake(){
		done5 = false;
		done10 = false;

		cowCountActive = new bool[10];
		cowCountArray = new int[10];
		cowCountTimer = new float[10];
		for (int i =0; i< 10; i++){
			cowCountActive[i]= false;
			cowCountArray [i] =0;
			cowCountTimer[i] = 0;
		}
		nextCowCountIndex = 0;

		// Array order defines levelIndex, so index 0 is "level_01". If a child is missing, Find
		// returns null and the .gameObject access throws.
		levelGroup = new GameObject[15];

		levelGroup[0] = transform.Find("level_01").gameObject ;
		levelGroup[1] = transform.Find("level_02").gameObject ;
		levelGroup[2] = transform.Find("level_03").gameObject ;
		levelGroup[3] = transform.Find("level_04").gameObject ;
		levelGroup[4] = transform.Find("level_05").gameObject ;
		levelGroup[5] = transform.Find("level_06").gameObject ;
		levelGroup[6] = transform.Find("level_07").gameObject ;
		levelGroup[7] = transform.Find("level_08").gameObject ;
		levelGroup[8] = transform.Find("level_09").gameObject ;
		levelGroup[9] = transform.Find("level_10").gameObject ;
		levelGroup[10] = transform.Find("level_11").gameObject ;
		levelGroup[11] = transform.Find("level_12").gameObject ;
		levelGroup[12] = transform.Find("level_13").gameObject ;
		levelGroup[13] = transform.Find("level_14").gameObject ;
		levelGroup[14] = transform.Find("level_15").gameObject ;

		// Every level starts hidden, so Start only has to activate the chosen one.
		for(int i = 0; i < levelGroup.Length; i++) {
			levelGroup[i].SetActive(false);
		}

		gatter1 = transform.Find("gatter_weide1").GetComponent<Gatter>();
		gatter2 = transform.Find("gatter_weide2").GetComponent<Gatter>();
		gatter3 = transform.Find("gatter_weide3").GetComponent<Gatter>();
		gatter4 = transform.Find("gatter_weide4").GetComponent<Gatter>();

		dogController1 =  transform.Find("dog_weide_1").GetComponent<DogController>();
		dogController2 =  transform.Find("dog_weide_2").GetComponent<DogController>();
		dogController3 =  transform.Find("dog_weide_3").GetComponent<DogController>();
		dogController4 =  transform.Find("dog_weide_4").GetComponent<DogController>();

		wildschwein =  transform.Find("wildschwein").gameObject;

		gatterIcon1 = transform.Find("gatter_icon1").GetComponent<GatterIcon>();
		gatterIcon2 = transform.Find("gatter_icon2").GetComponent<GatterIcon>();
		gatterIcon3 = transform.Find("gatter_icon3").GetComponent<GatterIcon>();
		gatterIcon4 = transform.Find("gatter_icon4").GetComponent<GatterIcon>();
	}
	
	void Start(){

		// get the selected level info and activate it
		// deactivate all other levels
		int i;
		// levelIndex must be 0 to 14, or this index throws.
		LevelInfo levelInfo = levelGroup[GameGlobals.levelIndex].GetComponent <LevelInfo>();
		if (! levelInfo.kuhfladenActive) {
			Destroy(transform.Find("kuhfladen").gameObject);
		}
		timeMinutes = levelInfo.levelTimeMinutes;
		timeSeconds = levelInfo.levelTimeSeconds;
		// Start uses 99 here rather than the full 1000.
		timeMSeconds = 99;
		// For example, 2 minutes 5 seconds shows as "2:05".
		GameGlobals.hudDisplay.gameTime = timeMinutes.ToString("0") + ":" + timeSeconds.ToString("00");
		
		cowCount = levelInfo.levelCowCount;
		GameGlobals.hudDisplay.cowCount = cowCount.ToString("0");
		// Seeding lastFrameCowCount with the start count stops doCowCountAchievements from
		// treating that count as a change.
		lastFrameCowCount = cowCount;

		gatter1.isLocked = levelInfo.gatter1Closed;
		gatter2.isLocked = levelInfo.gatter2Closed;
		gatter3.isLocked = levelInfo.gatter3Closed;
		gatter4.isLocked = levelInfo.gatter4Closed;

		// The HUD only receives open flags for gatters 2 to 4; gatter 1 only gets lock states.
		GameGlobals.hudDisplay.gatter2Open = ! levelInfo.gatter2Closed;
		GameGlobals.hudDisplay.gatter3Open = ! levelInfo.gatter3Closed;
		GameGlobals.hudDisplay.gatter4Open = ! levelInfo.gatter4Closed;

		gatterIcon1.isLocked = levelInfo.gatter1Closed;
		gatterIcon2.isLocked = levelInfo.gatter2Closed;
		gatterIcon3.isLocked = levelInfo.gatter3Closed;
		gatterIcon4.isLocked = levelInfo.gatter4Closed;

		dogController1.dogChaseSpeed = levelInfo.dogChaseSpeed;
		dogController2.dogChaseSpeed = levelInfo.dogChaseSpeed;
		dogController3.dogChaseSpeed = levelInfo.dogChaseSpeed;
		dogController4.dogChaseSpeed = levelInfo.dogChaseSpeed;
		dogController1.dogRepathTime = levelInfo.dogRepathTime;
		dogController2.dogRepathTime = levelInfo.dogRepathTime;
		dogController3.dogRepathTime = levelInfo.dogRepathTime;
		dogController4.dogRepathTime = levelInfo.dogRepathTime;

		if (! levelInfo.wildschweinActive) {
			Destroy(wildschwein);
		}

		levelGroup[GameGlobals.levelIndex].SetActive(true);

		// The chosen level stays and the rest are destroyed. They were already inactive from
		// Awake.
		for(i = 0; i < levelGroup.Length; i++) {
			if (i != GameGlobals.levelIndex){
				Destroy(levelGroup[i]);
			}
		}

		delay = 0f;

		// Only level 0 runs the intro modes. Other levels show the saved text for 2 s and start at
		// mode 10 at once.
		if (GameGlobals.levelIndex == 0) {
			mode = 0; // starting mode of level 0
			
		} else {
			GameGlobals.hudDisplay.questText = Localization.Localize("ID_GAME_SAVED");
			GameGlobals.hudDisplay.questTextTime = 2f;
			GameGlobals.hudDisplay.showQuestText = true;
			mode = 10; // normal mode of another level
		}
		
		// Levels 0 to 8 use tracks 1 to 9, levels 9 to 13 reuse tracks 1 to 5, and any other index
		// uses track 6.
		if (GameGlobals.levelIndex == 0){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_01, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 1){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_02, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 2){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_03, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 3){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_04, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 4){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_05, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 5){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_06, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 6){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_07, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 7){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_08, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 8){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_09, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 9){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_01, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 10){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_02, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 11){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_03, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 12){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_04, 1f, 2, true);
		} else if (GameGlobals.levelIndex == 13){
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_05, 1f, 2, true);
		} else{
			MasterAudio.musicPlayTrack(MusicManager.SoundTrackName.TRACK_06, 1f, 2, true);
		}
	}

	/// <summary>
	/// Runs only in MainGameState.MAIN and takes at most one second off per call. Example:
	/// timeMSeconds 200 with a 1.5 s frame gives -1300, then -300 after the borrow, and one more
	/// second goes on the next call. At 1:00 a borrow gives 0:59. At 0:00 a borrow clamps the clock
	/// to 0:00 and sets health to 0.
	/// </summary>
	void doGameTime() {
		if (GameGlobals.mainGameState != GameGlobals.MainGameState.MAIN) {
			return;
		}
		timeMSeconds -= Time.deltaTime * 1000;
		if (timeMSeconds < 0) {
			timeMSeconds += 1000;
			timeSeconds --;
			if (timeSeconds < 0) {
				timeSeconds = 59;
				timeMinutes --;
				if (timeMinutes < 0) {
					timeMinutes = 0;
					timeSeconds = 0;
					timeMSeconds = 0;
					// After the clamp, timeMSeconds is 0 and goes negative on the next call, so
					// health is set to 0 again on every later MAIN frame.
					GameGlobals.health = 0;
				}
			}
		}

		GameGlobals.hudDisplay.gameTime = timeMinutes.ToString("0") + ":" + timeSeconds.ToString("00");
	}

	void doCowCount() {
		GameGlobals.hudDisplay.cowCount = cowCount.ToString("0");
	}

	/// <summary>
	/// A change in cowCount, of any size or direction, counts as one event. Example: changes at 0,
	/// 10, 20, 30 and 40 s bring the slot opened at 0 s to 5 within 60 s, which requests ACH_0007.
	/// </summary>
	void doCowCountAchievements(){
		if (lastFrameCowCount != cowCount) {
			int i;
			for(i =0; i< 10; i++){
				if (cowCountActive[i]){
					cowCountArray [i] ++;
					// The else-if means one slot can trigger at most one of the two achievements
					// per change.
					if ((cowCountArray [i] == 5) && (cowCountTimer [i] < 60) && (! done5)){
						GameGlobals.mainGame.steamworks.SetAchievement("ACH_0007_ADVANCED");
						done5 = true;
					} else if ((cowCountArray [i] == 10) && (cowCountTimer [i] < 60) && (! done10)){
						GameGlobals.mainGame.steamworks.SetAchievement("ACH_0008_CHAMPION");
						done10 = true;
					}

				}
			}
			// The new slot opens after the increment loop, so the change that opens it is not
			// counted twice. After ten slots the oldest is overwritten.
			cowCountActive[nextCowCountIndex] = true;
			cowCountArray[nextCowCountIndex] = 1;
			cowCountTimer[nextCowCountIndex] = 0;

			nextCowCountIndex ++;
			if (nextCowCountIndex >= 10){
				nextCowCountIndex = 0;
			}
		}
		// This only runs in mode 10, so changes made during the intro modes show up on the first
		// mode-10 frame as a single change.
		lastFrameCowCount = cowCount;

		int j;
		// Timers advance after the change check, so a slot opened this frame also receives this
		// frame's deltaTime.
		for(j =0; j< 10; j++){
			if (cowCountActive[j]){
				cowCountTimer[j]+= Time.deltaTime;
			}
		}
	}

	void Update () {

		// different modes of the controller, mode == -1 means level is done
		if (mode == 0) { // start level 0, with display the inital messages
			
			// disable Input
			if (GameGlobals.gameStartedAsNewGame) {
				GameGlobals.playerDisabled = true;
			}
			
			delay += Time.deltaTime;
			if (delay >= 3) {
				GameGlobals.hudDisplay.questText = Localization.Localize("ID_INTRODUCTION_01");
				GameGlobals.hudDisplay.questTextTime = 3f;
				GameGlobals.hudDisplay.showQuestText = true;
				mode++;
			}

		} else if (mode == 1) {
			// During the intro, the clock runs only when the game was not started as a new game.
			if (! GameGlobals.gameStartedAsNewGame) {
				doGameTime();
			}
			// Each intro mode waits until showQuestText reads false, then queues its message for 3
			// s and advances one mode.
			if (! GameGlobals.hudDisplay.showQuestText) {
				GameGlobals.hudDisplay.questText = Localization.Localize("ID_INTRODUCTION_02");
				GameGlobals.hudDisplay.questTextTime = 3f;
				GameGlobals.hudDisplay.showQuestText = true;
				mode++;
			}
		} else if (mode == 2) {
			if (! GameGlobals.gameStartedAsNewGame) {
				doGameTime();
			}
			if (! GameGlobals.hudDisplay.showQuestText) {
				GameGlobals.hudDisplay.questText = Localization.Localize("ID_INTRODUCTION_03");
				GameGlobals.hudDisplay.questTextTime = 3f;
				GameGlobals.hudDisplay.showQuestText = true;
				mode++;
			}
		} else if (mode == 3) {
			if (! GameGlobals.gameStartedAsNewGame) {
				doGameTime();
			}
			if (! GameGlobals.hudDisplay.showQuestText) {
				GameGlobals.hudDisplay.questText = Localization.Localize("ID_INTRODUCTION_04");
				GameGlobals.hudDisplay.questTextTime = 3f;
				GameGlobals.hudDisplay.showQuestText = true;
				mode++;
			}
		} else if (mode == 4) {
			if (! GameGlobals.gameStartedAsNewGame) {
				doGameTime();
			}
			if (! GameGlobals.hudDisplay.showQuestText) {
				GameGlobals.hudDisplay.questText = Localization.Localize("ID_INTRODUCTION_05");
				GameGlobals.hudDisplay.questTextTime = 3f;
				GameGlobals.hudDisplay.showQuestText = true;
				mode++;
			}
		} else if (mode == 5) {
			if (! GameGlobals.gameStartedAsNewGame) {
				doGameTime();
			}
			if (! GameGlobals.hudDisplay.showQuestText) {
				GameGlobals.hudDisplay.questText = Localization.Localize("ID_INTRODUCTION_06");
				GameGlobals.hudDisplay.questTextTime = 3f;
				GameGlobals.hudDisplay.showQuestText = true;
				mode++;
			}

		} else if (mode == 6) {
			if (! GameGlobals.gameStartedAsNewGame) {
				doGameTime();
			}
			if (! GameGlobals.hudDisplay.showQuestText) {
				GameGlobals.playerDisabled = false;
				mode = 10;
			}
			// let's start, activate Input
		} else if (mode == 10) { // normal level work
			// Achievements are checked before the clock in each normal frame.
			doCowCountAchievements();
			doGameTime();
		}

		doCowCount(); // display correct cow count

		// This check runs in every mode, including -1 and the intro. Once cowCount is 0, levelDone
		// and the achievement requests repeat every frame.
		if (cowCount == 0){
			GameGlobals.levelDone = true;
			if (GameGlobals.levelIndex == 4){
				GameGlobals.mainGame.steamworks.SetAchievement("ACH_0004_LEVEL5DONE");
			}
			if (GameGlobals.levelIndex == 9){
				GameGlobals.mainGame.steamworks.SetAchievement("ACH_0005_LEVEL10DONE");
			}
			// levelGroup.Length - 1 is 14, the last level.
			if (GameGlobals.levelIndex == levelGroup.Length - 1){
				GameGlobals.mainGame.steamworks.SetAchievement("ACH_0006_GAMEDONE");
			}
			mode = -1;
		}
	}
}
