/*
 * Drives the in-game HUD from public flags and values that other code sets, and Update calls every
 * draw routine once per frame. Awake finds each child widget by a fixed hierarchy path, so the
 * children must keep those names. Most routines just show or hide an object and set its alpha. The
 * quest text, shock fly and hands overlays are small per-frame state machines that consume or
 * clear their trigger flags, and the screen flash decays its own value.
 */
using System;
using UnityEngine;

public class HudDisplay : MonoBehaviour
{
	/// <summary>
	/// Plain visibility switch: while true the fade overlay stays active with alpha
	/// fadeScreenFadeValue, which callers animate themselves.
	/// </summary>
	public bool showFadeScreen;
	/// <summary>
	/// Start request: when the quest box is idle, this starts a fade-in with the current questText.
	/// It is cleared when the box closes or is stopped.
	/// </summary>
	public bool showQuestText;
	public bool stopQuestTextNow;
	public bool showGameOver;
	/// <summary>
	/// When true, the quest text holds at full alpha until questTextFadeOutNow is set. It is reset
	/// to false each time a message finishes fading out.
	/// </summary>
	public bool questTextNoAutoFadeOut;
	/// <summary>
	/// When true, the held quest text waits until questTextSample reads as null, which in Unity
	/// includes a destroyed object.
	/// </summary>
	public bool questTextSampleBasedFadeOut;
	public bool questTextFadeOutNow;
	public bool showFly;
	public bool showHands;
	public bool showScreenFlash;
	/// <summary>
	/// Flash alpha: set it together with showScreenFlash and it then counts down on its own.
	/// </summary>
	public float screenFlashValue;
	public float gameOverValue;
	public bool gatter2Open;
	public bool gatter3Open;
	public bool gatter4Open;
	public GameObject questTextSample;
	public float fadeScreenFadeValue;
	public string questText;
	private float handsValue;
	private GameObject hands;
	private UITexture uiTextureHands;
	/// <summary>
	/// 0 hidden, 1 fading in, 2 fully shown, 3 fading out.
	/// </summary>
	private int handsMode;
	private GameObject loadingScreen;
	private GameObject fadeScreen;
	private GameObject flashScreen;
	private GameObject gameOver;
	private UITexture uiTextureGameOver;
	private UITexture uiTexturefadeScreen;
	private UITexture uiTextureloadingScreen;
	private UITexture uiTextureScreenFlash;
	private GameObject shockFly;
	private UITexture uiTextureFly;
	private Transform flyMain;
	/// <summary>
	/// 0 idle, 1 playing the flyAnim frames.
	/// </summary>
	private int flyMode;
	private int flyFrame;
	private float flyXPos;
	private float flyYPos;
	private float flyDelay;
	private GameObject flashlightOn;
	private GameObject flashlightOff;
	private GameObject questBox;
	private UILabel uiLabelQuestText;
	/// <summary>
	/// 0 hidden, 1 fading in, 2 holding, 3 fading out.
	/// </summary>
	private int questMode;
	private float questColor;
	private float questDelay;
	public Texture2D[] flyAnim;
	private GameObject gameTimer;
	private UILabel uiLabelGameTimer;
	private GameObject cowCounter;
	private UILabel uiLabelCowCounter;
	private GameObject level;
	private UILabel uiLabelLevel;
	private GameObject gatterIcon2Open;
	private GameObject gatterIcon2Closed;
	private GameObject gatterIcon3Open;
	private GameObject gatterIcon3Closed;
	private GameObject gatterIcon4Open;
	private GameObject gatterIcon4Closed;
	private bool gatterIconDone;
	public bool showLoadingScreen = true;
	public float gameOverColor = 1f;
	public float questTextTime = 2f;
	public float loadingScreenFadeValue = 1f;
	public string gameTime = "5:00";
	public string cowCount = "7";
	private void Awake()
	{
		this.gameOver = base.transform.Find("GameOverScreen/gameOver").gameObject;
		this.loadingScreen = base.transform.Find("LoadingScreen").gameObject;
		this.fadeScreen = base.transform.Find("ScreenFader").gameObject;
		this.flashScreen = base.transform.Find("ScreenFlash").gameObject;
		this.uiTexturefadeScreen = this.fadeScreen.transform.Find("fadeplane").gameObject.GetComponent<UITexture>();
		this.uiTextureloadingScreen = this.loadingScreen.transform.Find("plane").gameObject.GetComponent<UITexture>();
		this.gameTimer = base.transform.Find("AnchorTimer/timer").gameObject;
		this.uiLabelGameTimer = this.gameTimer.GetComponent<UILabel>();
		this.cowCounter = base.transform.Find("AnchorCowCount/counter").gameObject;
		this.uiLabelCowCounter = this.cowCounter.GetComponent<UILabel>();
		this.level = base.transform.Find("AnchorLevel/levelcount").gameObject;
		this.uiLabelLevel = this.level.GetComponent<UILabel>();
		this.hands = base.transform.Find("AnchorHands").gameObject;
		this.uiTextureHands = this.hands.transform.Find("hands").GetComponent<UITexture>();
		this.handsValue = 0f;
		this.showHands = false;
		this.hands.SetActive(false);
		this.handsMode = 0;
		this.uiTextureScreenFlash = this.flashScreen.transform.Find("fadeplane").gameObject.GetComponent<UITexture>();
		this.uiTextureGameOver = this.gameOver.GetComponent<UITexture>();
		this.gameOver.SetActive(false);
		this.flashlightOff = base.transform.Find("AnchorFlashlight/flashlight_off").gameObject;
		this.flashlightOn = base.transform.Find("AnchorFlashlight/flashlight_on").gameObject;
		this.showFly = false;
		this.shockFly = base.transform.Find("AnchorShockFly").gameObject;
		this.shockFly.SetActive(false);
		this.flyMain = this.shockFly.transform.Find("fly");
		this.uiTextureFly = this.flyMain.gameObject.GetComponent<UITexture>();
		// flyAnim must hold at least one texture, since frame 0 is read here and at every fly
		// start.
		this.uiTextureFly.mainTexture = this.flyAnim[0];
		this.flyMode = 0;
		this.flyFrame = 0;
		this.questBox = base.transform.Find("AnchorQuesttext").gameObject;
		this.uiLabelQuestText = this.questBox.transform.Find("questText").gameObject.GetComponent<UILabel>();
		this.questBox.SetActive(false);
		this.questMode = 0;
		this.questColor = 0f;
		this.showLoadingScreen = true;
		this.showFadeScreen = false;
		this.showQuestText = false;
		this.showGameOver = false;
		this.questTextNoAutoFadeOut = false;
		GameObject anchorGatter = base.transform.Find("AnchorGatter").gameObject;
		this.gatterIcon2Open = anchorGatter.transform.Find("gatter2_open").gameObject;
		this.gatterIcon2Closed = anchorGatter.transform.Find("gatter2_closed").gameObject;
		this.gatterIcon3Open = anchorGatter.transform.Find("gatter3_open").gameObject;
		this.gatterIcon3Closed = anchorGatter.transform.Find("gatter3_closed").gameObject;
		this.gatterIcon4Open = anchorGatter.transform.Find("gatter4_open").gameObject;
		this.gatterIcon4Closed = anchorGatter.transform.Find("gatter4_closed").gameObject;
		this.gatterIconDone = false;
	}
	private void Start()
	{
		this.fadeScreen.SetActive(false);
		this.loadingScreen.SetActive(true);
		this.loadingScreenFadeValue = 1f;
		this.questTextSampleBasedFadeOut = false;
	}
	/// <summary>
	/// Same pattern as the other overlay routines: hide and return when the flag is off. Otherwise
	/// make sure the object is active and push the current alpha every frame.
	/// </summary>
	private void drawLoadingScreen()
	{
		if (!this.showLoadingScreen)
		{
			this.loadingScreen.SetActive(false);
			return;
		}
		if (!this.loadingScreen.activeInHierarchy)
		{
			this.loadingScreen.SetActive(true);
		}
		this.uiTextureloadingScreen.color = new Color(1f, 1f, 1f, this.loadingScreenFadeValue);
	}
	private void drawFadeScreen()
	{
		if (!this.showFadeScreen)
		{
			this.fadeScreen.SetActive(false);
			return;
		}
		if (!this.fadeScreen.activeInHierarchy)
		{
			this.fadeScreen.SetActive(true);
		}
		this.uiTexturefadeScreen.color = new Color(1f, 1f, 1f, this.fadeScreenFadeValue);
	}
	private void drawGameOverScreen()
	{
		if (!this.showGameOver)
		{
			this.gameOver.SetActive(false);
			return;
		}
		if (!this.gameOver.activeInHierarchy)
		{
			this.gameOver.SetActive(true);
		}
		// gameOverColor scales all three colour channels, so values below 1 darken the image.
		// gameOverValue sets its opacity.
		this.uiTextureGameOver.color = new Color(this.gameOverColor, this.gameOverColor, this.gameOverColor, this.gameOverValue);
	}
	private void drawScreenFlash()
	{
		if (!this.showScreenFlash)
		{
			this.flashScreen.SetActive(false);
			return;
		}
		if (!this.flashScreen.activeInHierarchy)
		{
			this.flashScreen.SetActive(true);
		}
		this.uiTextureScreenFlash.color = new Color(1f, 1f, 1f, this.screenFlashValue);
		// Decays at 0.3 per second, so a flash started at 1 lasts about 3.3 seconds. The overlay
		// then switches itself off and clears showScreenFlash.
		this.screenFlashValue -= Time.deltaTime * 0.3f;
		if (this.screenFlashValue < 0f)
		{
			this.screenFlashValue = 0f;
			this.flashScreen.SetActive(false);
			this.showScreenFlash = false;
		}
	}
	private void drawFlashlightDisplay()
	{
		if (GameGlobals.flashlightActive)
		{
			this.flashlightOn.SetActive(true);
			this.flashlightOff.SetActive(false);
			return;
		}
		this.flashlightOn.SetActive(false);
		this.flashlightOff.SetActive(true);
	}
	/// <summary>
	/// Fading in and out both run at 1.5 alpha per second, so the default cycle is about 0.66 s in,
	/// questTextTime (2 s) held and about 0.67 s out. During the hold, the exit is chosen by the
	/// options: a manual fade-out request, the sample object going away, or the countdown.
	/// </summary>
	private void drawQuestText()
	{
		// Handled before the mode checks, so an abort hides the box in the same frame whatever
		// stage it was in.
		if (this.stopQuestTextNow)
		{
			this.questMode = 0;
			this.questBox.SetActive(false);
			this.stopQuestTextNow = false;
			this.showQuestText = false;
		}
		if (this.questMode == 0)
		{
			if (this.questBox.activeInHierarchy)
			{
				this.questBox.SetActive(false);
			}
			if (this.showQuestText)
			{
				this.questBox.SetActive(true);
				this.questMode = 1;
				// Starts just above zero. The label text is copied now, so later changes to
				// questText do not show until the next message.
				this.questColor = 0.01f;
				this.uiLabelQuestText.text = this.questText;
				this.uiLabelQuestText.color = new Color(0.865f, 0.85f, 0.807f, this.questColor);
				return;
			}
		}
		else if (this.questMode != 1)
		{
			if (this.questMode != 2)
			{
				if (this.questMode == 3)
				{
					this.questColor -= Time.deltaTime * 1.5f;
					if (this.questColor <= 0f)
					{
						this.questColor = 0f;
						this.questMode = 0;
						this.questDelay = 0f;
						this.showQuestText = false;
						this.questBox.SetActive(false);
						// Per-message options go back to their defaults here, so a caller must set
						// questTextTime and the fade-out flags again for each new message.
						this.questTextTime = 2f;
						this.questTextNoAutoFadeOut = false;
						this.questTextFadeOutNow = false;
					}
					this.uiLabelQuestText.color = new Color(0.865f, 0.85f, 0.807f, this.questColor);
				}
			}
			else if (this.questTextNoAutoFadeOut)
			{
				// No timer runs in this branch; the text stays until questTextFadeOutNow is set.
				if (this.questTextFadeOutNow)
				{
					this.questColor = 1f;
					this.questMode = 3;
				}
			}
			else if (this.questTextSampleBasedFadeOut)
			{
				if (this.questTextSample == null)
				{
					// Once the sample is gone the flag is cleared. From the next frame the timed
					// branch runs with a 0.15 s delay before fading out.
					this.questTextSampleBasedFadeOut = false;
					this.questDelay = 0.15f;
				}
			}
			else
			{
				this.questDelay -= Time.deltaTime;
				// questTextFadeOutNow cuts the hold short.
				if (this.questDelay <= 0f || this.questTextFadeOutNow)
				{
					this.questColor = 1f;
					this.questMode = 3;
				}
			}
		}
		else
		{
			this.questColor += Time.deltaTime * 1.5f;
			if (this.questColor >= 1f)
			{
				this.questColor = 1f;
				this.questMode = 2;
				this.questDelay = this.questTextTime;
				// Clearing it here drops any fade-out request made during the fade-in, so only a
				// request made during the hold ends it early.
				this.questTextFadeOutNow = false;
			}
			this.uiLabelQuestText.color = new Color(0.865f, 0.85f, 0.807f, this.questColor);
		}
	}
	private void drawFly()
	{
		if (this.flyMode == 0)
		{
			// showFly is only consumed while idle. A request set during playback stays pending and
			// starts a new run once this one ends.
			if (this.showFly)
			{
				this.flyMode = 1;
				this.showFly = false;
				this.uiTextureFly.mainTexture = this.flyAnim[0];
				this.shockFly.SetActive(true);
				this.flyFrame = 0;
				// Random spot within x −550..300 and y −350..60 of the anchor, with a random roll;
				// z stays fixed.
				this.flyMain.localPosition = new Vector3(UnityEngine.Random.Range(-550f, 300f), UnityEngine.Random.Range(-350f, 60f), 1697.9f);
				this.flyMain.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0f, 360f));
				// The first frame advances after 0.022 s and each later one after 0.032 s. Adding
				// to the remainder instead of resetting keeps the rate steady. With 10 frames, a
				// run lasts about 0.022 + 9 × 0.032 ≈ 0.31 s.
				this.flyDelay = 0.022f;
				MasterAudio.sound2DPlay("flyScreen", 1f, 0.01f);
				return;
			}
		}
		else if (this.flyMode == 1)
		{
			this.flyDelay -= Time.deltaTime;
			if (this.flyDelay < 0f)
			{
				this.flyDelay += 0.032f;
				this.flyFrame++;
				if (this.flyFrame >= this.flyAnim.Length)
				{
					// Resetting to frame 0 before the texture assignment below keeps the index in
					// range and leaves the first frame ready for the next run. The sound plays
					// again as the fly leaves.
					this.flyFrame = 0;
					this.shockFly.SetActive(false);
					MasterAudio.sound2DPlay("flyScreen", 1f, 0.01f);
					this.flyMode = 0;
				}
				this.uiTextureFly.mainTexture = this.flyAnim[this.flyFrame];
			}
		}
	}
	/// <summary>
	/// showHands acts as a hold signal that is cleared at the end of every call, so it must be set
	/// again before each update to keep the hands up. Fade-in runs at 2 per second (0.5 s) and
	/// fade-out at 3 per second (about 0.33 s). Switching direction mid-fade continues from the
	/// current alpha.
	/// </summary>
	private void drawHands()
	{
		if (this.handsMode == 0)
		{
			if (this.showHands)
			{
				this.handsValue = 0f;
				this.hands.SetActive(true);
				this.uiTextureHands.color = new Color(1f, 1f, 1f, this.handsValue);
				this.handsMode = 1;
			}
		}
		else if (this.handsMode == 1)
		{
			if (this.showHands)
			{
				this.handsValue += Time.deltaTime * 2f;
				if (this.handsValue >= 1f)
				{
					this.handsValue = 1f;
					this.handsMode = 2;
				}
			}
			else
			{
				// If the signal drops during fade-in, fading out starts from the partial alpha.
				this.handsMode = 3;
			}
			this.uiTextureHands.color = new Color(1f, 1f, 1f, this.handsValue);
		}
		else if (this.handsMode == 2)
		{
			if (!this.showHands)
			{
				this.handsMode = 3;
			}
		}
		else if (this.handsMode == 3)
		{
			if (!this.showHands)
			{
				this.handsValue -= Time.deltaTime * 3f;
				if (this.handsValue < 0f)
				{
					this.handsValue = 0f;
					this.hands.SetActive(false);
					this.handsMode = 0;
				}
			}
			else
			{
				this.handsMode = 1;
			}
			this.uiTextureHands.color = new Color(1f, 1f, 1f, this.handsValue);
		}
		this.showHands = false;
	}
	private void drawCowCount()
	{
		this.uiLabelCowCounter.text = this.cowCount;
	}
	private void drawTimer()
	{
		this.uiLabelGameTimer.text = this.gameTime;
	}
	private void drawLevel()
	{
		// levelIndex is zero-based, so index 0 shows "Level: 1".
		this.uiLabelLevel.text = "Level: " + (GameGlobals.levelIndex + 1).ToString("0");
	}
	/// <summary>
	/// Each gate has an open and a closed icon, always set opposite to each other. Once
	/// gatterIconDone is true, the icons stop following the flags.
	/// </summary>
	private void drawGatterIcons()
	{
		if (this.gatterIconDone)
		{
			return;
		}
		this.gatterIcon2Open.SetActive(this.gatter2Open);
		this.gatterIcon3Open.SetActive(this.gatter3Open);
		this.gatterIcon4Open.SetActive(this.gatter4Open);
		this.gatterIcon2Closed.SetActive(!this.gatter2Open);
		this.gatterIcon3Closed.SetActive(!this.gatter3Open);
		this.gatterIcon4Closed.SetActive(!this.gatter4Open);
	}
	/// <summary>
	/// Every routine runs each frame, including the label updates, so setting gameTime, cowCount or
	/// the gate flags is enough to change the display.
	/// </summary>
	private void Update()
	{
		this.drawLoadingScreen();
		this.drawFadeScreen();
		this.drawScreenFlash();
		this.drawFlashlightDisplay();
		this.drawQuestText();
		this.drawGameOverScreen();
		this.drawFly();
		this.drawHands();
		this.drawCowCount();
		this.drawTimer();
		this.drawLevel();
		this.drawGatterIcons();
	}
}
