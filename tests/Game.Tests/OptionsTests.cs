/*
 * Checks that the option switches take effect and last. The first test flips each setting, sees
 * the menu music stop and the credits scroll, then boots again and reads the saved states back
 * from the dump. The second test turns music off from a run's pause menu.
 */
using UnityEngine;
using Xunit;

public class OptionsTests : GameTest
{
	static bool MenuMusicPlays()
	{
		// Without a child named Music_Menu the result is false, so a missing source counts as
		// silence.
		Transform music = SoundManager.Instance.Sound2dSource.transform.Find("Music_Menu");
		return music != null && music.GetComponent<AudioSource>().isPlaying;
	}

	[Fact]
	public void SettingsAreSavedAndKeptOnTheNextStartAndTheCreditsScroll()
	{
		FirstStart();
		Assert.True(MenuMusicPlays());
		Tap("btn_options");
		foreach (string b in new[] { "btn_music_on", "btn_voice_on", "btn_blood_on", "btn_control_tilt", "btn_quality_low", "btn_rate", "btn_credits" })
			Tap(b);
		Assert.False(MenuMusicPlays());
		Assert.Contains("http://www.play.cn/", UnityHost.OpenedUrls);
		GameHost.Wait(2);
		Assert.Contains("自由之路Z", Screen());
		Assert.True(Object.FindObjectOfType<UIScrollList>().ScrollPosition > 0);
		Tap("btn_back");
		Tap("btn_back");
		GameHost.Wait(1);
		Assert.DoesNotContain("OptionsGUI", Screen());
		Assert.DoesNotContain(UnityHost.Log, l => l.Contains("Exception"));

		Boot();
		Assert.False(MenuMusicPlays());
		Assert.Equal(GfxSettings.eQualityDetail.low, player.Quality);
		Tap("btn_ok");	// the Facebook offer: later
		Tap("btn_options");
		string shown = Screen();
		// The dump puts button names in parentheses, and each switch shows its off or selected
		// variant, so these read back the states set before the reboot.
		foreach (string b in new[] { "btn_music_off", "btn_voice_off", "btn_blood_off", "btn_control_tilt_selected", "btn_quality_low_selected" })
			Assert.Contains("(" + b + ")", shown);
		Tap("btn_music_off");
		Assert.True(MenuMusicPlays());

		Localization.Instance.ChangeNextLanguage();	// no button calls it in this build: it cycles on from the Chinese the game sets
		Assert.Equal((int)Language.eLanguage.Japanese, PlayerPrefs.GetInt("Lang"));
		Assert.DoesNotContain(UnityHost.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void TheMusicSwitchInARunsPauseMenuStopsTheRunsMusic()
	{
		Boot();
		// Goes straight to the city scene, skipping the menus, the garage and the map chooser.
		CGame.Instance.ChangeScene(Map.eMapId.city);
		UnityHost.RunFrames(5);
		Tap("btn_start");
		GameHost.Wait(3);
		AudioSource music = SoundManager.Instance.Sound2dSource.transform.Find("Music_Ingame").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Tap("btn_pause");
		Tap("btn_options");
		Tap("btn_music_on");
		Assert.False(music.isPlaying);
	}
}
