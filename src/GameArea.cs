/// <summary>
/// Axis-aligned rectangle given by its minimum and maximum X and Y.
/// </summary>
public struct GameArea
{
	public float	minX;
	public float	maxX;
	public float	minY;
	public float	maxY;
}
