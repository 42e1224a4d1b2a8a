/*
 * Drives an enemy that appears at the camera's far plane and then holds 40 units ahead of the
 * player ship while launching its shields. The shields are plain serializable objects, so this
 * class calls their Awake, SetState and Update itself. Each frame it advances a SPAWN, IDLE,
 * ATTACK state machine, updates every shield and writes pos to the transform. An attack opens all
 * shields, and IDLE resumes once the first shield is back in MOVING.
 */
using UnityEngine;

  public class GridEnemy : Enemy 
  {
	enum GridEnemyStates
	{
		SPAWN,
		IDLE,
		ATTACK
	}
	
	const float minAttackRate = 3f;
	const float maxAttackRate = 4f;
	
	public GridEnemyShield[] shields;
	
	Vector3 pos;
	Quaternion desiredRot;
	
	float elapsedAttackTime;
	float attackRate;
	
	GridEnemyStates currentState;
	
	int shieldSoundIndex;
	
	public override void Spawn()
	{
		base.Spawn();
		
		SetStartPosition();
		RandomizeAttackRate();
		
		elapsedAttackTime=0;
		shieldSoundIndex=-1;
		
		SetState(GridEnemyStates.SPAWN);
		
		Enable();
	}
	
	protected override void Update ()
	{
		switch(currentState)
		{
			case GridEnemyStates.SPAWN:
			
				// pos stays at the far-plane depth, so this waits until the ship comes within 40
				// units.
				if(Mathf.Abs(pos.z -GameGlobals.playerShip.shipTransform.position.z)<=40f)
				{
					SetState(GridEnemyStates.IDLE);
				}
			
			break;
			
			case GridEnemyStates.IDLE:
				
				pos.z=GameGlobals.playerShip.shipTransform.position.z+40f;
				
				if(elapsedAttackTime>=attackRate)
				{
					SetState(GridEnemyStates.ATTACK);
				}
				else
				{
					elapsedAttackTime+=Time.deltaTime;
				}
			
			break;
			
			case GridEnemyStates.ATTACK:
				
				pos.z=GameGlobals.playerShip.shipTransform.position.z+40f;
				
				// Only the first shield is checked, so the array must be non-empty. A shield only
				// returns to MOVING after its whole attack and respawn cycle.
				if(shields[0].currentState==GridEnemyShield.ShieldStates.MOVING)
				{
					RandomizeAttackRate();
					elapsedAttackTime=0;
					SetState(GridEnemyStates.IDLE);
				}
			
			break;
		}
		
		for(int i=0; i<shields.Length; i++)
		{
			shields[i].Update();
		}
		
		enemyTransform.position=pos;			
	}
	
	void SetState(GridEnemyStates state)
	{
		switch(state)
		{
			case GridEnemyStates.SPAWN:
				for(int i=0; i<shields.Length; i++)
				{
					// A null breakable means the shield's Awake has not run yet, so it runs only
					// once and event handlers are not subscribed twice.
					if(shields[i].breakable==null)
					{
						shields[i].Awake();
					}
					
					shields[i].breakable.unbreakable=true;
					
					shields[i].SetState(GridEnemyShield.ShieldStates.MOVING);
					shields[i].ResetPosition();
					shields[i].SetClosed();
				}
			break;
			
			case GridEnemyStates.ATTACK:
				for(int i=0; i<shields.Length; i++)
				{
					shields[i].Open();
				}
				
				// The instance index is kept so Destroy can stop this sound, and -1 means no sound
				// has been started.
				shieldSoundIndex=GameGlobals.audioManager.shieldMoveSound.PlayIndex(enemyTransform.position);
				
				elapsedAttackTime=0f;
			break;
		}
		
		currentState=state;
	}
	
	
	void SetStartPosition()
	{			
		pos=Vector3.zero;
        
        pos.z=GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ;
        				
		enemyTransform.position=pos;
	}

	void RandomizeAttackRate()
	{
		attackRate=Random.Range(minAttackRate, maxAttackRate);
	}
	
	protected override void Destroy ()
	{
		base.Destroy();
		Disable();
		
		// Stops only the most recently started shield sound instance.
		if(shieldSoundIndex>-1)
		{
			GameGlobals.audioManager.shieldMoveSound.StopInstance(shieldSoundIndex);
		}
	}
  }
