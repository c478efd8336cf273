/// <summary>
/// Achievement identifiers; only the value names appear in this code.
/// </summary>
public enum eAchievement
{
	Play100Times,
	HitCombo150,
	AvoidZombies2KM,
	KillZombieAfterDeath,
	UpgradeMaximum
}
