/*
 * Applies the static Settings.objectDetail choice to the Terrain on this object at start, then
 * checks the setting every frame and reapplies it when it has changed.
 */
using UnityEngine;

public class SetTerrainDetailLevel : MonoBehaviour {
	private Terrain terrain;
	/// <summary>
	/// Code of the last applied level: 2 for High, 1 for Medium, 0 for anything else.
	/// </summary>
	private int lastTimeDetailLevel;

	void Start () {
		terrain = gameObject.GetComponent<Terrain>();
		setDetailLevel ();
	}

	void setDetailLevel() {
		if(Settings.objectDetail == ObjectDetail.High) {
			terrain.detailObjectDensity=1;
			terrain.detailObjectDistance=90.0f;
			lastTimeDetailLevel = 2;
		} else if(Settings.objectDetail == ObjectDetail.Medium) {
			terrain.detailObjectDensity=0.75f;
			terrain.detailObjectDistance=60;
			lastTimeDetailLevel = 1;
		} else {
			terrain.detailObjectDensity=0.5f;
			terrain.detailObjectDistance=30;
			lastTimeDetailLevel = 0;
		}
	}

	void Update () {
		if (((lastTimeDetailLevel == 2) && (Settings.objectDetail != ObjectDetail.High)) || ((lastTimeDetailLevel == 1) && (Settings.objectDetail != ObjectDetail.Medium)) ||
			((lastTimeDetailLevel == 0) && (Settings.objectDetail != ObjectDetail.Low))) {
			setDetailLevel ();
		}
	}
}
