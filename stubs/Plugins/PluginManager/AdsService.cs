// Stand-in for the ads plugin: shows nothing; the requested fullscreen ads (by location) and "more games" are recorded.
using System.Collections.Generic;

public class AdsService
{
	public List<string> fullscreenAds = new List<string>();
	public int moreGamesShown;

	public void ShowFullscreenAd(string location)
	{
		fullscreenAds.Add(location);
	}

	public void ShowFullscreenAd(eAdNetwork network, string location)
	{
		fullscreenAds.Add(location);
	}

	public void ShowMoreGames()
	{
		moreGamesShown++;
	}
}
