/*
 * Saves and loads 15 numbered savegame slots under the persistent data path. Initialize must be
 * called first: it sets the directory and fills a cache of which slot files exist, which Exists
 * reads and Load and Save update. Each file stores health and then flashlightCollected in binary.
 * FileValidation computes a checksum after writing and verifies it before reading.
 */
using System;
using System.IO;
using UnityEngine;

public static class Savegames {
	public const int	NUM_SAVEGAMES = 15;

	private static	string	m_directory = null;
	private static	string[]	m_fileList;
	
	public static	bool	Exists(int savegameIndex) {
		if (savegameIndex < 0 || savegameIndex > NUM_SAVEGAMES - 1) {
			return	false;
		}

		// Before Initialize runs, the cache is null, so every slot reports as missing.
		if (m_fileList == null) {
			return false;
		}

		return (System.String.IsNullOrEmpty(m_fileList[savegameIndex])) ? (false) : (true);
	}
	
	public static	void	Initialize() {
		if (System.String.IsNullOrEmpty(m_directory)) {
			m_directory = Application.persistentDataPath + "/Savegames/";
			if (!System.IO.Directory.Exists(m_directory)) {
				System.IO.Directory.CreateDirectory(m_directory);
				Debug.Log("Savegame directory created.");
			}
		}

		m_fileList = new string[NUM_SAVEGAMES];

		for (int n = 0; n < NUM_SAVEGAMES; n++) {
			string	savegameFilename = GetSavegameFilename(n);
			if (File.Exists(savegameFilename)) {
				m_fileList[n] = savegameFilename;
			} else {
				m_fileList[n] = string.Empty;
			}
		}
	}

	/// <summary>
	/// Returns 0 on success and -99 for an out-of-range index. It returns -1 when the file is gone
	/// (and clears that cache entry), -2 on a checksum mismatch and -3 on a read error.
	/// </summary>
	public static	int	Load(int savegameIndex) {
		if (savegameIndex < 0 || savegameIndex > NUM_SAVEGAMES - 1) {
			return	-99;
		}
		
		string	filename = GetSavegameFilename(savegameIndex);
		if (!File.Exists(filename)) {
			Debug.LogError("Unable to load savegame '" + filename + "': FILE NOT FOUND!");
			m_fileList[savegameIndex] = string.Empty;
			return	-1;
		}

		if (!FileValidation.VerifyChecksum(filename)) {
			Debug.LogError("Unable to load savegame '" + filename + "': BAD CHECKSUM!");
			return	-2;
		}

		try {
			using(	FileStream		fileStream = new FileStream(filename, FileMode.Open)) {
				using (BinaryReader	binaryReader = new BinaryReader(fileStream)) {
					// Fields are read in the same order Save writes them, so a change to either
					// side requires the same change to the other.
					GameGlobals.health = binaryReader.ReadSingle();
					GameGlobals.flashlightCollected = binaryReader.ReadBoolean();
				}
			}
		}
		catch {
			Debug.LogError("Unable to load savegame '" + filename + "': UNKNOWN ERROR!");
			return	-3;
		}

		return	0;
	}
	
	/// <summary>
	/// Returns 0 on success, -99 for a bad index, -1 if the file cannot be written and -2 if the
	/// checksum step fails. FileMode.Create overwrites an existing slot file.
	/// </summary>
	public static	int	Save(int savegameIndex) {
		if (savegameIndex < 0 || savegameIndex > NUM_SAVEGAMES - 1) {
			return	-99;
		}
		
		string	filename = GetSavegameFilename(savegameIndex);
		try {
			using (FileStream		fileStream = new FileStream(filename, FileMode.Create)) {
				using (BinaryWriter	binaryWriter = new BinaryWriter(fileStream)) {
					binaryWriter.Write(GameGlobals.health);
					binaryWriter.Write(GameGlobals.flashlightCollected);
				}
			}
		} catch {
			Debug.LogError("Unable to write savegame '" + filename + "': ACCESS DENIED!");
			return	-1;
		}

		if (!FileValidation.CalcAndAppendChecksum(filename)) {
			Debug.LogError("Unable to write savegame '" + filename + "': COULD NOT WRITE CHECKSUM!");
			return	-2;
		}

		Debug.Log("day index: " + savegameIndex);
		Debug.Log("name: " + filename);

		m_fileList[savegameIndex] = filename;

		return	0;
	}

	private static	string	GetSavegameFilename(int savegameIndex) {
		// turn 0 into 01 and 14 into 15, then build the filename
		return m_directory + "savegame" + (savegameIndex + 1).ToString("00") + ".sav";
	}
}
