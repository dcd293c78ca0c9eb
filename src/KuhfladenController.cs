/*
 * Scatters cowpats at random over four pastures each level and stops the player who steps on one.
 * Start hides every child of weide1 to weide4, then reveals levelKuhfladenCount[level] distinct
 * children per pasture and records their world positions. Update then runs three modes. It watches
 * for contact, holds the player disabled for kuhfladenDelayTime after a hit, and waits until the
 * player has moved off that cowpat before watching again.
 */
using System;
using UnityEngine;

public class KuhfladenController : MonoBehaviour
{
	/// <summary>
	/// Cowpats per pasture, indexed by GameGlobals.levelIndex. Each entry must not exceed the child
	/// count of any pasture.
	/// </summary>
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
	/// <summary>
	/// Copy of GameGlobals.levelIndex taken in Start.
	/// </summary>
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
		// Four pastures times the per-level count. With a count of 3, entries 0–2 belong to
		// weide1, 3–5 to weide2 and so on, since posIndex carries on across the four loops below.
		this.kuhfladenPosList = new Vector3[this.levelKuhfladenCount[GameGlobals.levelIndex] * 4];
		this.levelIndex = GameGlobals.levelIndex;
		int count = this.levelKuhfladenCount[GameGlobals.levelIndex];
		this.kuhfladenWeide1 = new GameObject[this.weide1.childCount];
		this.kuhfladenWeide2 = new GameObject[this.weide2.childCount];
		this.kuhfladenWeide3 = new GameObject[this.weide3.childCount];
		this.kuhfladenWeide4 = new GameObject[this.weide4.childCount];
		int childIndex = 0;
		foreach (Transform child in this.weide1)
		{
			this.kuhfladenWeide1[childIndex] = child.gameObject;
			// Disabling the renderer too marks the child as not yet picked, which the selection
			// loops test.
			child.gameObject.SetActive(false);
			child.gameObject.renderer.enabled = false;
			childIndex++;
		}
		childIndex = 0;
		foreach (Transform child in this.weide2)
		{
			this.kuhfladenWeide2[childIndex] = child.gameObject;
			child.gameObject.SetActive(false);
			child.gameObject.renderer.enabled = false;
			childIndex++;
		}
		childIndex = 0;
		foreach (Transform child in this.weide3)
		{
			this.kuhfladenWeide3[childIndex] = child.gameObject;
			child.gameObject.SetActive(false);
			child.gameObject.renderer.enabled = false;
			childIndex++;
		}
		childIndex = 0;
		foreach (Transform child in this.weide4)
		{
			this.kuhfladenWeide4[childIndex] = child.gameObject;
			child.gameObject.SetActive(false);
			child.gameObject.renderer.enabled = false;
			childIndex++;
		}
		int i = 0;
		int posIndex = 0;
		// Draws random children until count distinct ones are shown, skipping repeats. If count
		// exceeded the pasture's children, no unpicked child would remain and the loop would not
		// end.
		while (i < count)
		{
			int pick = UnityEngine.Random.Range(0, this.kuhfladenWeide1.Length);
			if (!this.kuhfladenWeide1[pick].renderer.enabled)
			{
				this.kuhfladenWeide1[pick].SetActive(true);
				this.kuhfladenWeide1[pick].renderer.enabled = true;
				this.kuhfladenPosList[posIndex] = this.kuhfladenWeide1[pick].transform.position;
				i++;
				posIndex++;
			}
		}
		i = 0;
		while (i < count)
		{
			int pick = UnityEngine.Random.Range(0, this.kuhfladenWeide2.Length);
			if (!this.kuhfladenWeide2[pick].renderer.enabled)
			{
				this.kuhfladenWeide2[pick].SetActive(true);
				this.kuhfladenWeide2[pick].renderer.enabled = true;
				this.kuhfladenPosList[posIndex] = this.kuhfladenWeide2[pick].transform.position;
				i++;
				posIndex++;
			}
		}
		i = 0;
		while (i < count)
		{
			int pick = UnityEngine.Random.Range(0, this.kuhfladenWeide3.Length);
			if (!this.kuhfladenWeide3[pick].renderer.enabled)
			{
				this.kuhfladenWeide3[pick].SetActive(true);
				this.kuhfladenWeide3[pick].renderer.enabled = true;
				this.kuhfladenPosList[posIndex] = this.kuhfladenWeide3[pick].transform.position;
				i++;
				posIndex++;
			}
		}
		i = 0;
		while (i < count)
		{
			int pick = UnityEngine.Random.Range(0, this.kuhfladenWeide4.Length);
			if (!this.kuhfladenWeide4[pick].renderer.enabled)
			{
				this.kuhfladenWeide4[pick].SetActive(true);
				this.kuhfladenWeide4[pick].renderer.enabled = true;
				this.kuhfladenPosList[posIndex] = this.kuhfladenWeide4[pick].transform.position;
				i++;
				posIndex++;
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
					float cowpatX = this.kuhfladenPosList[i].x;
					float cowpatZ = this.kuhfladenPosList[i].z;
					// Compares squared distance on the ground plane only, so height is ignored;
					// 0.08 means within about 0.28 units.
					if ((x - cowpatX) * (x - cowpatX) + (z - cowpatZ) * (z - cowpatZ) < 0.08f)
					{
						MasterAudio.sound2DPlay("kuhfladen", 1f, 0f);
						GameGlobals.mainGame.steamworks.SetAchievement("ACH_0010_COWPAT");
						GameGlobals.playerDisabled = true;
						// Remembers which cowpat was hit so mode 2 can measure the distance from
						// it.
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
			// The player stays disabled for kuhfladenDelayTime seconds, 1.5 by default.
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
			float x = GameGlobals.player.transform.position.x;
			float z = GameGlobals.player.transform.position.z;
			float cowpatX = this.kuhfladenPosList[this.lastKuhfladen].x;
			float cowpatZ = this.kuhfladenPosList[this.lastKuhfladen].z;
			// Re-arms only once the player is more than about 0.71 units away, well beyond the
			// 0.28 trigger radius, so standing still on the cowpat does not set it off again.
			if ((x - cowpatX) * (x - cowpatX) + (z - cowpatZ) * (z - cowpatZ) > 0.5f)
			{
				this.lastKuhfladen = -1;
				this.mode = 0;
			}
		}
	}
}
