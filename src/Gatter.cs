/*
 * Runs a gate as a small integer state machine in Update. While the highlighted door is idle, a
 * click or E either rattles the chain and pauses for a second if the gate is locked, or swings the
 * door open to 85 degrees. It then waits for the player to step away and swings the door shut.
 * Awake must find the child objects "tuere" and "kette" before Start can hide the chain on
 * unlocked gates.
 */
using UnityEngine;

public class Gatter : MonoBehaviour {
		
	public int mode = 0; // 0: closed, 1: open, 2: wait for distance, 3: close, 4: wait after locked
	private GameObject gatter;
	private HighlightableObject highlight;
	private Renderer gatterRenderer;
	private float angle;
	private float delay;
	private GameObject padLock;
	/// <summary>
	/// Only the values 2, 3 and 4 set an achievement when the door finishes opening.
	/// </summary>
	public int gatterWeidenNumber;
	public bool isLocked = true;
	
	// Setup objects
	void Awake()
	{
		gatter = transform.Find("tuere").gameObject;
		highlight = gatter.GetComponent<HighlightableObject>();
		padLock = transform.Find("kette").gameObject;
	}

	// Initialization
	void Start()
	{
		mode = 0;
		angle = 0;
		if (!isLocked) {
			padLock.SetActive(false);
		}
	}
	
	// Main loop
	void Update()
	{
		// closed
		if (mode == 0) {
			if (highlight.currentState) {
				// check for action button
                if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.E))
                {
					if (isLocked) {
						delay = 1.0f;
						mode = 4;
						MasterAudio.soundPlayAtPosition("padlockRattle", padLock.transform.position, 1f, 0f);
					} else {
						MasterAudio.soundPlayAtPosition("gatterOpen", gatter.transform.position, 1f, 0f);
						angle = 0;
						mode = 1;
					}
				} else {
					// show hand, the gate can be opened
					GameGlobals.hudDisplay.showHands = true;
				}
			}
		}
		// open
		else if (mode == 1) {
			// At 80 degrees per second the door reaches the 85 degree clamp after about 1.06
			// seconds.
			angle += (Time.deltaTime * 80.0f);
			if (angle >= 85.0f) {
				angle = 85.0f;
				
				// open meadow achievements
				if (gatterWeidenNumber == 2) {
					GameGlobals.mainGame.steamworks.SetAchievement("ACH_0001_MEADOW2");
				} 
				else if (gatterWeidenNumber == 3) {
					GameGlobals.mainGame.steamworks.SetAchievement("ACH_0002_MEADOW3");
				} 
				else if (gatterWeidenNumber == 4) {
					GameGlobals.mainGame.steamworks.SetAchievement("ACH_0003_MEADOW4");
				}

				mode = 2;
			}
			gatter.transform.localEulerAngles = new Vector3(0, angle, 0);
		}
		// wait for distance
		else if (mode == 2) {
			// Comparing the squared distance with 2.0 means closing starts once the player is more
			// than about 1.41 units away.
			if ((GameGlobals.player.transform.position - transform.position).sqrMagnitude > 2.0f) {
				MasterAudio.soundPlayAtPosition("gatterClose", gatter.transform.position, 1f, 0f);
				mode = 3;
			}
		}
		// close
		else if (mode == 3) {
			// At 75 degrees per second, closing from 85 degrees takes about 1.13 seconds.
			angle -= (Time.deltaTime * 75.0f);
			if (angle <= 0.0f) {
				angle = 0.0f;
				mode = 0;
			}
			gatter.transform.localEulerAngles = new Vector3(0, angle, 0);
		}
		// wait after locked
		else if (mode == 4) {
			// Clicks on a locked gate are ignored until this one-second delay runs out.
			delay -= Time.deltaTime;
			if (delay < 0.0f) {
				mode = 0;
			}
		}
	}
}
