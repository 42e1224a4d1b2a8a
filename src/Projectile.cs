/*
 * Runs a reusable projectile as a small state machine: Shoot places, orients and launches it,
 * Update moves it and steps it onward, and SetState switches renderer, collider and the component
 * itself to match each state. A launched projectile flies until lifeTime runs out or it touches a
 * non-trigger collider, then passes through EXPLODING and DESTROYED on the next frames and rests
 * IDLE and disabled until Shoot is called again.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float damagePoints;
    public float lifeTime = 3.0f;
    public float speed = 100.0f;

    [HideInInspector]
    public Transform projectileTransform;

    protected Vector3 direction;
    
    //trajectory time elapsed
    protected float elapsedShootTime;
    protected ProjectileStates currentState;				

    //projectile component available at start-up
    private Renderer projectileRenderer;
    private Collider projectileCollider;				
	
    public ProjectileStates CurrentState
    {
        get { return currentState; }
    }

    /// <summary>
    /// Starting IDLE turns off the renderer, the collider and this component, so nothing moves or
    /// collides before Shoot.
    /// </summary>
    protected virtual void Awake()
    {
        projectileTransform = gameObject.transform;
        projectileCollider = collider;
        projectileRenderer = renderer;
        
        SetState(ProjectileStates.IDLE);
    }
	
    public virtual void Update()
    {
        switch(currentState)
        {
            case ProjectileStates.TRAVELLING:
                // Movement still applies on the frame the lifetime expires; with lifeTime 3 and
                // 0.02 s frames the explosion comes after about 150 frames.
                if(elapsedShootTime >= lifeTime)
                    Explode();
                else
                    elapsedShootTime += Time.deltaTime;
                projectileTransform.position += direction * speed * Time.deltaTime;
                break;
            
            case ProjectileStates.EXPLODING:
                SetState(ProjectileStates.DESTROYED);
                break;
                
            case ProjectileStates.DESTROYED:
                SetState(ProjectileStates.IDLE);
                break;
        }
    }

    public virtual void SetState(ProjectileStates state)
    {
        switch(state)
        {
            case ProjectileStates.IDLE:
                projectileRenderer.enabled = false;
                projectileCollider.enabled = false;
                enabled = false;
                break;
        
            case ProjectileStates.TRAVELLING:
                projectileRenderer.enabled = true;
                projectileCollider.enabled = true;
                enabled = true;
                break;
                
            // The component is left enabled so that Update can carry the projectile on through
            // DESTROYED to IDLE.
            case ProjectileStates.EXPLODING:
                projectileRenderer.enabled = false;
                projectileCollider.enabled = false;
                break;
            
            case ProjectileStates.DESTROYED:
                break;
        }
        currentState = state;
    }

    public void Explode()
    {
        SetState(ProjectileStates.EXPLODING);
    }
    
    public virtual void Shoot(Vector3 shootPosition, Vector3 shootDir)
    {
        projectileTransform.position = shootPosition;
        direction = shootDir;
        // The model faces back along its flight direction, then is rolled by the same z angle the
        // player ship currently has.
        projectileTransform.rotation = Quaternion.LookRotation(-direction);
        projectileTransform.Rotate(0, 0, GameGlobals.playerShip.shipTransform.rotation.eulerAngles.z);
             
        elapsedShootTime = 0.0f;
        
        SetState(ProjectileStates.TRAVELLING);
    }
	
	
    protected virtual void OnTriggerEnter(Collider collider)
    {
        // Trigger colliders do not stop the projectile, but their tag is still handled below.
        if(!collider.isTrigger)
        {
            Explode();
        }
        
        // An exception from these calls is caught and dropped, leaving the explosion above in
        // place.
        try
        {
            switch(collider.tag)
            {
                case "breakable":
                    collider.gameObject.GetComponent<Breakable>().Damage(damagePoints);
                    break;
            
                case "obstacle":
                    // Obstacles take no damage; the hit only plays a sound and flashes the flare
                    // at half of maxBrightness.
                    GameGlobals.audioManager.noDamageSound.Play(projectileTransform.position);
                    GameGlobals.sceneManager.globalLightFlare.Flash(projectileTransform, 0.5f);
                    break;
            }
        }
        catch
        {
        }
    }
}
