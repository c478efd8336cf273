using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep process-wide state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game through the host with its own fresh PlayerPrefs file.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A new file per test, so no test starts from another's saved progress.
	/// </summary>
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	protected static Player player { get { return CGame.Instance.player; } }

	protected void Boot(bool online = true)
	{
		GameHost.Boot(prefsFile, online);
	}

	// A first start through the name form and the 18+ check (yes): the menu's buttons show once a name is given.
	protected void FirstStart()
	{
		Boot();
		GameHost.Type("Bob");
		GameHost.Click("button_1");
		Tap("btn_ok");
	}

	// The host's own screen dump: the active GUIs, their labels and buttons.
	protected static string Screen()
	{
		return GameHost.Screen();
	}

	protected static void Tap(string button)
	{
		// Fails with the screen dump, rather than going on, when the button is missing or not
		// active.
		Assert.True(GameHost.Tap(button), "no active button " + button + " on\n" + Screen());
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
	}
}
