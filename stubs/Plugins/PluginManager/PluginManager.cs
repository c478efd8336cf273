// Stand-in for the platform plugin layer behind PluginManager (cloud save and local notifications, social/leaderboards,
// analytics, ads, in-app purchases). The services keep real state; CGame.Awake calls Init() for fresh ones.
public static class PluginManager
{
	public static CoreService core;
	public static SocialService social;
	public static AnalyticsService analytics;
	public static AdsService ads;
	public static IAPService iap;

	public static void Init()
	{
		core = new CoreService();
		social = new SocialService();
		analytics = new AnalyticsService();
		ads = new AdsService();
		iap = new IAPService();
	}
}
