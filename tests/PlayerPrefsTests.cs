/*
 * Writes a string and an int through BF_PlayerPrefs into a fresh engine directory, checks that
 * both read back and that the raw key name is absent from the written file, then deletes one key
 * and checks that the other survives.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerPrefsTests
{
	// Settings, the agreement flag and the downloaded tables go through BF_PlayerPrefs into the engine's PlayerPrefs file.
	[Fact]
	public void ValueIsSetReadBackKeptOnDiskAndDeleted()
	{
		// A new directory on each run keeps prefs left by earlier runs out of the read-back.
		string dir = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N"));
		EngineHost.Init(dir, dir);

		BF_PlayerPrefs.SetString("fish.txt", "Index\tName");
		BF_PlayerPrefs.SetInt("MoreGame", 3);

		Assert.Equal("Index\tName", BF_PlayerPrefs.GetString("fish.txt"));
		Assert.Equal(3, BF_PlayerPrefs.GetInt("MoreGame"));
		// Reads only the first file found; the test throws if nothing was written.
		Assert.DoesNotContain("fish.txt", File.ReadAllText(Directory.GetFiles(dir, "*", SearchOption.AllDirectories)[0]));

		BF_PlayerPrefs.DeleteKey("fish.txt");
		// A deleted key reads back as an empty string.
		Assert.Equal(string.Empty, BF_PlayerPrefs.GetString("fish.txt"));
		Assert.Equal(3, BF_PlayerPrefs.GetInt("MoreGame"));
	}
}
