/*
 * Every frame sets a fixed color on each of the renderer's first two materials and gives both the
 * same frame from the texture array as their _LightMap.
 */
using UnityEngine;

public class TextureAnimatorSTDLights : MonoBehaviour {
	// animates the emission of a material
	
	public float speed;
	
	public Texture offTexture;
	public Texture[] textures;
	public Color color1;
	public Color color2;
	
	int numTextures;

	float frameTime;
	
	void Start () {
		numTextures = textures.Length;
		if (numTextures == 0) {
			Debug.LogError("Missing Texture Sequence");
			return;
		}
	}
	
	// Update
	void Update ()
	{
		// Colors are set before the empty check, so they still apply when no textures are
		// assigned.
		renderer.materials[0].color = color1;
		renderer.materials[1].color = color2;
		
		if (numTextures == 0)
			return;
		
		frameTime += Time.deltaTime * speed;
		renderer.materials[0].SetTexture("_LightMap",textures[(int)Mathf.Abs(frameTime) % numTextures]);
		renderer.materials[1].SetTexture("_LightMap",textures[(int)Mathf.Abs(frameTime) % numTextures]);
	}
	
}
