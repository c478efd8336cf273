using System;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
	[Fact]
	public void FirstStartAsksNameAndAgeThenTheMenuWorksAndTheNextStartsLoadThePlayer()
	{
		Boot();
		GameHost.Click("button_1");	// no name typed: the form stays, the menu's buttons hidden
		Assert.Contains("[textfield]", Screen());
		Assert.DoesNotContain("btn_play", Screen());
		GameHost.Type("Bob");
		GameHost.Click("button_1");
		Assert.DoesNotContain("[textfield]", Screen());
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerNameNum", 0));
		Tap("btn_ok");	// 18+: yes
		Assert.True(player.Is18Checked);

		Tap("btn_options");
		Assert.Contains("[OptionsGUI(Clone)]", Screen());
		Tap("btn_back");
		GameHost.Wait(1);
		Assert.DoesNotContain("OptionsGUI", Screen());
		GameHost.Press("BACK");
		Assert.Contains("QUIT THE GAME?", Screen());
		Tap("btn_cancel");
		Assert.DoesNotContain("QUIT", Screen());

		Tap("btn_play");	// the garage and the day's bonus, claimed twice before it closes: paid once
		Assert.Contains("[GarageGUI(Clone)]", Screen());
		Tap("btn_getIt");
		Tap("btn_getIt");
		GameHost.Wait(2);
		// 5,500 at the start + 500 for day one = 6,000. The second tap must not add another 500.
		Assert.Equal(6000, player.Cash);
		GameHost.Pause(true);
		// Pausing queues three notifications keyed by their delay in seconds. 86,400 is one day,
		// so they fall one, two and three days ahead.
		Assert.Equal(new[] { 86400, 172800, 259200 }, PluginManager.core.notifications.ConvertAll(n => n.Key));
		GameHost.Pause(false);
		// Resuming neither drops nor duplicates them.
		Assert.Equal(3, PluginManager.core.notifications.Count);

		Boot();	// the next start: the saved player, no form, the Facebook offer
		Assert.Equal(6000, player.Cash);
		Assert.DoesNotContain("[textfield]", Screen());
		Assert.False(GameHost.Tap("btn_play"));	// behind the offer's dark backdrop
		Tap("btn_like_it");
		Boot();	// and its reward
		Assert.Contains("Thanks for liking us", Screen());
		Tap("btn_ok");
		Tap("btn_ok");	// again while the coins fly: paid once
		GameHost.Wait(2);
		// 6,000 + 1,000 for the like = 7,000, paid once despite the double tap.
		Assert.Equal(7000, player.Cash);

		GameHost.Press("BACK");
		Tap("btn_ok");	// quit: yes
		Assert.True(UnityHost.QuitRequested);
		Assert.Equal(new[] { 86400, 172800, 259200 }, PluginManager.core.notifications.ConvertAll(n => n.Key));	// OnApplicationQuit
	}

	[Fact]
	public void CheckDailyBonusShowsTheBonusOnceADay()
	{
		FirstStart();
		Tap("btn_play");
		Tap("btn_getIt");
		GameHost.Wait(2);
		Tap("btn_back");
		Tap("btn_play");	// the same day: nothing
		Assert.DoesNotContain("DailyBonusGUI", Screen());

		// Setting the last bonus day to yesterday's date, in ticks, makes the next garage visit a
		// new day.
		PlayerPrefs.SetString("DailyBonusLastDay", DateTime.Now.Date.AddDays(-1).Ticks.ToString());
		Tap("btn_back");
		Tap("btn_play");	// the next day: day 2 of the row
		Assert.Contains("(ps_day2_selected)", Screen());
		Tap("btn_getIt");
		GameHost.Wait(2);
		// Day one paid 5,500 + 500, day two 1,000.
		Assert.Equal(5500 + 500 + 1000, player.Cash);
	}
}
