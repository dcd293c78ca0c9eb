using UnityEngine;

public class StartUp : MonoBehaviour {
	
	private Steamworks	steamworks;
	
	GameObject	m_video;
	public float volume;
	public MovieTexture movieTexture;
	
	void Awake () {
		m_video = GameObject.Find ("VideoPlane").gameObject;
		m_video.SetActive (false);
		// Mode 0 waits 0.2 s before showing the video plane and starting the movie.
		m_mode = 0;
		m_delay = 0.2f;
		m_movieSound = GetComponent<AudioSource> ();
	}
	
	void Start () {
		// set up the game engine and such
		steamworks = Steamworks.instance;
		
		// get the settings for the game and set them all up
		if (Settings.Load() == false)
		{
			// The load failed, so use the default settings!
			Settings.Restore ();
			
			// Now save our newly defaulted settings so they're around next time
			Settings.Save ();
		}
		
		// Needed even after a successful Load, which sets only the field and not the localizer.
		Settings.SetLanguage(Settings.language);	// keeps our localized strings in sync with our language settings
		
		// The enum value is used directly as the quality level index, so its order must match the
		// project's quality levels.
		QualitySettings.SetQualityLevel ((int)Settings.graphicsQuality);
		
		// turn on or off the cursor
		if (Application.isEditor)
		{
			Screen.showCursor = true;
			Screen.lockCursor = false;
		}
		else
		{
			Screen.showCursor = false;
			Screen.lockCursor = true;
		}
		
	}
	
	int m_mode; // 0 = delay, 1 = waiting for movie to finish


	float m_delay;
	AudioSource m_movieSound;
	// Update is called once per frame
	void Update () {
		if(m_mode == 0){
			m_delay -= Time.deltaTime;
			if (m_delay < 0.0f) {
				m_delay = 0.0f;
				
				m_video.SetActive (true);
				movieTexture.Play ();
				
				gameObject.GetComponent<AudioSource>().Play ();
				
				m_movieSound.volume = volume;
				m_mode = 1;
				
			}
			
		}
		else if(m_mode == 1){
			// Checked every frame. The main menu loads as soon as the movie stops.
			if(!movieTexture.isPlaying)
			{
				Application.LoadLevel (GameGlobals.LevelMainMenu);
			}
		}
	}
}
