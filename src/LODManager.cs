using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Distance culling for static objects handed over by LOD: each renderer shows only within its
/// distFar of the main camera, checked every frame. Lives on a GameObject made on first use, so a
/// scene load removes it with the scene and the next use makes a new one.
/// </summary>
public class LODManager : MonoBehaviour {
	private static LODManager s_instance;

	public static LODManager instance {
		get {
			if (s_instance == null) {
				s_instance = new GameObject("LODManager").AddComponent<LODManager>();
			}
			return s_instance;
		}
	}

	private List<Renderer> m_renderers = new List<Renderer>();
	private List<float> m_distFarQuad = new List<float>();

	/// <summary>
	/// Returns false when go has no renderer; otherwise the object is taken over.
	/// </summary>
	public bool insertStaticObject(GameObject go, float distFar) {
		Renderer r = go.renderer;
		if (r == null) {
			return false;
		}
		m_renderers.Add(r);
		m_distFarQuad.Add(distFar * distFar);
		UpdateVisibility();
		return true;
	}

	void Update() {
		UpdateVisibility();
	}

	private void UpdateVisibility() {
		Transform cam = GameGlobals.mainCameraTransform;
		if (cam == null && Camera.main != null) {
			cam = Camera.main.transform;
		}
		if (cam == null) {
			return;
		}
		for (int i = m_renderers.Count - 1; i >= 0; i--) {
			Renderer r = m_renderers[i];
			// Objects destroyed since they were added are dropped.
			if (r == null) {
				m_renderers.RemoveAt(i);
				m_distFarQuad.RemoveAt(i);
				continue;
			}
			r.enabled = (r.transform.position - cam.position).sqrMagnitude < m_distFarQuad[i];
		}
	}
}
