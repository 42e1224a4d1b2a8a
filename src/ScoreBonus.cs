/*
 * A pickup that drifts out from a spawn point and, once the player's trigger touches it, homes
 * onto the player ship and adds a score multiplier and a fragment. Its life runs through SPAWN,
 * IDLE, GOING_TO_PLAYER and DESTROYED. SetState switches the renderer, collider and component on
 * or off to match. Start puts the bonus into DESTROYED, so it stays hidden and does not update
 * until Spawn turns everything back on.
 */
using UnityEngine;

public class ScoreBonus : MonoBehaviour {
	private const float spawnSpeed		= 33.0f;
	private const float idleSpeed		= 10.0f;
	private const float scoreMultiplier	= 0.02745f;
	
	private ScoreBonusStates	currentState;
	
	private Transform	bonusTransform;
	private Vector3		spawnDir;
	private Vector3		direction;
	private float		speed;
	
	private float		amount;
	
	private Renderer	bonusRenderer;
	private Collider	bonusCollider;
	
	// Use this for initialization
	void Awake () {
		bonusTransform	= transform;
		bonusCollider	= collider;
		bonusRenderer	= renderer;
	}
	
	public ScoreBonusStates CurrentState { get { return currentState; } }
	
	void Start () {
		SetState(ScoreBonusStates.DESTROYED);
	}
	
	// Update is called once per frame
	void Update () {
		// This applies in every state: once the bonus falls behind the camera's near plane it is
		// destroyed, though the switch below still runs for this frame.
		if (bonusTransform.position.z < GameGlobals.playerShip.shipCamera.CurrentNearPlaneZ) {
			SetState(ScoreBonusStates.DESTROYED);
		}
		
		bonusTransform.Rotate(0.0f, 500.0f * Time.deltaTime, 0.0f);
		
		switch(currentState) {
			case ScoreBonusStates.SPAWN:
				bonusTransform.position += spawnDir * speed * Time.deltaTime;
				// Speed starts at 33 and drops by 10 per second, so the spawn burst lasts about
				// 3.3 seconds.
				speed -= idleSpeed * Time.deltaTime;
				if (speed <= 0.0f) {
					// Clearing z leaves only the small sideways drift for IDLE.
					spawnDir.z = 0.0f;
					SetState(ScoreBonusStates.IDLE);
				}
				break;
			case ScoreBonusStates.IDLE:
				bonusTransform.position += spawnDir * idleSpeed * Time.deltaTime;
				break;
			case ScoreBonusStates.GOING_TO_PLAYER:
				bonusTransform.position = Vector3.Lerp(
					bonusTransform.position,
					GameGlobals.playerShip.shipTransform.position,
					amount
				);
					
				// The fraction grows by 3 per second, so homing finishes after about a third of a
				// second.
				amount += 3.0f * Time.deltaTime;
				if (amount >= 1.0f) {
					GameGlobals.playerShip.AddScoreMultiplier(scoreMultiplier);
					GameGlobals.playerShip.IncreaseFragmentsCount();
					SetState(ScoreBonusStates.DESTROYED);
				}
				break;	
		}
	}
	
	private void SetState(ScoreBonusStates state) {
		switch(state) {
			case ScoreBonusStates.SPAWN:
				bonusRenderer.enabled	= true;
				bonusCollider.enabled	= true;
				enabled					= true;
				break;
			// The renderer stays on while homing, but the collider is turned off so the trigger
			// cannot fire a second time.
			case ScoreBonusStates.GOING_TO_PLAYER:
				amount = 0.0f;
				bonusCollider.enabled = false;
				GameGlobals.audioManager.scoreBonusSound.Play(bonusTransform.position);
				break;
			case ScoreBonusStates.DESTROYED:
				bonusCollider.enabled	= false;
				bonusRenderer.enabled	= false;
				enabled					= false;
				break;
		}
		
		// The state is recorded after the side effects. IDLE has no case above and only changes
		// the state.
		currentState = state;
	}
	
	public void Spawn(Vector3 position) {
		bonusTransform.position	= position;
		// spawnDir is not normalised: x and y fall in ±0.05 and z in 0.5 to 1.
		spawnDir.x				= Random.Range(-0.05f, 0.05f);
		spawnDir.y				= Random.Range(-0.05f, 0.05f);
		spawnDir.z				= Random.Range(0.5f,  1.0f);
		
		speed = spawnSpeed;
		
		SetState(ScoreBonusStates.SPAWN);
	}
	
	void OnTriggerEnter(Collider collider) {
		try {
			// Only colliders tagged "Player" start homing; other tags are ignored, and any
			// exception raised here is swallowed.
			switch(collider.tag) {
				case "Player":
					SetState(ScoreBonusStates.GOING_TO_PLAYER);
					break;
			}
		}
		catch {
		}
	}
}
