/*
 * Runs a per-frame state machine for a dog that guards one pasture (dogWeide). While the dog is
 * asleep, a sleep intensity rises slowly. It falls when a cow falls on its pasture, or when the
 * player moves or uses the flashlight nearby while on that same pasture. When it reaches zero the
 * dog stands up, then chases if the player is still on the pasture, or lies down again otherwise.
 * A chase ends when the player leaves, sending the dog walking home where attention can restart
 * it, or when the dog gets within 1 unit, which zeroes health. Sleep intensity also drives the
 * sleep audio volume every frame.
 */
using UnityEngine;

public class DogController : MonoBehaviour {
	public enum DogMode{SLEEP, GO_TO_SLEEP, STAND_UP, GO_TO_DOG_HOUSE,CHASE_PLAYER};
	/// <summary>
	/// Capped at 1 at the end of every Update; reaching 0 while in SLEEP wakes the dog.
	/// </summary>
	public float dogSleepIntensity;
	/// <summary>
	/// Seconds between destination refreshes while chasing.
	/// </summary>
	public float dogRepathTime;
	public bool playerInRange;
	/// <summary>
	/// Per-second amount subtracted from dogSleepIntensity while the player is within the 40-unit
	/// radius.
	/// </summary>
	public float wakeUpValue;
	/// <summary>
	/// Alertness while walking home; it is clamped to 0..1 there, and reaching 1 restarts the
	/// chase.
	/// </summary>
	public float dogAttention;
	public float dogChaseSpeed;
	public GameGlobals.Weide dogWeide;
	public DogController.DogMode dogMode;
	private Animation dogAnimation;
	private NavMeshAgent dogAgent;
	private float repathDelay;
	private float soundDelay;
	private float soundDelayFootsteps;
	private GameObject sound;
	private MIVEZOAudioSource mivezoAudioSourceSleep;
	/// <summary>
	/// Captured in Awake as the starting spot, then used as the walk-home target and arrival check.
	/// </summary>
	private Vector3 dogHouseSleepPosition;
	

	void Awake () {
		this.dogAnimation = this.GetComponent<Animation>();
		this.dogAgent = this.GetComponent<NavMeshAgent>();
		this.dogAnimation["sleep"].speed = 1.7f;
		this.mivezoAudioSourceSleep = this.GetComponent<MIVEZOAudioSource>();
		this.playerInRange = false;
		this.dogHouseSleepPosition = transform.position;
	}
	
	void Start () {
		this.dogSleepIntensity = 1.0f;
		this.dogAttention = 0;
		this.dogAnimation.Stop();
		this.dogAnimation.Play("sleep");
		this.dogMode = DogController.DogMode.SLEEP;
		this.dogAgent.baseOffset = 0;
		this.mivezoAudioSourceSleep.sfxVolume = this.dogSleepIntensity;
	}
	
