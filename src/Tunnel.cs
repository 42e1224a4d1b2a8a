/*
 * Holds a tunnel's end point and owning Level; Awake caches the transform.
 */
using UnityEngine;

public class Tunnel : MonoBehaviour 
{
	public Transform 	endPoint;

	[HideInInspector]
	public Level 		ownerLevel;
	[HideInInspector]
	public Transform	tunnelTransform;

	void Awake()
	{
		tunnelTransform = transform;
	}

	// Use this for initialization
	void Start () 
	{
	
	}
}
