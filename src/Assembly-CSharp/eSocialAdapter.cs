/// <summary>
/// Eight social adapter choices; Test comes first, so it has the value 0 and is the enum's default.
/// </summary>
public enum eSocialAdapter
{
	Test,
	Facebook,
	Twitter,
	LINE,
	WeChat,
	GameCenter,
	GooglePlayServices,
	Kongregate
}
