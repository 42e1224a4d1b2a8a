// Stand-in for the Green Throttle pad SDK: the pad's state, which nothing sets but the host.
public class GreenThrottle
{
	public static readonly GreenThrottle Instance = new GreenThrottle();

	/// <summary>Whether each of four controllers is connected.</summary>
	public bool[] connectedState = new bool[4];
	/// <summary>[0: held, 1: pressed this frame; controller; button].</summary>
	public bool[,,] buttonState = new bool[2, 4, 16];
	/// <summary>[axis; controller; stick].</summary>
	public float[,,] analogState = new float[2, 4, 2];
}