	void Update () {
		if(this.dogMode == DogController.DogMode.SLEEP)
		{
			if(this.mivezoAudioSourceSleep.isPlaying == false)
				this.mivezoAudioSourceSleep.playNow = true;
			// Undisturbed sleep deepens 0.01 per second, so going from 0.2 back to the cap of 1
			// takes 80 seconds.
			this.dogSleepIntensity += Time.deltaTime * 0.01f;
			if(GameGlobals.roomInfo.weide == this.dogWeide){
				if(GameGlobals.cowFallingOnWeide == this.dogWeide)
				{
					// Consumes the shared flag so one cow event costs sleep only once; the growl
					// gets louder as sleep gets lighter, e.g. intensity 0.3 gives volume 0.7.
					GameGlobals.cowFallingOnWeide = GameGlobals.Weide.NONE;
					this.dogSleepIntensity -= 0.5f;
					MasterAudio.soundPlayAtPosition("hundKnurrt", this.transform.position, (1-Mathf.Clamp01(this.dogSleepIntensity))*1.0f);
				}
				float playerMentalRadius = 40;
				// Squared comparison tests the 40-unit radius without a square root; the exact
				// distance is only computed inside.
				if((GameGlobals.player.transform.position - this.transform.position).sqrMagnitude < playerMentalRadius * playerMentalRadius){
					this.playerInRange = true;
					float dist = Vector3.Distance(GameGlobals.player.transform.position, this.transform.position);
					// Example: walking without the flashlight at distance 20 gives (40-20)/800 =
					// 0.025 per second, so a dog at intensity 1 wakes in 40 seconds; running with
					// the flashlight at the same distance gives 0.1.
					if(GameGlobals.playerWalking == true){
						if(GameGlobals.flashlightActive){
							this.wakeUpValue = (playerMentalRadius - dist)/300;
						}else{
							this.wakeUpValue = (playerMentalRadius - dist)/800;
						}
					}else if(GameGlobals.playerRunning == true){
						if(GameGlobals.flashlightActive){
							this.wakeUpValue = (playerMentalRadius - dist)/200;
						}else{
							this.wakeUpValue = (playerMentalRadius - dist)/400;
						}
					}else if((GameGlobals.flashlightActive == true) && (dist < 5)){
						this.wakeUpValue = (playerMentalRadius - dist)/350;
					}else{
						// A still player lets the last wake rate fade by 0.15 per second down to
						// 0, instead of stopping sleep loss at once.
						this.wakeUpValue -= Time.deltaTime*0.15f;
						if(this.wakeUpValue < 0)
							this.wakeUpValue = 0;
					}
					this.dogSleepIntensity -= this.wakeUpValue * Time.deltaTime;
				}else{
					this.playerInRange = false;
					this.wakeUpValue = 0;
				}
			}
			if(this.dogSleepIntensity <= 0){
				this.dogSleepIntensity = 0;
				// Any pending cow event is dropped on waking so it is not counted again later.
				GameGlobals.cowFallingOnWeide = GameGlobals.Weide.NONE;
				this.dogAnimation.Stop();
				this.dogAnimation.Play("standUp");
				this.mivezoAudioSourceSleep.stopNow = true;
				this.dogMode = DogController.DogMode.STAND_UP;
			}
		}else if(this.dogMode == DogController.DogMode.STAND_UP){
			this.dogAttention = 0;
			this.dogSleepIntensity = 0;
			this.wakeUpValue =0;
			// Waits for the standUp clip to finish before choosing between chasing and lying down
			// again.
			if(this.dogAnimation.isPlaying == false){
				if(GameGlobals.roomInfo.weide == this.dogWeide){
					this.dogAnimation.Play("run");
					this.dogMode = DogController.DogMode.CHASE_PLAYER;
					this.dogAgent.destination = GameGlobals.player.transform.position;
					this.repathDelay = 0;
				}else{
					this.dogMode = DogController.DogMode.GO_TO_SLEEP;
					this.dogAnimation.Play("lieDown");
				}
			}
		}else if(this.dogMode == DogController.DogMode.GO_TO_SLEEP){
			if(this.dogAnimation.isPlaying == false){
				this.dogMode = DogController.DogMode.SLEEP;
				// Re-sleeps lighter than the initial 1.0, so the dog can be woken again sooner.
				this.dogSleepIntensity = 0.2f;
				this.dogAnimation.Play("sleep");
				this.dogAttention = 0;
			}
		}else if(this.dogMode == DogController.DogMode.GO_TO_DOG_HOUSE){
			float dist = Vector3.Distance(GameGlobals.player.transform.position, this.transform.position);
			// Attention decays 0.05 per second, floored at 0.
			this.dogAttention -= Time.deltaTime * 0.05f;
			if(this.dogAttention < 0)
				this.dogAttention = 0;

			// Arrival needs both a nearly finished path and being within 1 unit of the house
			// position.
			if((this.dogAgent.remainingDistance < 0.1f) && (Vector3.Distance(this.dogHouseSleepPosition, this.transform.position) < 1)){
				this.dogAnimation.Stop ();
				this.dogMode = DogController.DogMode.GO_TO_SLEEP;
				this.dogAnimation.Play("lieDown");
				return;
			}
			if(GameGlobals.cowFallingOnWeide == this.dogWeide)
			{
				GameGlobals.cowFallingOnWeide = GameGlobals.Weide.NONE;
				this.dogAttention += 0.5f;
				MasterAudio.soundPlayAtPosition("hundKnurrt", this.transform.position, 1);
			}
			if(GameGlobals.roomInfo.weide == this.dogWeide){
				// Flashlight and movement gains add together and are scaled by 2, 1 or 0.5 for
				// distances under 20, 35 or 50. Example: running with the flashlight at 15 units
				// gives 0.4 + 0.4 = 0.8 per second, reaching 1 from 0 in 1.25 seconds.
				if(dist < 20){
					if(GameGlobals.flashlightActive == true)
						this.dogAttention += Time.deltaTime * 0.2f * 2;
					if(GameGlobals.playerRunning == true)
						this.dogAttention += Time.deltaTime * 0.2f * 2;
					else if(GameGlobals.playerWalking)
						this.dogAttention += Time.deltaTime * 0.05f * 2;
				}else if(dist < 35){
					if(GameGlobals.flashlightActive == true)
						this.dogAttention += Time.deltaTime * 0.2f * 1;
					if(GameGlobals.playerRunning == true)
						this.dogAttention += Time.deltaTime * 0.2f * 1;
					else if(GameGlobals.playerWalking)
						this.dogAttention += Time.deltaTime * 0.05f * 1;
				}else if(dist < 50){
					if(GameGlobals.flashlightActive == true)
						this.dogAttention += Time.deltaTime * 0.2f * 0.5f;
					if(GameGlobals.playerRunning == true)
						this.dogAttention += Time.deltaTime * 0.2f * 0.5f;
					else if(GameGlobals.playerWalking)
						this.dogAttention += Time.deltaTime * 0.05f * 0.5f;
				}
				if(this.dogAttention >= 1){
					this.dogAttention = 1;
				}
			}
			// Calm walk when the player is off the pasture or attention is under 0.05; between
			// 0.05 and 1 neither branch runs and the agent keeps its previous settings.
			if((GameGlobals.roomInfo.weide != this.dogWeide) || (this.dogAttention < 0.05f)){
				this.dogAgent.speed = 1;
				this.dogAgent.angularSpeed=240;
				this.soundDelay -= Time.deltaTime;
				if(this.soundDelay < 0){
					// Growl odds are 1 in rand, rising as the player nears, e.g. 1 in 3 between 10
					// and 20 units; at 5 or less no branch matches and rand stays 6.
					int rand=6;
					if(dist > 40){
						rand = 6;
					}
					else if(dist > 30){
						rand = 5;
					}
					else if(dist > 20){
						rand = 4;
					}
					else if(dist > 10){
						rand = 3;
					}
					else if(dist > 5){
						rand = 2;
					}
					if(UnityEngine.Random.Range(0,rand) == 0)
						MasterAudio.soundPlayAtPositionAndFollowTransform("hundKnurrt", this.gameObject.transform, Vector3.zero, 0.5f);
					else
						MasterAudio.soundPlayAtPositionAndFollowTransform("hundRennt", this.gameObject.transform, Vector3.zero, 0.5f);
					// Vocal sounds repeat every 1.2 seconds and footsteps every 0.5 seconds.
					this.soundDelay = 1.2f;
				}
				this.soundDelayFootsteps -= Time.deltaTime;
				if(this.soundDelayFootsteps < 0){
					MasterAudio.soundPlayAtPositionAndFollowTransform("footstepGrassDrySlow", this.gameObject.transform, Vector3.zero, 0.4f);
					this.soundDelayFootsteps = 0.5f;
				}
			}else if(this.dogAttention >= 1){
				this.dogAnimation.Play("run");
				this.dogMode = DogController.DogMode.CHASE_PLAYER;
				this.dogAgent.destination = GameGlobals.player.transform.position;
				this.repathDelay = 0;
			}
		}else if(this.dogMode == DogController.DogMode.CHASE_PLAYER){
			float dist = Vector3.Distance(GameGlobals.player.transform.position, this.transform.position);
			if(GameGlobals.roomInfo.weide != this.dogWeide){//Spieler außerhalb der Wiese
				this.dogAgent.destination = this.dogHouseSleepPosition;
				this.dogMode = DogController.DogMode.GO_TO_DOG_HOUSE;
				this.dogAnimation.Stop();
				this.dogAnimation.Play("walk");
				// Attention starts high and decays 0.05 per second, so for about 19 seconds a
				// returning player finds the dog above the calm threshold.
				this.dogAttention = 1;
			}else if(dist < 1){
				//Steamworks Cheev
				GameGlobals.health = 0;
				// This runs every frame while the dog stays within 1 unit.
				GameGlobals.mainGame.steamworks.SetAchievement("ACH_0009_DOG");
			}else{
				//run
				this.dogAgent.speed = this.dogChaseSpeed;
				this.dogAgent.angularSpeed=360;
				
				this.soundDelay -= Time.deltaTime;
				if(this.soundDelay < 0){
					// Bark odds are 1 in rand: 1 in 3 beyond 30 units, 1 in 2 beyond 20, certain
					// beyond 10 (Range(0,1) is always 0), and 1 in 3 again at 10 or less.
					int rand=3;
					if(dist > 30){
						rand = 3;
					}
					else if(dist > 20){
						rand = 2;
					}
					else if(dist > 10){
						rand = 1;
					}
					if(UnityEngine.Random.Range(0,rand) == 0)
						MasterAudio.soundPlayAtPositionAndFollowTransform("hundBellt", this.gameObject.transform, Vector3.zero, 1);
					else
						MasterAudio.soundPlayAtPositionAndFollowTransform("hundRennt", this.gameObject.transform, Vector3.zero, 1);
					this.soundDelay = 0.6f;
				}
				this.soundDelayFootsteps -= Time.deltaTime;
				if(this.soundDelayFootsteps < 0){
					MasterAudio.soundPlayAtPositionAndFollowTransform("footstepGrassDryFast", this.gameObject.transform, Vector3.zero, 0.4f);
					this.soundDelayFootsteps = 0.3f;
				}
				this.repathDelay += Time.deltaTime;
				// Refreshes the target every dogRepathTime seconds or as soon as the old target is
				// reached.
				if(this.repathDelay >= this.dogRepathTime || dogAgent.remainingDistance < 0.1f){
					this.dogAgent.destination = GameGlobals.player.transform.position;
					this.repathDelay = 0;
				}
			}
		}
		if(this.dogSleepIntensity > 1)
			this.dogSleepIntensity = 1;
		// Outside SLEEP the intensity is kept at 0 by STAND_UP and only set again on re-sleeping,
		// so the sleep source is muted while awake.
		this.mivezoAudioSourceSleep.sfxVolume = this.dogSleepIntensity*0.75f;
	}
}
