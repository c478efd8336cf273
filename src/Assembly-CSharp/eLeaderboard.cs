/// <summary>
/// Eleven leaderboard identifiers: score, distance and zombies killed for Desert, City and Winter,
/// plus two overall totals.
/// </summary>
public enum eLeaderboard
{
	Desert_Score,
	Desert_Distance,
	Desert_ZombiesKilled,
	City_Score,
	City_Distance,
	City_ZombiesKilled,
	Winter_Score,
	Winter_Distance,
	Winter_ZombiesKilled,
	Total_ZombiesKilled,
	Total_KM
}
