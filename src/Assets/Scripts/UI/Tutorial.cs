// The tutorials: the menu ones (TutorialSystem) and the in-game ones (TutorialGUI)
public class Tutorial
{
	public enum eID
	{
		buy_vehicle,
		play_on_garage,
		select_map,
		select_desert,
		startgamemode,
		play_on_startgamemode,
		buy_upgrade_armor,
		buy_upgrade_fuel
	}

	public enum eIngameID
	{
		crash,
		combo,
		beast
	}
}
