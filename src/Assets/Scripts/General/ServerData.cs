using System.Collections.Generic;

// Stand-in for the values the game's server sends (there is no server here): fixed working values,
// received when CGame has loaded the player.
public class ServerData
{
	// Mission goals, three a player level: index (level - 1) * 3 + slot, levels 1..34 (those Missions builds).
	// Null until received: missions made before then keep their own goals.
	public static List<float> MissionParams;

	// Coins to refill the energy, by player level (index level - 1)
	public static List<int> ReplenishValues = CreateReplenishValues();

	public static int Reward_FacebookLike = 1000;
	public static bool RewardEnabled = true;

	public static void Receive()
	{
		MissionParams = new List<float> {
			0.5f, 15, 3,		10, 10000, 1,		2, 1, 5,		80, 6, 1,		3, 1, 3,
			50, 60, 100,		6, 10, 4,		3, 5, 50,		15, 250000, 6,		1, 2, 50,
			20, 100, 1,		12, 500000, 20,		25, 20, 2500,		100, 500, 1,		3, 650000, 15,
			100, 1, 100,		200, 50, 25,		1, 5, 20,		20, 130, 5,		4, 12, 100,
			15, 1, 1000,		350, 250, 1,		1, 30, 250,		5000, 20, 6,		5, 1, 1,
			200, 1600, 20,		400, 3, 25,		1, 1, 1,		10, 1500, 20,		10, 1, 200,
			20, 200, 5,		20, 300, 3,		1, 30, 30,		15, 40, 1
		};
	}

	private static List<int> CreateReplenishValues()
	{
		List<int> values = new List<int>();
		for (int level = 1; level <= 34; level++) values.Add(500 + (level - 1) * 350);
		return values;
	}
}
