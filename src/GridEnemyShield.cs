/*
 * A shield piece owned by GridEnemy that moves and rotates its own transform through a state
 * machine. Update reads the shield's position, advances the current state and writes the position
 * back. SPAWN slides the shield back to its parent's depth, and MOVING bobs it between minY and
 * maxY while firing its optional weapon. OPENING rotates it open over about two seconds, OPEN
 * waits, and ATTACK flies it toward the player at 170 units per second before jumping back beyond
 * the far plane into SPAWN. The shield is unbreakable while closed, and breaking it damages the
 * linked weapon.
 */
using UnityEngine;

[System.Serializable]
public class GridEnemyShield
{	
	/// <summary>
	/// Seconds the shield stays fully open before launching.
	/// </summary>
	const float wait=0.65f;
	
	public enum ShieldStates
	{
		SPAWN,
		MOVING,
		ATTACK,
		OPENING,
		OPEN,
		CLOSING,
		CLOSED
	}
	
    public Transform shieldTransform;
    public TextureAnimation textureAnimation;
    
    public Breakable breakableWeapon;
	
	public float maxY;
	public float minY;
	
	public Vector3 closedRotation;
	public Vector3 openRotation;
    
    [HideInInspector]
    public ShieldStates currentState;
    [HideInInspector]
    public Breakable breakable;
    [HideInInspector]
    public Weapon weapon;
    
    Vector3 pos;
    
    float amount;
    float elapsedWaitTime;
    /// <summary>
    /// The sign gives the vertical direction and the magnitude is a speed multiplier.
    /// </summary>
    float modifier=1f;
    
    public void Awake ()
    {
    	breakable=shieldTransform.GetComponent<Breakable>();
    	breakable.DamageEvent+=OnDamage;
    	
    	if(breakableWeapon!=null)
    	{
    		weapon=breakableWeapon.GetComponent<Weapon>();
    		
    		breakable.BreakEvent+=OnBreak;
    	}
    }
    
	public void Update ()
	{
    	pos=shieldTransform.position;
	
		switch(currentState)
		{
			case ShieldStates.MOVING:
				
				// For example, a modifier of 1.5 moves the shield 24 units per second.
				pos.y+=modifier*16f*Time.deltaTime;
				
				if(pos.y>maxY)
				{
					pos.y=maxY;
					
					// Flips direction while keeping the speed, so the shield bounces between the
					// limits.
					modifier*=-1;
				}
				else if(pos.y<minY)
				{
					pos.y=minY;
					modifier*=-1;
				}
				
				// Fires every frame while the weapon exists and is not broken.
				if(weapon!=null && !breakableWeapon.IsBroken())
    			{
					weapon.Shoot(Vector3.back);
				}
				
			break;
			
			case ShieldStates.ATTACK:
				
				pos.z-=170*Time.deltaTime;
				
				if(pos.z< GameGlobals.playerShip.shipCamera.CurrentNearPlaneZ -50)
				{
					// Re-closing makes the shield unbreakable again before it slides back in.
					pos.z=GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ +5;
					SetClosed();
					SetState(ShieldStates.SPAWN);
				}				
			
			break;
			
			
			//animations
			
			case ShieldStates.OPENING:
				
				// amount grows by 0.5 per second, so opening takes about two seconds, and the
				// shield becomes breakable from 0.7, about 1.4 seconds in.
				if(amount>=1f)
				{
					SetOpen();
					SetState(ShieldStates.OPEN);
					
					elapsedWaitTime=0f;
				}
				else
				{
					if(amount>=0.7f)
					{
						breakable.unbreakable=false;
					}
					shieldTransform.localEulerAngles=Vector3.Lerp(closedRotation, openRotation, amount);
					amount+=0.5f * Time.deltaTime;
				}
				
			break;
			
			case ShieldStates.CLOSING:
				if(amount>=1f)
				{
					SetClosed();
					SetState(ShieldStates.CLOSED);
				}
				else
				{
					shieldTransform.localEulerAngles=Vector3.Lerp(openRotation, closedRotation, amount);
					amount+=0.5f * Time.deltaTime;
				}
			break;
			
			case ShieldStates.OPEN:
				if(elapsedWaitTime>=wait)
				{
					elapsedWaitTime=0f;
					SetState(ShieldStates.ATTACK);
					GameGlobals.audioManager.wooshSound.Play(shieldTransform.position);
				}
				else
				{
					elapsedWaitTime+=Time.deltaTime;
				}
			break;
			
			
			case ShieldStates.SPAWN:
				pos.z-=60f * Time.deltaTime;
				
				// Stops exactly at the parent's depth so the shield rejoins its enemy.
				if(pos.z <= shieldTransform.parent.position.z)
				{
					pos.z=shieldTransform.parent.position.z;
					SetState(ShieldStates.MOVING);
				}
			break;
		}
		
		shieldTransform.position=pos;
	}
	
	
	void OnDamage()
	{
		textureAnimation.Play();
	}
	
	
	void OnBreak()
	{
		if(breakableWeapon!=null && !breakableWeapon.IsBroken())
		{
			// Deals damage equal to the weapon's starting life points when the shield breaks.
			breakableWeapon.Damage(breakableWeapon.startLifePoints);
        }
	}
	
	
	public void SetState(ShieldStates state)
	{
		switch(state)
		{
			case ShieldStates.SPAWN:
			break;
			
			case ShieldStates.MOVING:
				// The new multiplier is always positive, so each MOVING phase starts moving
				// upward.
				modifier=Random.Range(0.8f, 1.8f);
			break;
		}
		
		currentState=state;
	}
	
	public void Open()
	{
		amount=0f;
		SetState(ShieldStates.OPENING);
	}
	
	public void Close()
	{
		amount=0f;
		SetState(ShieldStates.CLOSING);
	}
	
	void SetOpen()
	{
		breakable.unbreakable=false;
		shieldTransform.localEulerAngles=openRotation;
	}
	
	public void SetClosed()
	{
		breakable.unbreakable=true;
		shieldTransform.localEulerAngles=closedRotation;
	}
	
	public void ResetPosition()
	{
		pos=shieldTransform.position;
		
		// Keeps x and y but snaps depth to the parent's.
		pos.z=shieldTransform.parent.position.z;
		
		shieldTransform.position=pos;
	}
}
