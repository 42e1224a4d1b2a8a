/*
 * Destructible part with life points. Damage subtracts points and calls Break at zero or below;
 * otherwise it flashes light, adds one score point, plays a sound, raises DamageEvent and pops the
 * scale up. Update runs only after a hit and eases the scale back to its Awake size. Break awards
 * the score, hides the part, spawns the destroy effect, may spawn a score bonus, raises BreakEvent
 * and flashes light. Initialize restores the Awake state for reuse.
 */
using UnityEngine;

public class Breakable : MonoBehaviour {
    #region PUBLIC
    public float lifePoints;
    public float damageScaleMultiplier = 1.5f;
    public float playerDamagePoints = 5.0f;
    public float score;
    public Transform destroyEmitterPrefab;
    public bool useDiskExplosion;
    public bool forceScoreBonus;
    [HideInInspector]
    public float startLifePoints;
    [HideInInspector]
    public Transform breakableTransform;
    [HideInInspector]
    public Collider breakableCollider;
    [HideInInspector]
    public bool unbreakable = false;

    public event VoidDelegate BreakEvent, DamageEvent;
    #endregion

    #region PRIVATE
    Vector3 defaultScale;
    bool isBroken = false;
    #endregion

    void Awake() {
        breakableTransform = transform;
        breakableCollider = collider;
        defaultScale = breakableTransform.localScale;
        // Inspector value saved so Initialize can refill life points.
        startLifePoints = lifePoints;
    }

    public void Initialize() {
        isBroken = false;
        breakableCollider.enabled = true;
        renderer.enabled = true;
        lifePoints = startLifePoints;
        breakableTransform.localScale = defaultScale;
        // Update stays off until a hit needs the scale eased back.
        enabled = false;
    }
    
    void Update() {
        breakableTransform.localScale = Vector3.Lerp(breakableTransform.localScale, defaultScale, 
            10.0f * Time.deltaTime);

    }

    public void Damage(float damagePoints) {
        // An unbreakable part with positive life never reaches Break, but each hit still flashes,
        // scores and plays a sound.
        if(!unbreakable) lifePoints -= damagePoints;

        if(lifePoints <= 0.0f) {
            Break();
        } else {
            GameGlobals.sceneManager.globalLightFlare.Flash(breakableTransform, 0.5f);
            GameGlobals.playerShip.AddToScore(1.0f);
            GameGlobals.audioManager.damageSound.Play(breakableTransform.position);
            if(!unbreakable) {
                if(DamageEvent != null) DamageEvent();
                // For example, a default scale of 1 jumps to 1.5, then Update lerps it back at
                // 10*deltaTime per frame.
                breakableTransform.localScale = defaultScale * damageScaleMultiplier;
                enabled = true;
            }
        }
    }

    public void Break() {
        isBroken = true;

        GameGlobals.playerShip.AddToScore(score);
        collider.enabled = false;
        if (renderer != null) renderer.enabled = false;
        enabled = false;
        Instantiate(destroyEmitterPrefab, transform.position, Quaternion.identity);
        GameGlobals.audioManager.explosionSound.Play(breakableTransform.position);

        // Spawns when forced or when within 30 units of the ship on z: ship at 100 and part at 125
        // gives 25, so it spawns. The second argument is an int from 0 to 4.
        if (forceScoreBonus || Mathf.Abs(GameGlobals.playerShip.shipTransform.position.z 
          - transform.position.z) < 30.0f) {
            GameGlobals.sceneManager.SpawnScoreBonus(transform.position, Random.Range(0, 5));
        }
        // Raised after the score is added and the part is hidden.
        if (BreakEvent != null) BreakEvent();
        
        if (useDiskExplosion) {
            GameGlobals.sceneManager.AddExplosionDisk(breakableTransform.position);
            GameGlobals.sceneManager.globalLightFlare.Flash(breakableTransform, 2.0f);
        } else {
            GameGlobals.sceneManager.globalLightFlare.Flash(breakableTransform, 1.0f);
        }
    }

    public bool IsBroken() {
        return isBroken;
    }

	void OnBecameVisible() {
		breakableCollider.enabled = true;
	}

	void OnBecameInvisible() {
		// Going offscreen disables the collider and stops the scale easing; coming back re-enables
		// only the collider.
		breakableCollider.enabled = false;
		enabled = false;
	}
}
