using System;
using UnityEngine;

/// <summary>
/// Places random cowpats on four pastures and stops the player for a while on stepping into one.
/// </summary>
public class KuhfladenController : MonoBehaviour
{
	public int[] levelKuhfladenCount;
	public float kuhfladenDelayTime = 1.5f;
	public int mode;
	private float delay;
	private Transform weide1;
	private Transform weide2;
	private Transform weide3;
	private Transform weide4;
	public Vector3[] kuhfladenPosList;
	public GameObject[] kuhfladenWeide1;
	public GameObject[] kuhfladenWeide2;
	public GameObject[] kuhfladenWeide3;
	public GameObject[] kuhfladenWeide4;
	private int lastKuhfladen;
	public int levelIndex;
	private void Awake()
	{
		this.weide1 = base.transform.Find("weide1");
		this.weide2 = base.transform.Find("weide2");
		this.weide3 = base.transform.Find("weide3");
		this.weide4 = base.transform.Find("weide4");
	}
	private void Start()
	{
		// Holds levelKuhfladenCount[level] entries for each pasture, filled pasture by pasture.
		// With a count of 3 that makes 12 slots.
		this.kuhfladenPosList = new Vector3[this.levelKuhfladenCount[GameGlobals.levelIndex] * 4];
		this.levelIndex = GameGlobals.levelIndex;
		int num = this.levelKuhfladenCount[GameGlobals.levelIndex];
		this.kuhfladenWeide1 = new GameObject[this.weide1.childCount];
		this.kuhfladenWeide2 = new GameObject[this.weide2.childCount];
		this.kuhfladenWeide3 = new GameObject[this.weide3.childCount];
		this.kuhfladenWeide4 = new GameObject[this.weide4.childCount];
		int num2 = 0;
		// All children start hidden. The renderer flag is then used as the "already chosen" marker
		// for the random pick below.
		foreach (Transform transform in this.weide1)
		{
			this.kuhfladenWeide1[num2] = transform.gameObject;
			transform.gameObject.SetActive(false);
			transform.gameObject.renderer.enabled = false;
			num2++;
		}
		num2 = 0;
		foreach (Transform transform2 in this.weide2)
		{
			this.kuhfladenWeide2[num2] = transform2.gameObject;
			transform2.gameObject.SetActive(false);
			transform2.gameObject.renderer.enabled = false;
			num2++;
		}
		num2 = 0;
		foreach (Transform transform3 in this.weide3)
		{
			this.kuhfladenWeide3[num2] = transform3.gameObject;
			transform3.gameObject.SetActive(false);
			transform3.gameObject.renderer.enabled = false;
			num2++;
		}
		num2 = 0;
		foreach (Transform transform4 in this.weide4)
		{
			this.kuhfladenWeide4[num2] = transform4.gameObject;
			transform4.gameObject.SetActive(false);
			transform4.gameObject.renderer.enabled = false;
			num2++;
		}
		int i = 0;
		int num3 = 0;
		// Picks again until enough distinct children are chosen. This never ends if a pasture has
		// fewer children than the count.
		while (i < num)
		{
			int num4 = UnityEngine.Random.Range(0, this.kuhfladenWeide1.Length);
			if (!this.kuhfladenWeide1[num4].renderer.enabled)
			{
				this.kuhfladenWeide1[num4].SetActive(true);
				this.kuhfladenWeide1[num4].renderer.enabled = true;
				this.kuhfladenPosList[num3] = this.kuhfladenWeide1[num4].transform.position;
				i++;
				num3++;
			}
		}
		i = 0;
		while (i < num)
		{
			int num5 = UnityEngine.Random.Range(0, this.kuhfladenWeide2.Length);
			if (!this.kuhfladenWeide2[num5].renderer.enabled)
			{
				this.kuhfladenWeide2[num5].SetActive(true);
				this.kuhfladenWeide2[num5].renderer.enabled = true;
				this.kuhfladenPosList[num3] = this.kuhfladenWeide2[num5].transform.position;
				i++;
				num3++;
			}
		}
		i = 0;
		while (i < num)
		{
			int num6 = UnityEngine.Random.Range(0, this.kuhfladenWeide3.Length);
			if (!this.kuhfladenWeide3[num6].renderer.enabled)
			{
				this.kuhfladenWeide3[num6].SetActive(true);
				this.kuhfladenWeide3[num6].renderer.enabled = true;
				this.kuhfladenPosList[num3] = this.kuhfladenWeide3[num6].transform.position;
				i++;
				num3++;
			}
		}
		i = 0;
		while (i < num)
		{
			int num7 = UnityEngine.Random.Range(0, this.kuhfladenWeide4.Length);
			if (!this.kuhfladenWeide4[num7].renderer.enabled)
			{
				this.kuhfladenWeide4[num7].SetActive(true);
				this.kuhfladenWeide4[num7].renderer.enabled = true;
				this.kuhfladenPosList[num3] = this.kuhfladenWeide4[num7].transform.position;
				i++;
				num3++;
			}
		}
		this.mode = 0;
		this.delay = 0f;
		this.lastKuhfladen = -1;
	}
	private void Update()
	{
		if (this.mode == 0)
		{
			for (int i = 0; i < this.kuhfladenPosList.Length; i++)
			{
				if (i != this.lastKuhfladen)
				{
					float x = GameGlobals.player.transform.position.x;
					float z = GameGlobals.player.transform.position.z;
					float x2 = this.kuhfladenPosList[i].x;
					float z2 = this.kuhfladenPosList[i].z;
					// The squared distance on the ground plane is under 0.08, which means within
					// about 0.28 units.
					if ((x - x2) * (x - x2) + (z - z2) * (z - z2) < 0.08f)
					{
						MasterAudio.sound2DPlay("kuhfladen", 1f, 0f);
						GameGlobals.mainGame.steamworks.SetAchievement("ACH_0010_COWPAT");
						GameGlobals.playerDisabled = true;
						// This cowpat is remembered so it cannot trigger again until the player
						// has moved away.
						this.lastKuhfladen = i;
						this.mode = 1;
						this.delay = this.kuhfladenDelayTime;
					}
				}
			}
			return;
		}
		if (this.mode == 1)
		{
			this.delay -= Time.deltaTime;
			if (this.delay < 0f)
			{
				this.mode = 2;
				GameGlobals.playerDisabled = false;
				return;
			}
		}
		else if (this.mode == 2)
		{
			float x3 = GameGlobals.player.transform.position.x;
			float z3 = GameGlobals.player.transform.position.z;
			float x4 = this.kuhfladenPosList[this.lastKuhfladen].x;
			float z4 = this.kuhfladenPosList[this.lastKuhfladen].z;
			// The player must move more than about 0.71 units away (squared 0.5) before the
			// cowpats are armed again. This distance is larger than the trigger radius, so
			// standing still does not trigger again and again.
			if ((x3 - x4) * (x3 - x4) + (z3 - z4) * (z3 - z4) > 0.5f)
			{
				this.lastKuhfladen = -1;
				this.mode = 0;
			}
		}
	}
}
