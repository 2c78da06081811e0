/*
 * Saved data, settings, important messages and the voice prompts (jobs 17 to 19).
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the save formats: binary records named after the stored user, how failed loads behave,
/// and designer levels kept as XML.
/// </summary>
public class StorageTests : Play
{
	[Fact]
	public void RecordsRoundTripInFilesNamedAfterTheUser()
	{
		// The last user has to be stored before any save, because the file names take their prefix
		// from it. With "ann" stored, Settings goes to "ann_Settings.srl".
		OuyaSDK.putGameData(Storage.LAST_USER_KEY, "ann");
		Storage.Save(new Settings { soundVolume = 2.5f, invertLeftYAxis = false });
		Storage.Save(new StatisticsGame { gameLevel = 3, gameScore = 900 });
		Storage.Save(new StatisticsLevel { level = 3, redBloodCellsCount = 42 });

		Settings settings;
		StatisticsGame game;
		StatisticsLevel level;
		Assert.True(File.Exists(Path.Combine(data, "ann_Settings.srl")));
		Assert.True(Storage.Load(out settings));
		Assert.True(Storage.Load(out game));
		// Level statistics are kept per level, so the load takes the level number. Here 3 matches
		// the record saved above.
		Assert.True(Storage.Load(out level, 3));
		Assert.Equal((2.5f, false, 900, 42), (settings.soundVolume, settings.invertLeftYAxis, game.gameScore, level.redBloodCellsCount));
	}

	[Fact]
	public void MissingOrOtherFilesLoadDefaultsAndFalse()
	{
		StatisticsLevel level;
		// Nothing is saved yet, so the load reports false.
		Assert.False(Storage.Load(out level, 2));
		Storage.Save(new StatisticsGame { gameLevel = 4 });
		// Gives level 2's file a StatisticsGame record. With no user stored, the prefix is
		// "Default_".
		File.Copy(Path.Combine(data, "Default_StatisticsGame.srl"), Path.Combine(data, "Default_StatisticsLevel_2.srl"));
		// A file holding the wrong record type also loads as false and leaves the level at its
		// defaults, so level stays 0.
		Assert.False(Storage.Load(out level, 2));
		Assert.Equal(0, level.level);

		VersionDeserializationBinder binder = new VersionDeserializationBinder();
		// The binder matches on the type name and ignores the assembly string and its version.
		Assert.Equal(typeof(Settings), binder.BindToType("Other, Version=9", "Settings"));
		// A name it does not know throws instead of binding.
		Assert.Throws<SerializationException>(() => binder.BindToType("Other, Version=9", "DESTROYED_BY"));
	}

	[Fact]
	public void DesignerLevelsAreXmlAndASavedOneOverridesTheBundledOne()
	{
		CreatorLevelInformation level;
		// Nothing is saved for level 1 yet, so this load succeeds from the bundled level, which
		// has 19 particle counts.
		Assert.True(Storage.Load(out level, 1));
		Assert.Equal((1, 19), (level.level, level.particleCounts.Length));

		level.magnets = 7;
		// Designer levels are saved as XML under a name without the user prefix.
		Storage.Save(level);
		Assert.StartsWith("<?xml", File.ReadAllText(Path.Combine(data, "CreatorLevelInformation_1.xml")));
		// The saved file now comes before the bundled one, so the changed magnets value of 7 comes
		// back.
		Assert.True(Storage.Load(out level, 1));
		Assert.Equal(7, level.magnets);

		Assert.True(Storage.CreatorLevelExists(5));
		Assert.False(Storage.CreatorLevelExists(6));
		// A level that does not exist still fills in its number (6) while the load returns false.
		Assert.False(Storage.Load(out level, 6));
		Assert.Equal(6, level.level);
	}
}

/// <summary>
/// The test is its own settings listener. changes counts how often it is told.
/// </summary>
public class SettingsAndMessagesTests : Play, GameSettings.IGameSettingsListener
{
	int changes;
	void GameSettings.IGameSettingsListener.GameSettingsChange() { changes++; }

	[Fact]
	public void SaveSettingsWritesTheFileAndTellsEachListenerOnce()
	{
		GameSettings.registerListener(this);
		// Registering a second time must not add a second call. The assertion below expects
		// exactly 1.
		GameSettings.registerListener(this);
		GameSettings.voiceVolume = 3;
		GameSettings.SaveSettings();
		// Removed before the assertions, so the static listener set keeps no reference to this
		// test object.
		GameSettings.unregisterListener(this);

		Settings saved;
		Assert.Equal(1, changes);
		Assert.True(Storage.Load(out saved));
		Assert.Equal(3f, saved.voiceVolume);
	}

	[Fact]
	public void ImportantMessagesAppendReadAndClear()
	{
		Information.SaveImportant("first");
		Information.SaveImportant("second");
		// Each message is stored with five leading spaces and appended to the last. "first" then
		// "second" gives "     first     second".
		Assert.Equal("     first     second", Information.GetImportant());
		Information.ClearImportant();
		Assert.Equal(string.Empty, Information.GetImportant());
		// Any key takes a plain string round trip through the same store.
		Information.putGameData("InstallTime", "12");
		Assert.Equal("12", Information.getGameData("InstallTime"));
	}
}

public class VoicePromptTests : Play
{
	static AudioClip Clip(string name) { return new AudioClip(name, 1); }
	static AudioDirector Director { get { return AudioDirector.Singleton; } }

	[Fact]
	public void AnInterruptingPromptPlaysAtOnceAndDropsWhatWaits()
	{
		// "one" starts playing and "two" waits behind it. "three" has its last argument set, so it
		// replaces "one" at once. After the wait nothing plays, which shows the waiting "two" was
		// dropped.
		Director.PlayAClip(Clip("one"), true, true);
		Director.PlayAClip(Clip("two"), true);
		Director.PlayAClip(Clip("three"), false, true);
		Assert.Equal("three", Voice.clip.name);
		Run("wait 1.2");
		Assert.False(Voice.isPlaying);
	}

	[Fact]
	public void ABusySourceQueuesWhatMustBeHeardAndDropsTheRest()
	{
		// With "one" busy, the list passed with true waits, while "minor" passed with false is
		// dropped.
		Director.PlayAClip(Clip("one"), true, true);
		Director.PlayAList(new List<AudioClip> { Clip("two"), Clip("three") }, true);
		Director.PlayAClip(Clip("minor"), false);
		List<string> heard = new List<string>();
		for (int frame = 0; frame < 150; frame++)
		{
			Program.Frames(1);
			// A name is added only when it differs from the last one heard, so a clip that spans
			// many frames counts once.
			if (Voice.isPlaying && (heard.Count == 0 || heard[heard.Count - 1] != Voice.clip.name)) heard.Add(Voice.clip.name);
		}
		Assert.Equal(new[] { "one", "two", "three" }, heard);
	}

	[Fact]
	public void UReplaysTheLastPromptDuringPlay()
	{
		NewGame();
		Run("wait 5");
		string last = Voice.clip.name;
		Assert.False(Voice.isPlaying);
		// After a five-second wait the level prompt has ended. "u" replays that same clip.
		Run("u");
		Assert.True(Voice.isPlaying);
		Assert.Equal(last, Voice.clip.name);
	}
}
