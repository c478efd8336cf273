/// <summary>
/// Event identifiers; only the value names appear in this code.
/// </summary>
public enum eEvent
{
	CollectDailyBonus,
	buy_map,
	RideMode,
	characterBought,
	UPGRADE_charactersEarlyBuy,
	Repairing_Refueling,
	air_toCollectCash,
	air_howFar,
	air_combo
}
