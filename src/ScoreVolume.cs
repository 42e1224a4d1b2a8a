/*
 * Turns its collider on only while the object is visible to a camera and carries a score value.
 */
using UnityEngine;

public class ScoreVolume : MonoBehaviour {
	public float	score;
	
	private Collider colliderVolume;
	
	void Awake() {
		colliderVolume = collider;
	}
	void OnBecameVisible() {
		colliderVolume.enabled = true;
	}
	
	void OnBecameInvisible() {
		colliderVolume.enabled = false;
	}
}
