/// <summary>
/// Comments split the achievements into player-used and not; the values count up from 0 in this
/// order.
/// </summary>
public enum AchievementID : int
{
	// Not used by player.
	BOOST,
	STUNTMAN,
	FOOL,
	OVER_9000,

	// Used by player.
	COLLECTOR,
	GUNSMITH,
	TENACIOUS,
	IMMORTAL,
	MULTIPLIER,
	MASTER
}
