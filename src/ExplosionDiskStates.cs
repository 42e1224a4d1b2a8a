/// <summary>
/// Two explosion disk states: scaling, then destroyed; SCALING is the default.
/// </summary>
public enum ExplosionDiskStates : int
{
	SCALING,
	DESTROYED
}
