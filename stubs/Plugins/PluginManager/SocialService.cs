// Stand-in for the social plugin (Facebook, Game Center...): signed out until Login; keeps the best submitted score
// per leaderboard, the achievements' progress, and the friends' scores known per leaderboard (none until added).
using System;
using System.Collections.Generic;

public class SocialService
{
	public Action<eSocialAdapter> OnLoggedIn;
	public List<eSocialAdapter> loggedIn = new List<eSocialAdapter>();
	public Dictionary<eLeaderboard, int> bestScores = new Dictionary<eLeaderboard, int>();
	public Dictionary<eLeaderboard, List<Score>> friendScores = new Dictionary<eLeaderboard, List<Score>>();
	public Dictionary<eAchievement, float> achievements = new Dictionary<eAchievement, float>();
	public int leaderboardsShown;

	public bool IsLoggedIn(eSocialAdapter adapter)
	{
		return loggedIn.Contains(adapter);
	}

	public void Login(eSocialAdapter adapter)
	{
		if (!loggedIn.Contains(adapter))
			loggedIn.Add(adapter);
		if (OnLoggedIn != null)
			OnLoggedIn(adapter);
	}

	public void Logout(eSocialAdapter adapter)
	{
		loggedIn.Remove(adapter);
	}

	public void SubmitScore(eLeaderboard board, int score)
	{
		int best;
		if (!bestScores.TryGetValue(board, out best) || score > best)
			bestScores[board] = score;
	}

	public List<Score> GetScores(eLeaderboard board)
	{
		List<Score> scores;
		if (!friendScores.TryGetValue(board, out scores))
			friendScores[board] = scores = new List<Score>();
		return scores;
	}

	public void ReportAchievement(eAchievement achievement, float progress)
	{
		float old;
		if (!achievements.TryGetValue(achievement, out old) || progress > old)
			achievements[achievement] = progress;
	}

	public void ShowLeaderboards()
	{
		leaderboardsShown++;
	}
}
