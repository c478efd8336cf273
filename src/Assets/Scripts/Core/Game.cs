public class Game
{
	// The build index of each map's level
	public enum eLevel
	{
		CITY = 2,
		DESERT = 3,
		WINTER = 4
	}
}
