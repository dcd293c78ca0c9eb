/*
 * Plays one clip through a child AudioSource that it creates on demand and destroys when the sound
 * is stopped, leaves range or finishes. Update runs a small state machine driven by the one-frame
 * request flags playNow and stopNow and by the sourceIsActive and isPlaying pair. Requests come
 * from other code, from playOnActivate, or from transformToDetect coming near. While playing,
 * volume is recomputed every frame from sfxVolume, the master SFX volume, the fade-in level, the
 * bus volume and the camera-distance rolloff. A looping sound stays active while out of range and
 * gets a fresh source on re-entry, while a one-shot sound simply deactivates.
 */
using System;
using UnityEngine;

public class MIVEZOAudioSource : MonoBehaviour
{
	public AudioClip soundFile;

	public MasterAudio.BUSNAME bus;

	public float sfxVolume;

	public float minDistance;

	public float maxDistToCamera;

	public float fadeInTime;

	public float pitch;

	public float dopplerLevel;

	public float panLevel;

	public float transformDistance;

	public float fadeRangeMultiplier;

	public bool sourceIsActive;

	public bool playNow;

	public bool stopNow;

	public bool isPlaying;

	public bool playOnActivate;

	public bool loopSound;

	public AudioRolloffMode rollOfMode;

	public float spread;

	[Header("Play only in Boundary")]
	public bool useBoundary;

	public float boundXMin;

	public float boundXMax;

	public float boundYMin;

	public float boundYMax;

	public float boundZMin;

	public float boundZMax;

	[Header("Start Sound when transform in Range")]
	public bool playOnceWhenInRage;

	public Transform transformToDetect;

	private int playInRangeMode;

	[HideInInspector]
	public GameObject audioSourceObj;

	[HideInInspector]
	public AudioSource audioSource;

	private MasterAudioController masterAudio;

	private float fadeVolume;

	private float fadeTimer;

	public bool randomizeStartPosition;

	/// <summary>
	/// Defaults for a new component; a fadeRangeMultiplier of 0.5 fades volume over the outer half
	/// of the span from minDistance to maxDistToCamera.
	/// </summary>
	public MIVEZOAudioSource()
	{
		sfxVolume = 1f;
		minDistance = 10f;
		maxDistToCamera = 50f;
		fadeInTime = 0.01f;
		pitch = 1f;
		dopplerLevel = 0.1f;
		panLevel = 1f;
		transformDistance = 1f;
		fadeRangeMultiplier = 0.5f;
	}

	private void Start()
	{
		masterAudio = MasterAudio.masterAudioController;
		stopNow = false;
		isPlaying = false;
		sourceIsActive = false;
		// playOnActivate becomes a single playNow request and is then cleared, so it only takes
		// effect once.
		if (playOnActivate)
		{
			playNow = true;
		}
		else
		{
			playNow = false;
		}
		playOnActivate = false;
		fadeVolume = 0f;
		fadeTimer = fadeInTime;
		if (transformToDetect == null)
		{
			// With no transformToDetect set, the proximity trigger watches the main camera.
			transformToDetect = Camera.main.transform;
		}
	}

	/// <summary>
	/// Returns 1 up to the start of the fade band and 0 at maxDistToCamera, linear in between; e.g.
	/// min 10, max 50, multiplier 0.5 gives range 40 and fadeRange 20, so at distance 45:
	/// (45-10-20)/20 = 0.75 and the rolloff is 0.25. If maxDistToCamera is not above minDistance,
	/// the result is always 1.
	/// </summary>
	public float calculateDistanceRolloff()
	{
		float rolloff = 1f;
		if (maxDistToCamera > minDistance)
		{
			float range = maxDistToCamera - minDistance;
			float distance = (base.transform.position - Camera.main.transform.position).magnitude;
			distance -= minDistance;
			float fadeRange = range * fadeRangeMultiplier;
			distance -= fadeRange;
			distance = Mathf.Max(0f, distance);
			distance /= fadeRange;
			rolloff = 1f - Mathf.Min(1f, distance);
		}
		return rolloff;
	}

	/// <summary>
	/// Builds a child object at this object's origin and starts playback; fadeVolume is usually 0
	/// here, so the sound starts silent and Update raises it.
	/// </summary>
	private void createNewAudioSource()
	{
		audioSourceObj = new GameObject("MIVEZOAudioSource");
		audioSourceObj.AddComponent<AudioSource>();
		audioSource = audioSourceObj.GetComponent<AudioSource>();
		audioSource.volume = sfxVolume * masterAudio.soundFXMasterVolume * fadeVolume * MasterAudio.busControl.GetVolume(bus) * calculateDistanceRolloff();
		audioSource.maxDistance = maxDistToCamera;
		audioSource.minDistance = minDistance;
		audioSource.clip = soundFile;
		audioSource.loop = loopSound;
		audioSource.pitch = pitch;
		audioSource.rolloffMode = rollOfMode;
		audioSource.dopplerLevel = dopplerLevel;
		audioSource.panLevel = panLevel;
		audioSource.spread = spread;
		audioSourceObj.transform.parent = base.gameObject.transform;
		audioSourceObj.transform.localPosition = Vector3.zero;
		if (randomizeStartPosition)
		{
			// Starts at a random point inside the clip, which requires soundFile to be set.
			audioSource.time = UnityEngine.Random.Range(0f, audioSource.clip.length);
		}
		audioSource.Play();
		playNow = false;
		isPlaying = true;
	}

