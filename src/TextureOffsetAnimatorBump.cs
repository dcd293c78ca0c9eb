using UnityEngine;

/// <summary>
/// Same sheet stepping as TextureOffsetAnimator, but always on material 0. The _BumpMap scale and
/// offset are set equal to the main texture's, so the normal map shows the same frame.
/// </summary>
public class TextureOffsetAnimatorBump : MonoBehaviour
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

	Vector2[] pos;

	//internal reg
	float frameTime;
	float xoffset;
	float yoffset;
			
	// executed on initializing
	void Start ()
	{		
		frameTime = startFrame;
		
		// Clamped to one cell so the centring offset stays non-negative.
		if(xFrameSize>1)
		{
			xFrameSize=1;
		}
		if(yFrameSize>1)
		{
			yFrameSize=1;
		}
		
		pos = new Vector2[xFrames*yFrames];
		xoffset = (1f/xFrames*(1-xFrameSize))/2;
		yoffset = (1f/yFrames*(1-yFrameSize))/2;
		
		//Scale main tiling and the bumpmap to fit the spritesheet
		renderer.materials[0].mainTextureScale = new Vector2(1f/xFrames*xFrameSize, 1f/yFrames*yFrameSize);
		// Must match the main texture scale or the normal map drifts off the frame.
		renderer.materials[0].SetTextureScale("_BumpMap", new Vector2(1f/xFrames*xFrameSize, 1f/yFrames*yFrameSize));
		
		int y=0;
		while(y<yFrames)
		{
			for(int i = 0; i < xFrames; i++)
			{
				float x = 0+(1f/xFrames)*i+xoffset;
				// Row 0 is the top row since v runs bottom-up; frames run left to right, top to
				// bottom.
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
			// totalFrames must not exceed xFrames*yFrames or the index leaves pos.
			renderer.materials[0].mainTextureOffset = pos[(int)Mathf.Abs(frameTime) % (totalFrames)];
			renderer.materials[0].SetTextureOffset("_BumpMap", pos[(int)Mathf.Abs(frameTime) % (totalFrames)]);
		}
		else
		{//does not loop
			if(frameTime>=totalFrames)
			{//destroys the object that the script is found on when the end of the animation is reached
				Destroy(gameObject);
				return;
			}
			else
			{
				renderer.materials[0].mainTextureOffset = pos[(int)Mathf.Abs(frameTime)]; 
				renderer.materials[0].SetTextureOffset("_BumpMap", pos[(int)Mathf.Abs(frameTime)]);
			}
		}
		
		//rotation towards camera
		if(rotateToCam)
		{
			// Takes precedence over lookAtCam.
			transform.eulerAngles = new Vector3 (0,GameGlobals.mainCameraTransform.eulerAngles.y,0);
		}
		else if(lookAtCam)
		{
			transform.LookAt(GameGlobals.mainCameraTransform);
		}
	}
}
