/*
 * Checks that GlobalStatics saves progress and settings into PlayerPrefs and reads them back, and
 * that saved progress is tied to the device identifier the tests put in GAME_DEVICE_ID. xUnit
 * builds a new instance per test, so the constructor resets the identifier, PlayerPrefs and saved
 * progress before each one. ForgetMemory clears the in-memory arrays and scores, so a load has to
 * refill them. Tests mix real saves with hand-written PlayerPrefs values to reach the edge cases
 * of loading.
 */
using System;
using UnityEngine;
using Xunit;

// J6: progress saved through PlayerPrefs, bound to this device.
public class GlobalStaticsTests
{
	public GlobalStaticsTests()
	{
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "device-one-0001");
		PlayerPrefs.DeleteAll();
		GlobalStatics.DeleteProgress();
	}

	static void ForgetMemory()
	{
		// The sizes match the game's arrays: nine levels and five secrets for each listed level.
		GlobalStatics.IsLevelDone = new bool[9];
		GlobalStatics.LevelGoldenStar = new bool[9];
		GlobalStatics.RealSecrectIDL1 = new bool[5];
		GlobalStatics.RealSecrectIDL9 = new bool[5];
		GlobalStatics.RealScore = 0;
		GlobalStatics.Score = 0;
	}

	[Fact]
	public void ProgressSavedIsReadBackOnThisDeviceFromTheFile()
	{
		GlobalStatics.IsLevelDone[0] = true;
		GlobalStatics.LevelGoldenStar[2] = true;
		GlobalStatics.RealSecrectIDL1[3] = true;
		GlobalStatics.RealSecrectIDL9[4] = true;
		GlobalStatics.RealScore = 30519;
		GlobalStatics.MasterVolume = 0.25f;
		GlobalStatics.IsBGMOn = false;
		GlobalStatics.SaveProgress();
		// Saving, then reloading PlayerPrefs, makes the load read what was written out rather than
		// what is still in memory.
		PlayerPrefs.Save();
		ForgetMemory();
		GlobalStatics.MasterVolume = 1;
		GlobalStatics.IsBGMOn = true;
		PlayerPrefs.Reload();

		GlobalStatics.LoadProgress();

		Assert.True(GlobalStatics.IsLevelDone[0]);
		Assert.False(GlobalStatics.IsLevelDone[1]);
		Assert.True(GlobalStatics.LevelGoldenStar[2]);
		Assert.True(GlobalStatics.RealSecrectIDL1[3]);
		Assert.False(GlobalStatics.RealSecrectIDL1[2]);
		Assert.True(GlobalStatics.RealSecrectIDL9[4]);
		Assert.Equal(30519, GlobalStatics.RealScore);
		Assert.Equal(30519, GlobalStatics.Score);
		Assert.Equal(0.25f, GlobalStatics.MasterVolume);
		Assert.False(GlobalStatics.IsBGMOn);
		// Statics outlive a test, so changed settings are put back.
		GlobalStatics.IsBGMOn = true;
	}

	[Fact]
	public void FullProgressFromAnotherDeviceIsDiscardedButTheSettingsAreRead()
	{
		GlobalStatics.LoadFullProgressGame();
		GlobalStatics.IsVibrationOn = true;
		GlobalStatics.SaveProgress();
		// The stored string for this full save is expected to be 4 + 5 + 18 = 27 characters long.
		Assert.Equal(4 + 5 + 18, PlayerPrefs.GetString("0x01SC").Length);
		GlobalStatics.IsVibrationOn = false;
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "other-device-0002");

		GlobalStatics.LoadProgress();

		// Loading under a different identifier removes this key and discards all progress, but
		// keeps the vibration setting.
		Assert.False(PlayerPrefs.HasKey("0x0ID"));
		Assert.DoesNotContain(true, GlobalStatics.IsLevelDone);
		Assert.DoesNotContain(true, GlobalStatics.RealSecrectIDL5);
		Assert.Equal(0, GlobalStatics.RealScore);
		Assert.True(GlobalStatics.IsVibrationOn);
		GlobalStatics.IsVibrationOn = false;
	}

	[Fact]
	public void ScoreNeedsItsOwnPartOfTheDeviceIdentifier()
	{
		GlobalStatics.RealScore = 7;
		GlobalStatics.SaveProgress();
		// The stored identifier need only occur within this device's.
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "device-one-0001-x");
		ForgetMemory();
		GlobalStatics.LoadProgress();
		Assert.Equal(7, GlobalStatics.RealScore);

		// A hand-written value without this device's identifier makes the score load as 0.
		PlayerPrefs.SetString("0x01SC", "0x00xxxxxCH");
		GlobalStatics.LoadProgress();
		Assert.Equal(0, GlobalStatics.RealScore);
	}

	[Fact]
	public void AMissingKeyLeavesAFlagAsItWasAndAForeignTagClearsIt()
	{
		GlobalStatics.IsLevelDone[0] = true;
		GlobalStatics.SaveProgress();
		GlobalStatics.IsLevelDone[4] = true;
		// Overwriting one saved entry with a foreign value is expected to clear level 0, while
		// level 4, never saved, keeps its in-memory true.
		PlayerPrefs.SetString("0x0LA1", "0x00deviceXXX");

		GlobalStatics.LoadProgress();

		Assert.True(GlobalStatics.IsLevelDone[4]);
		Assert.False(GlobalStatics.IsLevelDone[0]);
	}
}
