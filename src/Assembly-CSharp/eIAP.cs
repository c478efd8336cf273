/// <summary>
/// In-app purchase identifiers; only the value names appear in this code.
/// </summary>
public enum eIAP
{
	pack_0,
	pack_1,
	pack_2,
	pack_3,
	pack_4,
	pack_double_cash,
	energie_upgrade,
	go_premium,
	free_cash
}
