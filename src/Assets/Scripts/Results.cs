/*
 * Holds the outcome of one run: score and best score, run statistics with record flags, and the
 * cash reward split by source.
 */
using UnityEngine;

public class Results
{
	public int Score;
	public int HiScore;
	public int Multiplier;
	public bool IsHiScore;
	
	public int CashReward;
	
	public int Distance;
	public int Kills;
	public int Combo;
	
	public bool IsDistanceRecord;
	public bool IsKillsRecord;
	public bool IsComboRecord;

	public int CashReward_Distance;
	public int CashReward_CoinPickup;
	public int CashReward_Overtake;
}
