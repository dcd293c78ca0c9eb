/*
 * Keeps the animation of the child "sam" model in step with the player-state flags in GameGlobals.
 * Each frame, Update checks only the flags that should end the current mode. When one of them
 * does, it calls switchMode, which picks the next mode by fixed priority (jump, deep water, walk,
 * run, talk, otherwise idle) and starts its clip. Otherwise Update restarts the current clip once
 * it stops playing.
 */
using UnityEngine;

public class SamController : MonoBehaviour {
	
	private UnityEngine.GameObject sam;
	private UnityEngine.Animation samAnimation;

	public Mode mode;
	public enum Mode {
		IDLE = 0,
		WALK,
		RUN,
		TALK,
		JUMP
    }

	void Awake() {
	    sam = transform.Find("sam").gameObject;
		samAnimation = sam.GetComponent<UnityEngine.Animation>();
        mode = Mode.IDLE;
	}

	void Start(){
        samAnimation.Play("idle");
	}

	/// <summary>
	/// Jumping and wading in deep water both play the idle clip. Walk, run and talk are chosen only
	/// when the player is neither disabled nor unable to move.
	/// </summary>
	void switchMode() {
		samAnimation.Stop();

		if (GameGlobals.playerJumping) {
			this.mode = Mode.JUMP;
			samAnimation.Play ("idle");			
		}
		else if (GameGlobals.playerWalkingInDeepWater) {
			this.mode = Mode.IDLE;
			samAnimation.Play ("idle");
		}
		else if (GameGlobals.playerWalking && !GameGlobals.playerRunning && !GameGlobals.playerDisabled && !GameGlobals.playerCantMove) {
			this.mode = Mode.WALK;
			samAnimation.Play ("walk_inplace");			
        }
		else if (GameGlobals.playerRunning && !GameGlobals.playerDisabled && !GameGlobals.playerCantMove) {
			this.mode = Mode.RUN;
			samAnimation.Play ("run_inplace");			
		}
		else if (GameGlobals.playerTalking && !GameGlobals.playerDisabled && !GameGlobals.playerCantMove) {
			this.mode = Mode.TALK;
			samAnimation.Play ("talk");			
		}
		else {
			this.mode = Mode.IDLE;
			samAnimation.Play ("idle");
		}
	}

	void	Update () {

		if (mode == Mode.IDLE) {
			// Because && binds tighter than ||, a jump leaves idle even when the player is
			// disabled. Walking or running leaves idle only outside deep water and while the
			// player is free to move.
			if (GameGlobals.playerJumping || (GameGlobals.playerWalking || GameGlobals.playerRunning) && !GameGlobals.playerWalkingInDeepWater && !GameGlobals.playerDisabled && !GameGlobals.playerCantMove) {
				switchMode ();
			}
			else if (!samAnimation.isPlaying) {
                samAnimation.Play ("idle");
            }
		} else if (mode == Mode.JUMP) {
			if (!GameGlobals.playerJumping) {
				switchMode ();
			}
			else if (!samAnimation.isPlaying) {
				samAnimation.Play ("idle");
			}
		} else if (mode == Mode.RUN) {
			if (!GameGlobals.playerRunning || GameGlobals.playerDisabled || GameGlobals.playerCantMove || GameGlobals.playerJumping) {
				switchMode ();
			}
			else if (!samAnimation.isPlaying) {
				samAnimation.Play ("run_inplace");
			}
		} else if (mode == Mode.WALK) {
			if (!GameGlobals.playerWalking || GameGlobals.playerDisabled || GameGlobals.playerCantMove || GameGlobals.playerRunning || GameGlobals.playerJumping) {
				switchMode ();
			}
			else if (!samAnimation.isPlaying) {
				samAnimation.Play ("walk_inplace");
			}
		} else if (mode == Mode.TALK) {
			// Talk ends only when playerTalking clears; movement flags do not interrupt it here.
			if (!GameGlobals.playerTalking) {
				switchMode ();
			}
			else if (!samAnimation.isPlaying) {
				samAnimation.Play ("talk");
			}
		}
	}
}
