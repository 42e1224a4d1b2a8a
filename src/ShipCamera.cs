/*
 * Moves the camera behind the player ship. Outside pause it eases toward the ship's cameraPoint,
 * adds the shake offset, aims at the ship's camera target moved onto the z axis, rolls with
 * sideways input, and carries the 3D GUI along in front. While paused it steers toward the pause
 * menu using real-time frame deltas. SetPause must run on entering pause to seed that timer and
 * switch the culling mask, and Resume restores the mask captured in Start.
 */
using UnityEngine;

public class ShipCamera : MonoBehaviour {
	
	[HideInInspector]
	public PlayerShip	player;
	[HideInInspector]
	public Camera		cameraObj;
	[HideInInspector]
	public Transform	cameraTransform;
	
	private Vector3		target;
	private Vector3		rotation;
	
	public LayerMask	pausedCullingMask;
	
	private float		zRotation;
	private Shake		shake;
	
	private float		lastRealTime; 
	private float		currentRealTime;
	private float		auxDeltaTime;
	
	private LayerMask	normalCullingMask;
	
	private Vector3		guiPos;
	
	/// <summary>
	/// Adds the clip distance to the camera's z without regard to its rotation; ScoreBonus compares
	/// positions against the near value.
	/// </summary>
	public float CurrentFarPlaneZ { get { return cameraTransform.position.z + cameraObj.farClipPlane; } }
	public float CurrentNearPlaneZ { get { return cameraTransform.position.z + cameraObj.nearClipPlane; } }
	
	// Use this for initialization
	void Awake () {
		cameraTransform = transform;
		cameraObj = camera;
	}
	
	void Start() {
		cameraTransform.position	= player.cameraPoint.position;
		// The normal mask is captured here so that Resume can restore it after SetPause.
		normalCullingMask			= cameraObj.cullingMask;
	}
	
	void Update() {
		Vector3 pausePos;
		
		if (GameGlobals.GameState != GameStates.PAUSED) {
			shake.Update();
			
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, player.cameraPoint.position, 1.3f * Time.deltaTime);
			// The shake offset stays in the position, so it also becomes the starting point of the
			// next frame's lerp.
			cameraTransform.position += shake.shakeVector;
			
			target 						= player.cameraTarget.position;
			// Zeroing x and y keeps the aim point on the tunnel axis at the target's depth.
			target.x = target.y 		= 0.0f;
			cameraTransform.LookAt(target + shake.shakeVector);
			
			// Roll is input x times 12 degrees, so an input of 0.5 gives 6 degrees, eased in at
			// 0.8 per second.
			zRotation	= player.inputVector.x * 12.0f;
			rotation.x	= cameraTransform.eulerAngles.x;
			rotation.y	= cameraTransform.eulerAngles.y;
			rotation.z	= Mathf.Lerp(rotation.z, zRotation, 0.8f * Time.deltaTime);
			cameraTransform.eulerAngles = rotation;
			
			guiPos		= target;
			guiPos.z	= cameraTransform.position.z + 18.0f;
			GameGlobals.gui3D.guiTransform.position = guiPos;
		}
		else {
			// Deltas come from real time, so paused motion does not depend on Time.deltaTime.
			// SetPause seeds currentRealTime so the first paused delta stays small.
			lastRealTime	= currentRealTime;
			currentRealTime	= Time.realtimeSinceStartup;
			auxDeltaTime	= currentRealTime - lastRealTime;
			
			pausePos	= cameraTransform.position;
			pausePos.x	= 0.0f;
			pausePos.y	= GameGlobals.gui3D.pauseMenu.transform.position.y;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, pausePos, 1.5f * auxDeltaTime);
			
			target = Vector3.Lerp(target, GameGlobals.gui3D.pauseMenu.transform.position, 1.5f * auxDeltaTime);
			cameraTransform.LookAt(target);
			
			zRotation	= 0.0f;
			rotation.x	= cameraTransform.eulerAngles.x;
			rotation.y	= cameraTransform.eulerAngles.y;
			rotation.z	= Mathf.Lerp(rotation.z, zRotation, 1.0f * auxDeltaTime);
			cameraTransform.eulerAngles = rotation;
		}
	}
	
	public void SetPause() {
		currentRealTime			= Time.realtimeSinceStartup;
		cameraObj.cullingMask	= pausedCullingMask;
	}
	
	public void Resume() {
		cameraObj.cullingMask	= normalCullingMask;
	}
	
	/// <summary>
	/// Reuses the stored shake with new settings.
	/// </summary>
	public void Shake(float strength, float frequency, float duration) {
		shake.Set(strength, frequency, duration);
		shake.Play();
	}

	public void Shake(Shake shake) {
		// The passed struct is copied in, and Play resets its strength to the value it was set
		// with.
		this.shake = shake;
		this.shake.Play();
	}
	
	public bool Shaking() {
		return shake.IsPlaying();
	}
	
}
