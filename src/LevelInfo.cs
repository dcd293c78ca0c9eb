/*
 * Holds the per-level settings that LevelController.Start reads from the selected level object;
 * gatters 2 to 4 default to closed.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {

	public int levelTimeMinutes;
	public int levelTimeSeconds;

	public int levelCowCount;

	public bool kuhfladenActive;

	public bool gatter1Closed;
	public bool gatter2Closed = true;
	public bool gatter3Closed = true;
	public bool gatter4Closed = true;

	public bool wildschweinActive;

	public float dogRepathTime = 2f;
	public float dogChaseSpeed = 4f;

}
