/*
 * Holds tuning values for an obstacle. Initialize passes initialization to each Breakable in
 * breakableChilds and does nothing when the array is null.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
	public float maxOffsetX = 3;
	public float minOffsetX = 3;
	public float maxOffsetY = 3;
	public float minOffsetY = 3;
	public float playerDamagePoints = 7;
	public bool allowedWithEnemies = true;
	public Transform endPoint;
	

	[HideInInspector]
	public Vector3 defaultPosition;
	[HideInInspector]
	public Breakable[] breakableChilds;
	[HideInInspector]
	public Level ownerLevel;
	
	public void Initialize()
	{
		if (breakableChilds != null)
		{
			for (int i = 0; i < breakableChilds.Length; i++)
			{
				breakableChilds[i].Initialize();
			}
		}
	}
}
