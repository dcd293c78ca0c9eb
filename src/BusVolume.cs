/*
 * Serializable pair that ties a MasterAudio bus identifier to a volume value.
 */
using System;
using UnityEngine;

[Serializable]
public struct BusVolume
{
	public MasterAudio.BUSNAME busId;

	public float busVolume;
}
