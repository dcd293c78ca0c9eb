/*
 * Holds the game's user settings as static fields and moves them between memory and a binary file
 * in the persistent data folder. Save writes a version string and then every field in a fixed
 * order, and appends a checksum only after the file is closed. Load accepts the file only if it
 * exists, the checksum verifies and the version matches, then reads the fields back in that same
 * order. Restore fills in defaults, taking the language from Steam or else from the system.
 * SetLanguage passes the language to the localizer and derives the vocal language.
 */
using UnityEngine;
using System;
using System.IO;				// needs this for the save game
using ManagedSteam;

public static class Settings
{
	//--------------------------------------------------------------------------------------------------
	private const string VERSION = "Version 1.0f";											// used in Save when saving the game
	private const string FILENAME = "settings.dat";											// used in Save where we are saving the game.
	
	public const int MinScreenWidth = 1024;
	public const int MinScreenHeight = 600;
	
	public const int WINDOWED_MODE_WIDTH = 1024;
	public const int WINDOWED_MODE_HEIGHT = 768;

	public static Language			language;
	public static VocalLanguage		vocalLanguage;
	public static int 	screenWidth;
	public static int 	screenHeight;
	public static bool 	windowedMode;
	public static float 	masterVolume;
	
	public static GraphicsQuality graphicsQuality;
	public static ObjectDetail objectDetail;
	public static ShadowQuality shadowQuality;
	public static ReflectionsQuality reflectionsQuality;
	public static bool antialiasingEnabled;
	public static bool ssaoEnabled;
	public static bool hdrEnabled;
	
	public static float mouseSensitivity;
	public static bool invertMouseAxis;
	public static float brightness;
	
	public static DifficultyLevel difficultyLevel;
	
	public static float mouseSensitivityFactor
	{
		// Maps sensitivity 0..1 linearly onto 0.3..1.7, so the default 0.5 gives 1.0; Mathf.Lerp
		// clamps its parameter, so values outside 0..1 give the end values.
		get { return Mathf.Lerp(0.3f, 1.7f, mouseSensitivity); }
	}
	
	public static float userVolume;
		
	//--------------------------------------------------------------------------------------------------
	public static void SetLanguage(Language _language)
	{
		language = _language;

		// set our language (for our localizer)
		switch (language)
		{
			case Language.German:
				Localization.instance.currentLanguage = "German";
				break;

			case Language.French:
				Localization.instance.currentLanguage = "French";
				break;

			case Language.Italian:
				Localization.instance.currentLanguage = "Italian";
				break;

			case Language.Spanish:
				Localization.instance.currentLanguage = "Spanish";
				break;

			default:
				Localization.instance.currentLanguage = "English";
				break;
		}
		
		// Only German and French have their own voice; Italian, Spanish and every other language
		// get the English voice.
		switch (language)
		{
			case Language.German:
				vocalLanguage = VocalLanguage.German;
				break;

			case Language.French:
				vocalLanguage = VocalLanguage.French;
				break;

			default:
				vocalLanguage = VocalLanguage.English;
				break;
		}	
	} // SetLanguage()
	
	//--------------------------------------------------------------------------------------------------
	public static bool Load () // return TRUE is successful
	{
		// Each check runs only while ret is still true, so the first failure sets the logged
		// message and skips the rest; a missing file, bad checksum or wrong version leaves every
		// field unchanged.
		bool ret = true;
		string result = "Success!";
		string path=Application.persistentDataPath+"/"+FILENAME;
	
		if (ret && (!File.Exists(path)))
		{
			ret = false;
			result = "File not found!";
		}
		
		if (ret && (!FileValidation.VerifyChecksum(path)))
		{
			result = "Bad checksum!";
			ret = false;
		}
		
		if (ret)
		{
			try
			{
				using (FileStream fs = new FileStream(path, FileMode.Open))
				{
					using (BinaryReader br = new BinaryReader(fs))
					{
						string version;

						// get the version of this file. If it's bad, we just abandon the load and return failure
						version = br.ReadString();
						if (version != VERSION)
						{
							ret = false;
							result = "Bad file version!";
						}
						
						if (ret)
						{
							// Fields must be read in exactly the order and types Save writes them,
							// because the stream holds no field names; any mismatch shifts every
							// later value.
							language = (Language) br.ReadInt32();
							vocalLanguage = (VocalLanguage) br.ReadInt32();
							
							screenWidth = br.ReadInt32();
							screenHeight = br.ReadInt32();
							masterVolume = br.ReadSingle();
							
							graphicsQuality = (GraphicsQuality) br.ReadInt32();
							objectDetail = (ObjectDetail) br.ReadInt32();
							shadowQuality =  (ShadowQuality) br.ReadInt32();
							reflectionsQuality = (ReflectionsQuality) br.ReadInt32();
							antialiasingEnabled = br.ReadBoolean();
							ssaoEnabled = br.ReadBoolean();
							hdrEnabled = br.ReadBoolean();
							
							mouseSensitivity = br.ReadSingle();
							invertMouseAxis = br.ReadBoolean();
							
							brightness = br.ReadSingle();
							
							difficultyLevel = (DifficultyLevel) br.ReadInt32();
							
							userVolume = br.ReadSingle();
						}
					}
				}
			}
			catch (Exception err)
			{
				// An error partway through, such as a truncated file, leaves the fields read so
				// far with their new values and the rest unchanged.
				ret = false;
				result = err.Message;
			}
		}
		
		Debug.Log("Loading settings: " + result);
		return ret;
	} // Load()
	
