// Stand-in for SmileLib, the game maker's in-house library: the Smile colour tags (EZGUI "[#RRGGBB]" inline colours)
// and the namespaces the game imports.
public class Smile
{
	public const string FONT_COLOR_BLACK = "[#000000]";
	public const string FONT_COLOR_WHITE = "[#FFFFFF]";
	public const string FONT_COLOR_MENU_TITLE = "[#FFC600]";
	public const string FONT_COLOR_RESULTS_YELLOW = "[#FFE400]";
}

namespace SmileLib
{
	// placeholder: the game only imports this namespace (using SmileLib;)
	internal static class Placeholder { }
}

namespace SmileLib.JsonDynamic
{
	// placeholder: the game only imports this namespace (using SmileLib.JsonDynamic;)
	internal static class Placeholder { }
}
