/*
 * Enemy with two side weapons and a shielded middle part. Spawn places it at the camera's far
 * plane, picks a destination and an attack delay, and closes the shield with the middle collider
 * off. Update re-picks a destination every 0.7–2 s, eases x and y toward it and z toward 20–40
 * units ahead of the ship. It turns along the ship-to-enemy vector and fires each unbroken side
 * weapon back along it at random intervals. Once aliveParts is 1, OpenShield animates the shield
 * and enables the middle collider, and the middle weapon joins the firing.
 */
using UnityEngine;

public class DoubleEnemy : Enemy {

	const float minChoiceRate = 0.7f,
				maxChoiceRate = 2.0f;
    
	/// <summary>
	/// A minimum of 0 lets the next volley come on the very next frame.
	/// </summary>
	const float minAttackRate = 0.0f,
				maxAttackRate = 2.0f;

    #region PUBLIC
	public Weapon sideWeapon0, sideWeapon1, middleWeapon;
	public Transform shieldTransform;
	public Vector3 shieldClosedRotation, shieldOpenRotation;
    #endregion

    #region PRIVATE
	Vector3 desiredPos, pos, dir;
	Quaternion desiredRot;
    float elapsedChoiceTime, choiceRate, elapsedAttackTime, attackRate, amount;
	int shieldSoundIndex;
    #endregion

    public override void Spawn() {
        base.Spawn();
		SetStartPosition();
		ChooseDestination();
		RandomizeAttackRate();
		elapsedAttackTime = 0.0f;
		shieldSoundIndex = -1;
		amount = 1.0f;
		// The middle part cannot be hit until the shield opens.
		breakableParts[2].breakableCollider.enabled = false;
		shieldTransform.localEulerAngles = shieldClosedRotation;
        Enable();
	}
	
    protected override void Update() {
        // behavior
        if (elapsedChoiceTime >= choiceRate) {
            ChooseDestination();
        } else {
            elapsedChoiceTime += Time.deltaTime;
        }

		// movement
		pos = enemyTransform.position;
		dir = pos - GameGlobals.playerShip.shipTransform.position;
		pos.x = Mathf.Lerp(pos.x, desiredPos.x, 1.0f * Time.deltaTime);
		// At 60 fps, x closes 1/60 of its gap per frame and y closes 1/120.
		pos.y = Mathf.Lerp(pos.y, desiredPos.y, .5f * Time.deltaTime);

        if (Mathf.Abs(pos.z - GameGlobals.playerShip.shipTransform.position.z) > 50.0f) {
            // ha superato il player - non ha senso attaccare
            elapsedAttackTime = 0.0f;
        } else {
    		// desiredPos.z is an offset from the ship's z, not an absolute position.
    		pos.z = Mathf.Lerp(pos.z, GameGlobals.playerShip.shipTransform.position.z 
                                        + desiredPos.z, 6.0f * Time.deltaTime);
        }
		enemyTransform.position = pos;
		enemyTransform.rotation = Quaternion.Lerp(enemyTransform.rotation, 
                                    Quaternion.LookRotation(dir), 2.5f * Time.deltaTime);

        // shooting
        if (elapsedAttackTime >= attackRate) {
            if (!breakableParts[0].IsBroken())
                sideWeapon0.Shoot(-dir);
            if (!breakableParts[1].IsBroken())
                sideWeapon1.Shoot(-dir);
            // The middle weapon fires only when exactly one part is alive.
            if (aliveParts == 1) middleWeapon.Shoot(-dir);

            elapsedAttackTime = 0.0f;
            RandomizeAttackRate();
        } else {
            elapsedAttackTime += Time.deltaTime;
        }

		// shield animation
		if (amount < 1.0f) {
			// amount rises by 0.5 per second, so opening takes about 2 s; Spawn sets it to 1,
			// which keeps the shield still.
			shieldTransform.localEulerAngles = Vector3.Lerp(shieldClosedRotation, 
											shieldOpenRotation, amount);
			amount += .5f * Time.deltaTime;
		}
    }

    void SetStartPosition() {
        pos = GameGlobals.playerShip.shipCamera.cameraTransform.position;
        pos.z = GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ;
		enemyTransform.position = pos;
    }

    void ChooseDestination() {
        desiredPos.x = Random.Range(GameGlobals.gameArea.minX, GameGlobals.gameArea.maxX);
        desiredPos.y = Random.Range(GameGlobals.gameArea.minY, GameGlobals.gameArea.maxY);
        desiredPos.z = Random.Range(20.0f, 40.0f);
        elapsedChoiceTime = 0.0f;
        RandomizeChoiceRate();
    }

    void RandomizeChoiceRate() {
        choiceRate = Random.Range(minChoiceRate, maxChoiceRate);
    }

    void RandomizeAttackRate() {
        attackRate = Random.Range(minAttackRate, maxAttackRate);
    }

	void OpenShield() {
		amount = 0.0f;
		// The index is kept so Destroy can stop the sound; -1 means nothing to stop.
		shieldSoundIndex = GameGlobals.audioManager.shieldMoveSound.PlayIndex(enemyTransform.position);
		breakableParts[2].breakableCollider.enabled = true;
	}

    protected override void OnPartBreak() {
        base.OnPartBreak();
        // Checked after the base call has run.
        if (aliveParts == 1) OpenShield();
    }
	
	protected override void Destroy() {
        base.Destroy();
		if(shieldSoundIndex > -1) GameGlobals.audioManager.shieldMoveSound.StopInstance(shieldSoundIndex);
		Disable();
	}
	
}
