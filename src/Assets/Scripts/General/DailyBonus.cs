using System;

public class DailyBonus
{
	public const int MAX_DAY = 5;

	public int ID;			// the day in a row, 1..MAX_DAY
	public int RewardCash;

	public DailyBonus(int id, int rewardCash)
	{
		ID = id;
		RewardCash = rewardCash;
	}

	public static DailyBonus GetDailyBonusByDay(int day)
	{
		day = Math.Max(1, Math.Min(day, MAX_DAY));
		return new DailyBonus(day, day * 500);
	}

	// Whole calendar days from 'from' to 'to'
	public static int GetDayDiff(DateTime from, DateTime to)
	{
		return (int)(to.Date - from.Date).TotalDays;
	}
}
