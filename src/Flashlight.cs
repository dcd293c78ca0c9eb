/*
 * Flickers and sways a Light every frame. Three sine waves form a noise term: in normal mode small
 * deviations are flattened in proportion to battery power and above 0.75 battery the light holds
 * its base intensity, while in distortion mode intensity follows the noise and a sound is started
 * when none is held. motionFactor, raised by running or walking and decaying otherwise, scales a
 * positional sway and a pitch.
 */
using UnityEngine;

public class Flashlight : MonoBehaviour {

	private Light lightSource;
	private float baseIntensity;
	
	private float index1;
	private float index2;
	private float index3;
	
	private float xindex1;
	private float xindex2;
	private float yindex1;
	private float yindex2;
	
	public float motionFactor;
	
	private GameObject sound;

	void Awake()
	{
		lightSource = gameObject.GetComponent<Light>();
		baseIntensity = light.intensity;
		
		motionFactor = 0.1f;
	}

	// Update is called once per frame
	void Update () {
	
		if(!GameGlobals.flashlightDistortion)
		{
			float noiseValue = ((Mathf.Sin(index1) * 0.4f) + (Mathf.Sin(index2) * 0.4f) + (Mathf.Sin(index3) * 0.4f)) / 3;
			noiseValue += baseIntensity;
			// Noise peaks at 0.4, and a fuller battery flattens more of it; at 0.5 battery only
			// deviations above 0.225 show.
			if(Mathf.Abs(noiseValue - baseIntensity) < GameGlobals.mainGame.batteryPower * 0.45f)
				noiseValue = baseIntensity;
			
			if(GameGlobals.mainGame.batteryPower > 0.75f)
			{
				lightSource.intensity = baseIntensity * GameGlobals.globalBrightnessOverwrite;
			}else
			{
				// Battery counts for at least 0.2 here, so a flat battery dims rather than darkens
				// the light.
				lightSource.intensity = noiseValue * Mathf.Clamp(GameGlobals.mainGame.batteryPower, 0.2f, 1) * GameGlobals.globalBrightnessOverwrite;
			}
		}else
		{
			float noiseValue = ((Mathf.Sin(index1) * 0.3f) + (Mathf.Sin(index2) * 0.3f) + (Mathf.Sin(index3) * 0.3f)) / 3;
		
			 lightSource.intensity = (noiseValue+0.2f) * GameGlobals.globalBrightnessOverwrite;
			
			
			// A sound is requested again whenever the stored reference is null.
			if(sound == null)
			{
				sound = MasterAudio.sound2DPlay("electricAnomaly",0.15f,0.01f);
			}
		}
		
		
		index1 = (index1 + Time.deltaTime * 15) % 360;
		index2 = (index2 + Time.deltaTime * 27) % 360;
		index3 = (index3 - Time.deltaTime * 31.8f) % 360;
		
		xindex1 = (xindex1 + Time.deltaTime * 9f) % 360;
		xindex2 = (xindex2 + Time.deltaTime * 7f) % 360;
		
		yindex1 = (yindex1 + Time.deltaTime * 8f) % 360;
		yindex2 = (yindex2 + Time.deltaTime * 6f) % 360;
		
		
		float xis1 = (Mathf.Sin(xindex1) * 2.4f + Mathf.Sin(xindex2) * 2.4f) / 2;
		float yis1 = (Mathf.Sin(yindex1) * 1.8f + Mathf.Sin(yindex2) * 1.8f) / 2;
		
		xis1 *= motionFactor*0.05f;
		yis1 *= motionFactor*0.05f;
		
		// Net change is +0.5 per second while running up to 1, walking only lifts it toward 0.6,
		// and otherwise it decays 1.5 per second to a floor of 0.1.
		motionFactor -= Time.deltaTime * 1.5f;
		if(motionFactor <= 0.1f)
			motionFactor = 0.1f;
		
		if(GameGlobals.playerRunning)
		{
			motionFactor += Time.deltaTime*2;
			if(motionFactor >= 1)
				motionFactor = 1;
		}
		else if(GameGlobals.playerWalking)
		{
			if(motionFactor < 0.6f)
			{
				motionFactor += Time.deltaTime*2;
				if(motionFactor >= 0.6f)
					motionFactor = 0.6f;
			}
		}
			
		
		
		gameObject.transform.localPosition = new Vector3(xis1, yis1,  0);
		// Pitch ranges from 1.5 to 15 degrees as motionFactor goes from 0.1 to 1.
		gameObject.transform.localEulerAngles = new Vector3(15*motionFactor, 0, 0);
	}
}
