/*
 * Cycles a material's _Illum texture through an array, moving one frame per unit of time times
 * speed and wrapping the index by the array length.
 */
using UnityEngine;

public class TextureAnimatorSelfIllum : MonoBehaviour
{
	// animates the emission of a material
	public float speed;
	public Material material;
	public Texture[] textures;

	float frameTime;
	
	// Update
	void Update ()
	{
		int s = textures.Length;
		
		if (s == 0)
			return;
		
		frameTime += Time.deltaTime*speed;
		int index = (int)Mathf.Abs(frameTime) % s;
		
		material.SetTexture("_Illum",textures[index]);
	}
	
} // TextureAnimatorSelfIllum
