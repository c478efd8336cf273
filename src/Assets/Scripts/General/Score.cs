// One entry of a leaderboard
public class Score
{
	public Leaderboard leaderboard;
	public SocialFriend friend;
	public long score;
	public int rank;

	/// <summary>
	/// The int score is widened into the long field, and the board and friend references are kept
	/// as given.
	/// </summary>
	public Score(Leaderboard leaderboard, SocialFriend friend, int score, int rank)
	{
		this.leaderboard = leaderboard;
		this.friend = friend;
		this.score = score;
		this.rank = rank;
	}
}
