/*
 * An enemy that appears at the camera's far plane. It drifts toward a point 20 units past the
 * player ship in z while turning to follow it. Meanwhile it cycles a shield: closed for
 * shieldClosedTime, opening over about 2 s, open for shieldOpenTime while firing at the ship, then
 * closing over about 2 s. Its first breakable part can be hit from the start of opening until
 * closing ends, and the life gauge tracks that part.
 */
using UnityEngine;

public class SimpleShooter : Enemy
{
    private enum ShieldStates
    {
        CLOSED,
        CLOSING,
        OPEN,
        OPENING
    }

    public Gauge3D lifeGauge;
    public Weapon weapon;
    public Transform shieldTransform;
    public TextureAnimation textureAnimation;
    public Vector3 shieldClosedRotation;
    public Vector3 shieldOpenRotation;
    public float shieldClosedTime = 2f;
    public float shieldOpenTime = 3f;

    private Vector3 desiredPos;
    private Vector3 pos;
    private Vector3 dir;
    private Quaternion desiredRot;
    private ShieldStates shieldState;
    /// <summary>
    /// Progress from 0 to 1 of the current opening or closing, advanced at 0.5 per second, so each
    /// movement takes about 2 s.
    /// </summary>
    private float amount;
    /// <summary>
    /// Time spent in the current CLOSED or OPEN state.
    /// </summary>
    private float elapsedShieldTime;
    /// <summary>
    /// Stays -1 until the first shield movement, and afterwards holds the index returned by the
    /// last PlayIndex call.
    /// </summary>
    private int shieldSoundIndex;

    protected override void Awake()
    {
        base.Awake();
    }


	public override void Spawn()
	{
		base.Spawn();
		
		// The enemy starts at the camera's x and y, but at the camera's current far-plane z.
		pos = GameGlobals.playerShip.shipCamera.cameraTransform.position;
		pos.z = GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ;
		enemyTransform.position = pos;
		shieldTransform.localEulerAngles = shieldClosedRotation;
		
		elapsedShieldTime = 0f;
		shieldSoundIndex = -1;
		shieldState = ShieldStates.CLOSED;
		// The part cannot be hit while the shield is closed.
		breakableParts[0].breakableCollider.enabled = false;

        Enable();

        textureAnimation.Stop();
	}

    protected override void Update()
    {
        pos = enemyTransform.position;
        desiredPos = GameGlobals.playerShip.shipTransform.position;
        desiredPos.z += 20f;

        // Points from the ship to the enemy and is taken before this frame's move. The body turns
        // along it, and the weapon fires along -dir, toward the ship.
        dir = pos - GameGlobals.playerShip.shipTransform.position;

        // Frame-rate scaled lerps: at 60 fps x covers about 1.7% of the remaining gap per frame,
        // and y covers half as much.
        pos.x = Mathf.Lerp(pos.x, desiredPos.x, 1f * Time.deltaTime);
        pos.y = Mathf.Lerp(pos.y, desiredPos.y, 0.5f * Time.deltaTime);

        // Beyond 30 units in z the enemy keeps its z, and the shield timer is reset every frame,
        // so neither the CLOSED nor the OPEN wait can run out. Within 30 units it closes in on the
        // target z quickly.
        if (Mathf.Abs(pos.z - GameGlobals.playerShip.shipTransform.position.z) > 30f)
        {
            elapsedShieldTime = 0f;
        }
        else
        {
            pos.z = Mathf.Lerp(pos.z, desiredPos.z, 10f * Time.deltaTime);
        }

        enemyTransform.position = pos;
        enemyTransform.rotation = Quaternion.Lerp(enemyTransform.rotation, Quaternion.LookRotation(dir), 1.5f * Time.deltaTime);

        lifeGauge.SetPercentage(breakableParts[0].lifePoints / breakableParts[0].startLifePoints * 100f);

        switch (shieldState)
        {
            case ShieldStates.CLOSED:
                // The timer is checked before time is added, so the switch comes on the frame
                // after the threshold is passed.
                if (elapsedShieldTime >= shieldClosedTime)
                {
                    OpenShield();
                }
                else
                {
                    elapsedShieldTime += Time.deltaTime;
                }
                break;

            case ShieldStates.OPENING:
                // Snaps to the exact open angles because amount can overshoot 1.
                if (amount >= 1f)
                {
                    shieldTransform.localEulerAngles = shieldOpenRotation;
                    
                    shieldState = ShieldStates.OPEN;
                    elapsedShieldTime = 0f;
                }
                else
                {
                    // Moves the shield sound instance along with the enemy.
                    if (shieldSoundIndex > -1)
                    {
                        GameGlobals.audioManager.shieldMoveSound.SetInstancePosition(shieldSoundIndex, enemyTransform.position);
                    }

                    shieldTransform.localEulerAngles = Vector3.Lerp(shieldClosedRotation, shieldOpenRotation, amount);
                    amount += 0.5f * Time.deltaTime;
                }
                break;

            case ShieldStates.OPEN:
                if (elapsedShieldTime >= shieldOpenTime)
                {
                    CloseShield();
                }
                else
                {
                    elapsedShieldTime += Time.deltaTime;

                    // Random.value lies in [0, 1), so a shot is requested on about half the frames
                    // while the shield is open.
                    if (Random.value >= 0.5f)
                    { 
                        weapon.Shoot(-dir);
                    }
                }
                break;

            case ShieldStates.CLOSING:
                if (amount >= 1f)
                {
                    // The texture animation runs from the start of opening until closing
                    // completes.
                    textureAnimation.Stop();

                    shieldTransform.localEulerAngles = shieldClosedRotation;
                    shieldState = ShieldStates.CLOSED;
                    elapsedShieldTime = 0f;
                    breakableParts[0].breakableCollider.enabled = false;
                }
                else
                {
                    if (shieldSoundIndex > -1)
                    {
                        GameGlobals.audioManager.shieldMoveSound.SetInstancePosition(shieldSoundIndex, enemyTransform.position);
                    }

                    shieldTransform.localEulerAngles = Vector3.Lerp(shieldOpenRotation, shieldClosedRotation, amount);
                    amount += 0.5f * Time.deltaTime;
                }
                break;
        }
    }


    protected override void Enable()
    {
        base.Enable();
        
        weapon.Show();
        lifeGauge.Show();
    }


    protected override void Disable()
    {
        base.Disable();

        weapon.Hide();
        lifeGauge.Hide();
        
    }


	protected override void Destroy()
	{
        base.Destroy();
		
        // Hides the weapon and the gauge. The shield sound is stopped only if a shield movement
        // was ever started.
        Disable();
        
        if (shieldSoundIndex > -1)
        {
            GameGlobals.audioManager.shieldMoveSound.StopInstance(shieldSoundIndex);
        }		
	}


	/// <summary>
	/// The breakable collider is switched on here, at the start of opening, and stays on through
	/// OPEN and CLOSING.
	/// </summary>
	private void OpenShield()
	{
        textureAnimation.Play();

		amount = 0f;	
		shieldState = ShieldStates.OPENING;
        shieldSoundIndex = GameGlobals.audioManager.shieldMoveSound.PlayIndex(enemyTransform.position);
        breakableParts[0].breakableCollider.enabled = true;
	}


	/// <summary>
	/// Unlike opening, this leaves the collider and texture animation on; both are switched off
	/// only when closing completes in Update.
	/// </summary>
	private void CloseShield()
	{
		amount = 0f;
		shieldState = ShieldStates.CLOSING;
        shieldSoundIndex = GameGlobals.audioManager.shieldMoveSound.PlayIndex(enemyTransform.position);
	}
}
