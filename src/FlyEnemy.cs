/*
 * Drives a flying enemy that wanders toward random points ahead of the player ship and
 * periodically dives at it. Spawn places it at a corner near the camera's near plane, picks a
 * destination and an attack delay, and Update then runs a two-state machine. In FLYING it eases
 * toward the destination, with depth held relative to the ship, and turns toward the ship-to-enemy
 * direction. Once the attack delay has passed it spins for about one second and switches to
 * ATTACK, moving along that direction toward the ship until it is 25 units behind the near plane.
 * It is then reset to a new start position.
 */
using UnityEngine;

  public class FlyEnemy : Enemy 
  {
	enum FlyStates
	{
		FLYING,
		ATTACK
	}
	  
	/// <summary>
	/// Seconds between destination changes, chosen at random from this range each time a
	/// destination is picked.
	/// </summary>
	const float minChoiceRate = 0.7f;
	const float maxChoiceRate = 2.0f;
	
	const float minAttackRate = 2.0f;
	const float maxAttackRate = 7.0f;
	
	public TextureAnimation textureAnimation;
	
	/// <summary>
	/// The z component is an offset ahead of the ship's z, not an absolute depth.
	/// </summary>
	Vector3 desiredPos;
  	Vector3 pos;
  	/// <summary>
  	/// Computed only while FLYING and reused unchanged in ATTACK, so the dive follows the last
  	/// direction computed before the switch.
  	/// </summary>
  	Vector3 dir;
  	Quaternion desiredRot;
	
	FlyStates currentState;
	
	float elapsedChoiceTime;
	float choiceRate;
	
	float elapsedAttackTime;
	float attackRate;
	float spinSpeed;
	  
  	protected override void Awake ()
  	{
  		base.Awake();
  		
  		// Expects at least one breakable part, and only damage to the first part plays the texture
  		// animation.
  		breakableParts[0].DamageEvent+=OnDamage;
  	}
  	
  	public override void Spawn()
	{
		base.Spawn();
		
		SetStartPosition();
		
		currentState=FlyStates.FLYING;
		
		ChooseDestination();
		
		RandomizeAttackRate();
		
		elapsedAttackTime=0;
		spinSpeed=0;
		
		Enable();
	}
	
	protected override void Update ()
	{
		switch(currentState)
		{
			case FlyStates.FLYING:
					
				if(elapsedChoiceTime>=choiceRate)
				{
					ChooseDestination();
				}
				else
				{
					elapsedChoiceTime+=Time.deltaTime;
				}
			
				pos=enemyTransform.position;
				
				dir=pos-GameGlobals.playerShip.shipTransform.position;
				
				// Each axis closes a fraction of its gap per frame. At 60 fps, x closes about 1.7%
				// of its gap and z about 10%, so depth tracks the ship far faster than x and y.
				pos.x=Mathf.Lerp(pos.x, desiredPos.x, 1f*Time.deltaTime);
				pos.y=Mathf.Lerp(pos.y, desiredPos.y, 0.5f*Time.deltaTime);
				
				pos.z=Mathf.Lerp(pos.z, GameGlobals.playerShip.shipTransform.position.z+desiredPos.z, 6.0f*Time.deltaTime);
				
				enemyTransform.position=pos;
				enemyTransform.rotation=Quaternion.Lerp(enemyTransform.rotation, Quaternion.LookRotation(dir), 2.5f*Time.deltaTime);
				
				if(elapsedAttackTime>=attackRate)
				{
					// spinSpeed rises by 1 per second, so the spin builds up over about one second
					// before the state switches to ATTACK.
					enemyTransform.RotateAround(dir, spinSpeed);
					
					spinSpeed+=1f*Time.deltaTime;
					if(spinSpeed>=1f)
					{
						currentState=FlyStates.ATTACK;
						spinSpeed=0;
						GameGlobals.audioManager.wooshSound.Play(enemyTransform.position);
					}
				}
				else
				{
					elapsedAttackTime+=Time.deltaTime;
				}
				
			break;
			
			case FlyStates.ATTACK:
			
				// The step scales with the distance from the ship at the switch. For example, a
				// 30-unit separation gives 90 units per second.
				enemyTransform.position-=dir*3.0f*Time.deltaTime;
				
				if(enemyTransform.position.z<GameGlobals.playerShip.shipCamera.CurrentNearPlaneZ-25)
				{
					SetStartPosition();
					ChooseDestination();
					
					currentState=FlyStates.FLYING;
					// The attack delay is not re-randomized here, so later attacks reuse the same
					// delay.
					elapsedAttackTime=0;
				}
				
			break;
			
		}			
	}
	
	void SetStartPosition()
	{
		// Mathf.Sign returns 1 for zero, so each axis is exactly plus or minus 20, which gives
		// four possible corners.
		pos.x=Mathf.Sign(Random.Range(-1f, 1f)) * 20f;
        pos.y=Mathf.Sign(Random.Range(-1f, 1f)) * 20f;
        
        // Since y is only plus or minus 20, the lower corners end up at y = -5.
        if(pos.y<-5f)
        {
        	pos.y=-5f;
        }
        
        pos.z=GameGlobals.playerShip.shipCamera.CurrentNearPlaneZ -5f;
        				
		enemyTransform.position=pos;
	}
	
	void ChooseDestination()
	{
 		desiredPos.x=Random.Range(GameGlobals.gameArea.minX, GameGlobals.gameArea.maxX);
		desiredPos.y=Random.Range(GameGlobals.gameArea.minY, GameGlobals.gameArea.maxY);
		// The enemy settles 20 to 40 units ahead of the ship.
		desiredPos.z=Random.Range(20f, 40f);
		
		elapsedChoiceTime=0f;
		
		RandomizeChoiceRate();
	}
	
	void RandomizeChoiceRate()
	{
		choiceRate=Random.Range(minChoiceRate, maxChoiceRate);
	}
	
	void RandomizeAttackRate()
	{
		attackRate=Random.Range(minAttackRate, maxAttackRate);
	}
	
	void OnDamage()
	{
		textureAnimation.Play();
	}
	
	protected override void Destroy ()
	{
		base.Destroy();
		Disable();
	}
  }
