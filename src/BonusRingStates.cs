/// <summary>
/// States for a bonus ring; NULL is first, so it is the default.
/// </summary>
public enum BonusRingStates : int
{
	NULL,
	IDLE,
	FADE_OUT,
	DESTROYED
}
