/// <summary>
/// Three page-view identifiers with the values 0, 1 and 2, in declaration order.
/// </summary>
public enum ePageView
{
	pageview1,
	pageview2,
	pageview3
}
