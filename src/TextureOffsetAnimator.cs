using UnityEngine;

/// <summary>
/// Steps the material's texture offset through a grid sprite sheet, one cell per frame.
/// </summary>
public class TextureOffsetAnimator : MonoBehaviour
{
	//initial settings
	public bool loop = true;
	public bool rotateToCam = false; //rotate the object on the y axis to always face the camera
	public bool lookAtCam = false; //rotate the object on ALL axis to always face the camera
	public float speed = 0; //speed of the animation playback
	public int totalFrames = 16; //total number of frames in the animation
	public int xFrames = 4; //number of squares on the x of the spritesheet
	public int yFrames = 4; //number of squares on the y of the spritesheet
	public float xFrameSize = 1; //size of one frame on the x axis (in squares)
	public float yFrameSize = 1; //size of one frame on the y axis ( " ) 
	public int startFrame = 0; //choose what frame the animation starts at (0 is the first)
	public int matIndex = 0; //the index of your material, if there are more than one

	Vector2[] pos;

	//internal reg
	float frameTime;
	float xoffset;
	float yoffset;
			
	// executed on initializing
	void Start ()
	{		
		frameTime = startFrame;
		
		// Clamped to one cell so the centring offset below never goes negative.
		if(xFrameSize>1)
		{
			xFrameSize=1;
		}
		if(yFrameSize>1)
		{
			yFrameSize=1;
		}
		
		pos = new Vector2[xFrames*yFrames];
		// Half of the unused part of a cell, which centres a smaller frame. For example, 4 columns
		// at size 0.5 give 0.25*0.5/2 = 0.0625.
		xoffset = (1f/xFrames*(1-xFrameSize))/2;
		yoffset = (1f/yFrames*(1-yFrameSize))/2;
		//Create a material instance, scale the tiling to...erm...tile...based on the spitsheet-cell count
		renderer.materials[matIndex].mainTextureScale = new Vector2(1f / xFrames * xFrameSize, 1f/ yFrames * yFrameSize);
		
		int y=0;
		while(y<yFrames)
		{
			for(int i = 0; i < xFrames; i++)
			{
				float x = 0+(1f/xFrames)*i+xoffset;
				// UV v runs bottom-up, so row 0 is the top row; with 4 rows it starts at v 0.75.
				// Frames run left to right, top to bottom.
				float j = ((1-1f/yFrames)-(1f/yFrames)*y)+yoffset;
				pos[y*xFrames+i]= new Vector2(x,j);			
			}
			y+=1;
		}
	}
	
	// executed on every frame
	void Update () 
	{
		frameTime += Time.deltaTime*speed;
		
		if(loop)
		{//loops
			// totalFrames must not exceed xFrames*yFrames or the index leaves pos. A negative
			// frameTime is read by its magnitude.
			renderer.materials[matIndex].mainTextureOffset = pos[(int)Mathf.Abs(frameTime) % (totalFrames)]; 
		}
		else
		{//does not loop
			// With speed 0 or below, this only fires if startFrame is already at or past
			// totalFrames.
			if(frameTime>=totalFrames)
			{//destroys the object that the script is found on when the end of the animation is reached
				Destroy(gameObject);
				return;
			}
			else
			{
				renderer.materials[matIndex].mainTextureOffset = pos[(int)Mathf.Abs(frameTime)]; 
			}
		}
		
		//rotation towards camera
		if(rotateToCam)
		{
			// Takes precedence over lookAtCam when both are set.
			transform.eulerAngles = new Vector3 (0,GameGlobals.mainCameraTransform.eulerAngles.y,0);
		}
		else if(lookAtCam)
		{
			transform.LookAt(GameGlobals.mainCameraTransform);
		}
	}
}
