/// <summary>
/// Ad network identifiers, with Chartboost the only value.
/// </summary>
public enum eAdNetwork
{
	Chartboost
}
