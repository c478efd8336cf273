/*
 * Boots once and checks that the first start lands in scene 1 with the name form and an already
 * saved player of 5,500 cash at level 1. It then sends the host malformed commands; each is
 * answered with its usage line while Run still returns true.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartEndsOnTheMainMenuWithASavedPlayer()
	{
		Boot();

		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Object.FindObjectOfType<MainMenuGUI>());
		Assert.Contains("[textfield]", Screen());	// the name form
		Hashtable saved = MiniJSON.JsonDecode(RC4.Decrypt("RC4_KEY_PLACEHOLDER", PlayerPrefs.GetString("PlayerData", ""))) as Hashtable;
		Assert.Equal("5500", saved["C"]);
		Assert.Equal("1", saved["L"]);

		string said = "";	// a mistyped number is answered, and the session goes on
		Assert.True(GameHost.Run("wait soon", s => said += s + "\n"));
		Assert.True(GameHost.Run("tilt left", s => said += s + "\n"));
		Assert.True(GameHost.Run("tap btn_ok second", s => said += s + "\n"));
		Assert.Equal("usage: wait <seconds>\nusage: tilt <x>\nusage: tap <buttonName> [n]\n", said);
	}
}