	//--------------------------------------------------------------------------------------------------
	public static bool Save () // return TRUE is successful
	{
		string folder = Application.persistentDataPath;
		
		// make sure the directory exists
		if (Directory.Exists(folder) == false)
		{
			Directory.CreateDirectory(folder);
		}
	
		string path=folder+"/"+FILENAME;
		bool ret = true;
		string result = "Success!";

		try
		{
			// FileMode.Create truncates any existing file before writing, and if writing throws,
			// no checksum is appended.
			using (FileStream fs = new FileStream(path, FileMode.Create))
			{
				using (BinaryWriter bw = new BinaryWriter(fs))
				{
					// save our version flag
					bw.Write(VERSION);
					
					// Enums are written as 32-bit integers, and this order must stay in step with
					// Load.
					bw.Write((int) language);
					bw.Write((int) vocalLanguage);
				
					bw.Write(screenWidth);
					bw.Write(screenHeight);
					bw.Write(masterVolume);
					
					bw.Write((int) graphicsQuality);
					bw.Write((int) objectDetail);
					bw.Write((int) shadowQuality);
					bw.Write((int) reflectionsQuality);
					bw.Write(antialiasingEnabled);
					bw.Write(ssaoEnabled);
					bw.Write(hdrEnabled);
					
					bw.Write(mouseSensitivity);
					bw.Write(invertMouseAxis);
					bw.Write(brightness);
					
					bw.Write((int) difficultyLevel);
					
					bw.Write(userVolume);
				}
			}
		}
		catch(Exception err)
		{
			ret = false;
			result = err.Message;
		}

		if (ret)
		{
			// Runs only after the using blocks have closed the file, so the checksum covers
			// everything written; its result becomes Save's return value.
			ret = FileValidation.CalcAndAppendChecksum(path);
			if (ret == false)
			{
				Debug.LogError("Error while creating checksum!");
			}
		}
		
		Debug.Log("Saving settings: " + result);
		return ret;
	} // Save()
		
	//--------------------------------------------------------------------------------------------------
	/// Restore game settings to defaults based on user's current system
	/// Language based on system language
	public static void Restore ()
	{
		// get the default language from Steam
		bool gotLanguage = false;
		// Steam's game language is lowercased and matched against four names, so any other value
		// gives English; the system language is used only when there is no Steam interface.
		Steam steam = Steamworks.instance.SteamInterface;
		if (steam != null)
		{
			string lang = steam.Apps.GetCurrentGameLanguage().ToLower();
			switch (lang)
			{
			case "german":
				language = Language.German;
				break;
				
			case "french":
				language = Language.French;
				break;

			case "italian":
				language = Language.Italian;
				break;
				
			case "spanish":
				language = Language.Spanish;
				break;

			default:
				language = Language.English;
				break;
			}

			gotLanguage = true;
			Debug.Log("Steam Game Language is: " + lang);
		}
		else
		{
			Debug.Log("Could not get Steam game language! Using system language.");
		}

		// if we could not get the steam language, use system language
		if (gotLanguage == false)
		{
			switch (Application.systemLanguage) 
			{
				case SystemLanguage.German:
					language = Language.German;
					break;
					
				case SystemLanguage.French:
					language = Language.French;
					break;

				case SystemLanguage.Italian:
					language = Language.Italian;
					break;
					
				case SystemLanguage.Spanish:
					language = Language.Spanish;
					break;
					
				default:
					language = Language.English;
					break;
			}
		}
		
		// Same voice mapping as SetLanguage; Restore does not call SetLanguage, so the localizer
		// keeps its old language until SetLanguage is called.
		switch (language)
		{
		case Language.German:
			vocalLanguage = VocalLanguage.German;
			break;
			
		case Language.French:
			vocalLanguage = VocalLanguage.French;
			break;
			
		default:
			vocalLanguage = VocalLanguage.English;
			break;
		}

		Debug.Log("Set language to " + language + " and vocal language to " + vocalLanguage);
		
		// Defaults to the current display resolution rather than to a fixed size.
		screenWidth = Screen.currentResolution.width;
		screenHeight = Screen.currentResolution.height;
		masterVolume = 1.0f;
		
		graphicsQuality = GraphicsQuality.Medium;
		objectDetail = ObjectDetail.Medium;
		shadowQuality = ShadowQuality.Medium;
		reflectionsQuality = ReflectionsQuality.Low;
		antialiasingEnabled = false;
		ssaoEnabled = false;
		hdrEnabled = false;
		
		mouseSensitivity = 0.5f;
		invertMouseAxis = false;
		brightness = 0.5f;
		
		difficultyLevel = DifficultyLevel.Normal;
		
		userVolume = 0.8f;
		
		Debug.Log("All settings have been restored to their default values.");
	} // Restore()

} // Settings
