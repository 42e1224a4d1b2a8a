/*
 * At start, copies the four limit transforms' positions into GameGlobals.gameArea, which
 * PlayerShip clamps to, then destroys its own object.
 */
using UnityEngine;

public class PlayfieldMarker : MonoBehaviour {

	public Transform	leftLimit;
	public Transform	rightLimit;
	public Transform	topLimit;
	public Transform	bottomLimit;
	
	void Start () {
		GameGlobals.gameArea.maxX	= rightLimit.position.x;
		GameGlobals.gameArea.minX	= leftLimit.position.x;
		GameGlobals.gameArea.maxY	= topLimit.position.y;
		GameGlobals.gameArea.minY	= bottomLimit.position.y;
		
		// not need marker anymore
		Destroy(gameObject);
	}
}
