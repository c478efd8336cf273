/*
 * Groups a board's id, title and score entries; a null list becomes an empty one, so a new board's
 * scores is not null.
 */
using System.Collections.Generic;

public class Leaderboard
{
	public string id;
	public string title;
	public List<Score> scores;

	public Leaderboard(string id, string title, List<Score> scores)
	{
		this.id = id;
		this.title = title;
		this.scores = scores != null ? scores : new List<Score>();
	}
}
