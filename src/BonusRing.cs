/*
 * Pickup ring driven by a state machine. Start hides it as DESTROYED, Spawn places and shows it as
 * IDLE, and FadeOut grows it, pulls it toward the player ship and plays its sound until it
 * vanishes. Each frame Update destroys it once it falls behind the camera's near plane, then spins
 * the ring at a speed set by the state. SetState is the one place that toggles the renderers, the
 * collider and the component itself, and subclasses may extend it.
 */
using UnityEngine;

public class BonusRing : MonoBehaviour {
	
	#region PUBLIC
	public Transform ringTransform;
    public Renderer iconRenderer;
    public float maxOffsetX = 3.0f;
    public float minOffsetX = 3.0f;
    public float maxOffsetY = 3.0f;
    public float minOffsetY = 3.0f;
	[HideInInspector]
	public Transform bonusTransform;
	#endregion
    
	#region PROTECTED
	protected Renderer ringRenderer;
	protected BonusRingStates currentState = BonusRingStates.NULL;
	protected Vector3 scale = Vector3.one;
	protected float rotationSpeed;
	#endregion
	
    public BonusRingStates CurrentState {
        get { return currentState; }
    }

    void Awake() {
		bonusTransform = transform;
		ringRenderer = ringTransform.renderer;
	}

    protected virtual void Start() {
		SetState(BonusRingStates.DESTROYED);
	}
	
	protected virtual void Update() {
        if(bonusTransform.position.z
            <
           GameGlobals.playerShip.shipCamera.CurrentNearPlaneZ) {
            SetState(BonusRingStates.DESTROYED);
        }

		switch(currentState) {
            case BonusRingStates.IDLE:
                // Degrees per frame scaled by deltaTime, which gives 100 degrees per second.
                rotationSpeed = 100.0f * Time.deltaTime;
                break;
            case BonusRingStates.FADE_OUT:
                // Eases scale toward 25, so growth is fastest early; at 60 fps from 1 the first
                // step is about 0.2. Passing 10 collapses the scale to 0 and ends the fade.
                scale.x = Mathf.Lerp(scale.x, 25.0f, .5f*Time.deltaTime);
                if(scale.x > 10.0f) {
                    scale.x = 0.0f;
                    SetState(BonusRingStates.DESTROYED);
                }
                scale.y = scale.z = scale.x;
                UpdateScale();
                // Each frame covers 6*deltaTime of the remaining distance to the ship.
                bonusTransform.position = Vector3.Lerp(bonusTransform.position, 
                    GameGlobals.playerShip.shipTransform.position, 6.0f*Time.deltaTime);
                rotationSpeed = 500.0f * Time.deltaTime;
                break;
        }

		ringTransform.Rotate(0.0f, rotationSpeed, 0.0f);
	}

	public void Spawn(Vector3 position) {
		bonusTransform.position = position;
		SetState(BonusRingStates.IDLE);
	}

    public void FadeOut() {
        SetState(BonusRingStates.FADE_OUT);
    }

	protected virtual void SetState(BonusRingStates state) {
		switch(state) {
			case BonusRingStates.IDLE:
				scale = Vector3.one;
                UpdateScale();
				// These are this object's own renderer and collider, separate from the
				// ringRenderer taken from ringTransform.
				renderer.enabled = true;
				collider.enabled = true;
				enabled = true;
				ringRenderer.enabled = true;
                iconRenderer.enabled = true;
				break;
            case BonusRingStates.FADE_OUT:
                iconRenderer.enabled = false;
                // Sound is optional, and its volume is read from GameSettings each time it plays.
                if(audio != null) {
                    audio.volume = GameSettings.soundVolume;
                    audio.Play();
                }            
                break;
            case BonusRingStates.DESTROYED:
				renderer.enabled = false;
				collider.enabled = false;
				enabled = false;
				ringRenderer.enabled = false;
                iconRenderer.enabled = false;
				break;	
		}
				
		// Stored only after the switch, so while a case runs, currentState still holds the
		// previous state.
		currentState = state;
	}
	
	protected void UpdateScale() {
		// The root and the ring always share the same scale.
		ringTransform.localScale = bonusTransform.localScale = scale;
	}
	
}