	/// <summary>
	/// Without a boundary, squared distances are compared to avoid a square root; with a boundary,
	/// only the camera's position is tested against an inclusive axis-aligned box, whatever this
	/// object's position is.
	/// </summary>
	private bool playerInRange()
	{
		if (!useBoundary)
		{
			return (base.gameObject.transform.position - Camera.main.transform.position).sqrMagnitude < maxDistToCamera * maxDistToCamera;
		}
		if (Camera.main.transform.position.x < boundXMin || Camera.main.transform.position.x > boundXMax)
		{
			return false;
		}
		if (Camera.main.transform.position.y < boundYMin || Camera.main.transform.position.y > boundYMax)
		{
			return false;
		}
		if (Camera.main.transform.position.z < boundZMin || Camera.main.transform.position.z > boundZMax)
		{
			return false;
		}
		return true;
	}

	private void Update()
	{
		// Proximity trigger: mode 0 is armed and fires one playNow when the target comes closer
		// than transformDistance; it re-arms only after playback has ended and the target has
		// moved farther away again, so each approach triggers once.
		if (playOnceWhenInRage)
		{
			if (playInRangeMode == 0)
			{
				if ((transformToDetect.position - base.transform.position).sqrMagnitude < transformDistance * transformDistance)
				{
					playInRangeMode = 1;
					playNow = true;
				}
			}
			else if (!isPlaying && (transformToDetect.position - base.transform.position).sqrMagnitude > transformDistance * transformDistance)
			{
				playInRangeMode = 0;
			}
		}
		// A stop request tears everything down and resets the fade, whatever the current state.
		if (stopNow)
		{
			if (audioSourceObj != null)
			{
				UnityEngine.Object.Destroy(audioSourceObj);
			}
			sourceIsActive = false;
			isPlaying = false;
			fadeVolume = 0f;
			fadeTimer = fadeInTime;
			stopNow = false;
		}
		if (!sourceIsActive)
		{
			// A play request restarts the fade; out of range, a looping sound stays active without
			// a source and waits, while a one-shot request is dropped.
			if (playNow)
			{
				fadeVolume = 0f;
				fadeTimer = fadeInTime;
				playNow = false;
				if (playerInRange())
				{
					sourceIsActive = true;
					createNewAudioSource();
				}
				else if (loopSound)
				{
					sourceIsActive = true;
				}
				else
				{
					sourceIsActive = false;
				}
			}
		}
		else if (sourceIsActive)
		{
			// fadeVolume grows by deltaTime/fadeInTime each frame; with the default 0.01 s at 60
			// fps, one frame adds about 1.67, which is clamped to 1.
			if (fadeTimer >= 0f)
			{
				fadeVolume += 1f / fadeInTime * Time.deltaTime;
				fadeTimer -= Time.deltaTime;
				fadeVolume = Mathf.Min(fadeVolume, 1f);
			}
			// Active but without a source: a waiting loop gets its source once in range, and a
			// one-shot gives up.
			if (!isPlaying)
			{
				if (playerInRange())
				{
					createNewAudioSource();
				}
				else if (!loopSound)
				{
					sourceIsActive = false;
				}
			}
			else
			{
				// Parameters are copied every frame, so changes to the public fields take effect
				// while the sound plays.
				audioSource.pitch = pitch;
				audioSource.volume = sfxVolume * masterAudio.soundFXMasterVolume * fadeVolume * MasterAudio.busControl.GetVolume(bus) * calculateDistanceRolloff();
				audioSource.dopplerLevel = dopplerLevel;
				audioSource.panLevel = panLevel;
				audioSource.spread = spread;
				// An inactive bus mutes the source without stopping it.
				if (!MasterAudio.busControl.busActive[(int)bus])
				{
					audioSource.volume = 0f;
				}
				if (playerInRange())
				{
					audioSource.loop = loopSound;
					// A looping sound whose object has vanished is recreated, and a one-shot that
					// has finished is destroyed and its state reset for the next play.
					if (loopSound)
					{
						if (audioSourceObj == null)
						{
							createNewAudioSource();
						}
					}
					else if (!audioSource.isPlaying)
					{
						UnityEngine.Object.Destroy(audioSourceObj);
						audioSourceObj = null;
						isPlaying = false;
						sourceIsActive = false;
						fadeVolume = 0f;
						fadeTimer = fadeInTime;
					}
				}
				else
				{
					// Out of range the source is destroyed; a looping sound stays active, so the
					// !isPlaying branch recreates it once the camera is back in range.
					if (audioSourceObj != null)
					{
						UnityEngine.Object.Destroy(audioSourceObj);
						audioSourceObj = null;
						isPlaying = false;
					}
					if (!loopSound)
					{
						sourceIsActive = false;
					}
				}
			}
		}
		// Requests live for one frame only, so one that arrives while a sound is already active is
		// discarded.
		stopNow = false;
		playNow = false;
	}
}
