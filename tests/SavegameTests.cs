/*
 * Checks numbered save slots: Save and Load carry health and the flashlight flag, Load and Save
 * return error codes, and Exists reports only what Initialize found or Save wrote.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SavegameTests {

	static string FreshSavegames() {
		Play.Fresh();
		return Application.persistentDataPath + "/Savegames/savegame";
	}

	[Fact]
	public void HealthAndFlashlightSurviveSaveAndLoad() {
		FreshSavegames();
		Savegames.Initialize();
		GameGlobals.health = 0.25f;
		GameGlobals.flashlightCollected = false;
		Assert.Equal(0, Savegames.Save(3));
		GameGlobals.health = 1f;
		GameGlobals.flashlightCollected = true;
		Assert.Equal(0, Savegames.Load(3));
		Assert.Equal(0.25f, GameGlobals.health);
		Assert.False(GameGlobals.flashlightCollected);
	}

	[Fact]
	public void LoadReportsBadIndexMissingAndEditedFiles() {
		// Slot 2 is stored in savegame03.sav, since file numbers run one above the slot index, as
		// slot 14 does with savegame15.sav below.
		string file = FreshSavegames() + "03.sav";
		Savegames.Initialize();
		// Out-of-range slots, 15 here and -1 below, give -99; a missing file gives -1 and a
		// changed byte gives -2.
		Assert.Equal(-99, Savegames.Load(15));
		Assert.Equal(-99, Savegames.Save(-1));
		Assert.Equal(-1, Savegames.Load(2));
		Savegames.Save(2);
		byte[] data = File.ReadAllBytes(file);
		data[0] ^= 1;
		File.WriteAllBytes(file, data);
		Assert.Equal(-2, Savegames.Load(2));
	}

	[Fact]
	public void ExistsFollowsInitializeAndSave() {
		FreshSavegames();
		Assert.False(Savegames.Exists(14));
		Savegames.Initialize();
		Assert.False(Savegames.Exists(14));
		Savegames.Save(14);
		Assert.True(Savegames.Exists(14));
		Assert.False(Savegames.Exists(13));
		Assert.False(Savegames.Exists(15));
		string file = FreshSavegames() + "15.sav";
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, "");
		// Exists does not see the new file until Initialize scans again, and an empty file is
		// enough to count.
		Assert.False(Savegames.Exists(14));
		Savegames.Initialize();
		Assert.True(Savegames.Exists(14));
	}
}
