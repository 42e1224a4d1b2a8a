/*
 * Drives the player's ship every frame. LateUpdate picks tilt or virtual-pad input and branches on
 * the global game state. It then moves a position that is clamped to the shared game area, and
 * places the ship, its floor shadow, its crosshair and its bank angle. Trigger contacts feed
 * Damage, Heal, SetWeapon, Boost and AddToScore, which change life, weapon, score and multiplier
 * and refresh the 3D GUI. Awake registers this ship with its camera and GameGlobals, and Start
 * fills life and the multiplier display.
 */
using System;
using UnityEngine;
public class PlayerShip : MonoBehaviour {

	public Transform 	destroyEmitterPrefab;
	public float 		moveSpeed = 5.0f;
	public float		forwardSpeed = 6.0f;
	public ShipCamera	shipCamera;
	public Transform	cameraPoint;
	public Transform	cameraTarget;
	public Transform	shadow;
	public Transform 	crosshair;
	public float		maxLifePoints = 100.0f;
	[HideInInspector]	public	Transform	shipTransform;
	[HideInInspector]	public	Vector3		inputVector;
	[HideInInspector]	public	Vector3		moveDirection;
	[HideInInspector]	public	bool		danger;
	/// <summary>
	/// Maximum bank angle in degrees around Z. It is also the banking rate in degrees per second,
	/// so going from level to a full bank takes one second of held input.
	/// </summary>
	private	const	float						rotLimit = 30.0f;
	/// <summary>
	/// Life below this sets danger, which makes LateUpdate blink the danger icon; Heal clears it
	/// once life is back at or above it.
	/// </summary>
	private	const	float						dangerThreshold = 15.0f;
	private	int							ammoCount;
	private	float						lifePoints;
	private	float						totalScore;
	/// <summary>
	/// Starts at 1 and scales every point AddToScore adds. Damage cuts it by 10% but never below 1,
	/// and AddScoreMultiplier raises it.
	/// </summary>
	private	float						scoreMultiplier;
	private	Weapon						currentWeapon;
	private	Vector3						newPosition;
	private	Vector3						shadowPos;
	private	Ray							shootRay;
	private	RaycastHit					hitInfo;
	private	Vector3						shipRotation;
	private float						elapsedDangerBlink;
	/// <summary>
	/// Recomputed at the top of every LateUpdate before it is read.
	/// </summary>
	private	bool						useAccelerometers = true;	// true for devices
	private	Vector3						accel;
	/// <summary>
	/// Speed factor on all movement. Boost sets it to 2 and LateUpdate lowers it by 1 per second,
	/// stopping at 1, so a boost lasts one second.
	/// </summary>
	private	float						boost;
	private int							boostCount;
	private int							fragmentsCount;
	private int							powerupCount;
	/// <summary>
	/// Level time when the intro ended; the TENACIOUS (1200 s, 20 minutes) and IMMORTAL (3600 s, 60
	/// minutes) checks measure from it.
	/// </summary>
	private float						matchStartTime;
	/// <summary>
	/// One-shot flags so each of these achievements is unlocked at most once per ship.
	/// </summary>
	private	bool						tenacious;
	private	bool						immortal;
	private	bool						over9000;
	private bool						multiplier;
	private bool						master;
	private	float						inputVectorLength;
	private	Vector3						weaponRotation;
	/// <summary>
	/// Whole part of scoreMultiplier after and before the latest AddScoreMultiplier call; only a
	/// change between them refreshes the X text and checks achievements.
	/// </summary>
	private	int							integerMultiplier;
	private	int							lastIntegerMultiplier;
	/// <summary>
	/// Fractional part of scoreMultiplier, shown on the multiplier gauge as a percentage.
	/// </summary>
	private	float						decimalMultiplier;
	
	public	float	TotalScore		{ get { return totalScore; } }
	public	float	ScoreMultiplier	{ get { return scoreMultiplier; } }
	public	float	LifePoints		{ get { return lifePoints; } }
	
	
	void Awake () {
		boostCount = 0;
		fragmentsCount = 0;
		powerupCount = 0;
		tenacious = immortal = false;
		over9000 = false;
		multiplier = false;
		master = false;
		boost = 1.0f;
		
		totalScore = 0.0f;
		scoreMultiplier = 1.0f;
		shipTransform = transform;
		
		// setting backlinks to this object
		shipCamera.player 		= this;
		GameGlobals.playerShip	= this;
		
		// Banking only rewrites Z, so the authored X and Y rotation is kept.
		shipRotation	= shipTransform.localEulerAngles;
		
		useAccelerometers = true;
	}
	
	void Start () {
		lifePoints	= maxLifePoints;
		danger		= false;
		
		// Detaching the crosshair lets it be lerped in world space without following the ship's
		// movement and banking.
		crosshair.parent = null;
		newPosition = shipTransform.position;
		// The aim ray always points along world +Z; only its origin is updated each frame.
		shootRay.direction	= Vector3.forward;
		
		// integerMultiplier starts at 0, so adding 0 makes the whole part 1 differ from it and
		// writes the initial X1 text and an empty gauge.
		AddScoreMultiplier(0);
		
		// added for platforms that uses GUITextures as control pad points positions holders
		VirtualPad.singleton.ComputeStickRadius();
	}
	
	void SetInputVectorFromAccelerometer () {
		// Get the acceleration values
		Accelerometer.GetAcceleration(ref accel);
		
		// Store inputVector values using Accelerometer data
		inputVector.x	= accel.x;
		// The sign here is the opposite of the pad mapping in LateUpdate, so with the same yAxis
		// setting tilt and stick use opposite raw vertical signs.
		inputVector.y	= accel.y * -GameSettings.yAxis;
		inputVector.z	= 0;
		
		// Limit values (joystick)
		inputVector.x = Mathf.Clamp(inputVector.x, -1.0f, 1.0f);
		// Clamping to [-1, 1] makes a strong tilt act like a fully deflected stick, e.g. accel.x
		// of 1.4 becomes 1.
		inputVector.y = Mathf.Clamp(inputVector.y, -1.0f, 1.0f);
	}
	
	void LateUpdate () {
		// A controller type other than NONE turns off both tilt and touch input; otherwise the
		// touchControls setting chooses between them.
		if (VirtualPad.singleton.GetControllerType() != ControllerTypes.NONE) {
			useAccelerometers = false;
			VirtualPad.singleton.TouchControl = false;
		}
		else {
			useAccelerometers = !GameSettings.touchControls;
			VirtualPad.singleton.TouchControl = !useAccelerometers;
		}
		
		switch (GameGlobals.GameState) {
			case GameStates.PLAYING :
				if (useAccelerometers) {
					SetInputVectorFromAccelerometer();
					moveDirection = inputVector;
				}
				else {
					inputVector.x	= VirtualPad.singleton.leftStick.x;
					inputVector.y	= VirtualPad.singleton.leftStick.y * GameSettings.yAxis;
					inputVector.z	= 0;
					moveDirection = inputVector;
				}
				
				
				// Shoot new
				if (VirtualPad.singleton.fireButton) {
					currentWeapon.Shoot();
					// Message player to reload only
					if (currentWeapon.infiniteAmmo == false) {
						// Remaining ammo is capacity minus projectiles fired; at zero or below the
						// scene's default weapon is equipped, and SetWeapon resets its fired count
						// to 0.
						ammoCount = currentWeapon.ammoCount - currentWeapon.projectilesCount;
						GameGlobals.gui3D.ammoCounter.text = ammoCount.ToString();
						if (ammoCount <= 0) {
							SetWeapon(GameGlobals.sceneManager.defaultWeapon);
						}
					}
				}
				
				// While in danger, every 0.3 s a health bonus is requested and the icon toggles.
				// The sound plays only when the icon turns on, so roughly every 0.6 s.
				if (danger) {
					if (elapsedDangerBlink >= 0.3f) {
						GameGlobals.sceneManager.RequireHealthBonus();
						
						elapsedDangerBlink = 0.0f;
						GameGlobals.gui3D.dangerIconRenderer.enabled = !GameGlobals.gui3D.dangerIconRenderer.enabled;
						
						if (GameGlobals.gui3D.dangerIconRenderer.enabled) {
							GameGlobals.audioManager.dangerSound.Play(shipTransform.position);
						}
					}
					else {
						elapsedDangerBlink += Time.deltaTime;
					}
				}
				
				// IMMORTAL is checked only once TENACIOUS is set; 3600 s of play always passes the
				// 1200 s mark first.
				if (tenacious == false) {
					if (Time.timeSinceLevelLoad - matchStartTime >= 1200.0f) {
						ScoreSystem.UnlockAchievement(AchievementID.TENACIOUS);
						tenacious = true;
					}
				}
				else {
					if ((immortal == false) && (Time.timeSinceLevelLoad - matchStartTime >= 3600.0f)) {
						ScoreSystem.UnlockAchievement(AchievementID.IMMORTAL);
						immortal = true;
					}
				}
				break;
				
			// The ship drifts forward with a small sine sway, x and y mirrored. Play starts only
			// after the fade-out has finished and fire is pressed; this also calibrates the
			// accelerometer and records matchStartTime.
			case GameStates.INTRO :
				moveDirection = Vector3.forward;
				moveDirection.x = Mathf.Sin(Time.timeSinceLevelLoad) * 0.035f;
				moveDirection.y = -moveDirection.x;
				
				if (GameGlobals.sceneManager.fadeScreen.FadeState == FadeStates.FADE_OUT_FINISHED) {
					if (	(VirtualPad.singleton.fireButton)
							|| (Input.GetButton("Fire1"))
							) {
						GameGlobals.gui3D.startButton.Hide();
						GameGlobals.SetGameState(GameStates.PLAYING);
						GameGlobals.audioManager.clickSound.Play(Vector3.zero);
						GameGlobals.sceneManager.CalibrateAccelerometer();
						matchStartTime = Time.timeSinceLevelLoad;
					}
				}
				break;
				
			case GameStates.DEATH :
				// Pulls x and y toward the center axis at the current depth; with moveDirection
				// zero, only forwardSpeed still moves the ship along Z. Within sqrt(3), about 1.73
				// units, of the target the end menu opens.
				Vector3 deathPosition = Vector3.zero;
				deathPosition.z = shipTransform.position.z;
				newPosition = Vector3.Lerp(newPosition, deathPosition, 1.0f * Time.deltaTime);
				
				moveDirection = Vector3.zero;
				if (Vector3.SqrMagnitude(newPosition - deathPosition) <= 3) {
					GameGlobals.SetGameState(GameStates.END_MENU);
				}
				break;
				
			case GameStates.END_MENU :
				inputVector = Vector3.zero;
				// z is restored from the transform right after the lerp, so only x and y ease
				// toward the origin.
				newPosition = Vector3.Lerp(newPosition, Vector3.zero, 1.0f * Time.deltaTime);
				newPosition.z = shipTransform.position.z;
				
				moveDirection = Vector3.forward;
				moveDirection.x = Mathf.Sin(Time.timeSinceLevelLoad) * 0.035f;
				moveDirection.y = -moveDirection.x;
				break;
		}
		// Forward speed is applied in every state, so the ship keeps flying along Z. E.g. input
		// (1, 0) with moveSpeed 5, forwardSpeed 6 and boost 1 moves (5, 0, 30) units per second.
		moveDirection.z = forwardSpeed;
		
		// Calc offset for object translation
		newPosition += (moveDirection * moveSpeed * boost * Time.deltaTime);
		
		// Updating position
		if (boost > 1.0f) {
			boost -= 1.0f * Time.deltaTime;
			if (boost < 1.0f) {
				boost = 1.0f;
			}
		}
		
		// Clamping runs after movement and before the transform write, so the ship is never drawn
		// outside the area; Z is never clamped.
		ValidatePosition();
		
		// Update transform position
		shipTransform.position = newPosition;
		
		// shadow follows player
		shadowPos = newPosition;
		// The shadow keeps the ship's X and Z but sits on the area's floor.
		shadowPos.y	= GameGlobals.gameArea.minY;
		shadow.position	= shadowPos;
		
		// Updating crosshair position
		shootRay.origin = newPosition;
		// A sphere of radius 5 is cast up to 100 units ahead on the enemy layer. On a hit the
		// crosshair moves quickly onto it; otherwise it drifts more slowly to a point 60 units
		// ahead.
		if (Physics.SphereCast(shootRay, 5.0f, out hitInfo, 100.0f, GameGlobals.sceneManager.enemyLayer)) {
        	crosshair.position = Vector3.Lerp(crosshair.position, hitInfo.point, 10.0f * Time.deltaTime);
		}
		else {
			crosshair.position = Vector3.Lerp(crosshair.position, newPosition + (Vector3.forward * 60.0f), 2.0f * Time.deltaTime);
		}
		
		// Input within ±0.1 counts as centered. Otherwise the ship banks at rotLimit degrees per
		// second up to ±rotLimit, and when centered it eases back to level.
		if (inputVector.x > 0.1f) {
			shipRotation.z = Mathf.Min(shipRotation.z + (rotLimit * Time.deltaTime), rotLimit);
		}
		else if (inputVector.x < -0.1f) {
			shipRotation.z = Mathf.Max(shipRotation.z - (rotLimit * Time.deltaTime), -rotLimit);
		}
		else {
			shipRotation.z = Mathf.Lerp(shipRotation.z, 0.0f, 5.0f * Time.deltaTime);
		}
		shipTransform.localEulerAngles = shipRotation;
	}
	
	/// <summary>
	/// A repeat call restarts from 2 rather than stacking.
	/// </summary>
	public	void Boost () {
		boost = 2.0f;
	}
	
	/// <summary>
	/// Hides the ship and turns off its collider so no further triggers arrive; Enable reverses
	/// each step. currentWeapon must already be set.
	/// </summary>
	public void Disable () {
		crosshair.renderer.enabled	= false;
		renderer.enabled			= false;
		shadow.renderer.enabled		= false;
		collider.enabled			= false;
		currentWeapon.Hide();
	}
	
	public void Enable () {
		crosshair.renderer.enabled	= true;
		renderer.enabled			= true;
		shadow.renderer.enabled		= true;
		collider.enabled			= true;
		currentWeapon.Show();
	}
	
	/// <summary>
	/// Life is set to 0 and Destroy is called once it reaches zero. The multiplier loses 10% per
	/// hit, e.g. 3.0 becomes 2.7. A health bonus is requested with probability 1 - life/max, so at
	/// 25 of 100 life the chance is about 75%.
	/// </summary>
	public void Damage (float damagePoints) {
		// Updating life points
		lifePoints -= damagePoints;
		
		// Vigilance Event
		if (lifePoints < dangerThreshold) {
			danger = true;
			// Explode ship
			if (lifePoints <= 0) {
				lifePoints = 0;
				Destroy();
			}
		}
		
		// Updating multiplier
		scoreMultiplier *= 0.9f;
		if (scoreMultiplier < 1) {
			scoreMultiplier = 1;
		}
		// Adding 0 refreshes the integer part, the "X" text and the gauge, as in Start.
		AddScoreMultiplier(0);
		
		// Updating GUI
		GameGlobals.gui3D.playerHealth.SetPercentage(lifePoints);
		
		if (UnityEngine.Random.value >= (lifePoints/maxLifePoints)) {
			GameGlobals.sceneManager.RequireHealthBonus();
		}
	}
	
	/// <summary>
	/// danger clears once life reaches dangerThreshold, and the cap at maxLifePoints is applied
	/// after that check.
	/// </summary>
	public void Heal (float healthPoints) {
		// Updating life points
		lifePoints += healthPoints;
		if (lifePoints >= dangerThreshold) {
			GameGlobals.gui3D.dangerIconRenderer.enabled = false;
			danger = false;
		}
		if (lifePoints > maxLifePoints) {
			lifePoints = maxLifePoints;
		}
		
		// Updating GUI
		GameGlobals.gui3D.playerHealth.SetPercentage(lifePoints);
	}
	
	/// <summary>
	/// Hides the ship, spawns the explosion emitter and effects at its last position and switches
	/// to DEATH, where LateUpdate steers the ship toward the center before the end menu.
	/// </summary>
	public void Destroy () {
		Disable();
		GameGlobals.gui3D.dangerIconRenderer.enabled = false;
		
		Instantiate(destroyEmitterPrefab, shipTransform.position, Quaternion.identity);
		
		// creating buffer for explosion position adjustment
		Vector3 explosionPos	= shipCamera.cameraTransform.position;
		// Camera near clip plane in front of explosion
		explosionPos.z		+= shipCamera.cameraObj.nearClipPlane;
		
		GameGlobals.audioManager.playerExplosionSound.Play(explosionPos);
		
		GameGlobals.sceneManager.AddExplosionDisk(shipTransform.position);
		GameGlobals.sceneManager.globalLightFlare.Flash(shipTransform, 2.0f);
		
		GameGlobals.SetGameState(GameStates.DEATH);
	}
	
	/// <summary>
	/// Clamps X and Y to the bounds PlayfieldMarker writes into GameGlobals.gameArea. Only one
	/// bound per axis is tested, so each min must not exceed its max.
	/// </summary>
	private void ValidatePosition () {
		// Validating newPosition on X axis
			 if (newPosition.x > GameGlobals.gameArea.maxX) newPosition.x = GameGlobals.gameArea.maxX;
		else if (newPosition.x < GameGlobals.gameArea.minX) newPosition.x = GameGlobals.gameArea.minX;
		
		// Validating newPosition on Y axis
			 if (newPosition.y > GameGlobals.gameArea.maxY) newPosition.y = GameGlobals.gameArea.maxY;
		else if (newPosition.y < GameGlobals.gameArea.minY) newPosition.y = GameGlobals.gameArea.minY;
	}
	
	/// <summary>
	/// The old weapon is detached and hidden. The new one is parented to the ship at its origin,
	/// turned 180° about Y, reset to zero projectiles fired and shown. Only infinite-ammo weapons
	/// blank the ammo text; others keep the old text until the first shot rewrites it.
	/// </summary>
	public void SetWeapon (Weapon weapon) {
		// Disabling old weapon
		if (currentWeapon != null) {
			currentWeapon.weaponTransform.parent = null;
			currentWeapon.Hide();
		}
		
		// Initializing new gun
		currentWeapon = weapon;
		weaponRotation.x = 0;
		weaponRotation.y = 180;
		weaponRotation.z = 0;
		currentWeapon.weaponTransform.parent			= shipTransform;
		currentWeapon.weaponTransform.localEulerAngles	= weaponRotation;
		currentWeapon.weaponTransform.localPosition		= Vector3.zero;
		currentWeapon.projectilesCount					= 0;
		currentWeapon.Show();
		
		// Updating soft key image
		GameGlobals.gui3D.weaponIconRenderer.material.mainTexture = currentWeapon.iconTexture;
		if (currentWeapon.infiniteAmmo == true) {
			GameGlobals.gui3D.ammoCounter.text = String.Empty;
		}
	}
	
	/// <summary>
	/// Each gain is scaled by the current multiplier, e.g. a 100.333 score ring at ×2.5 adds
	/// 250.83; the shown score is truncated to an integer.
	/// </summary>
	public void AddToScore (float score) {
		totalScore += score * scoreMultiplier;
		if ((over9000 == false) && (totalScore > 9000)) {
			ScoreSystem.UnlockAchievement(AchievementID.OVER_9000);
			over9000 = true;
		}
		GameGlobals.gui3D.scoreCounter.text = ((int)totalScore).ToString();
	}
	
	public	void IncreaseFragmentsCount () {
		fragmentsCount++;
		// == fires COLLECTOR exactly once, on the hundredth fragment.
		if (fragmentsCount == 100) {
			ScoreSystem.UnlockAchievement(AchievementID.COLLECTOR);
		}
	}
	
	/// <summary>
	/// The parameter hides the field of the same name, hence this.multiplier below. The gauge shows
	/// the fractional part, e.g. 2.35 shows X2 with the gauge at 35%. MASTER is checked only on a
	/// change after MULTIPLIER is set, so a single jump past 10 unlocks MULTIPLIER now and MASTER
	/// on a later change.
	/// </summary>
	public void AddScoreMultiplier (float multiplier) {
		scoreMultiplier += multiplier;
		
		lastIntegerMultiplier = integerMultiplier;
		
		integerMultiplier = (int)scoreMultiplier;
		decimalMultiplier = scoreMultiplier - integerMultiplier;
		
		if (integerMultiplier != lastIntegerMultiplier) {
			if (this.multiplier == false) {
				if (integerMultiplier >= 4) {
					ScoreSystem.UnlockAchievement(AchievementID.MULTIPLIER);
					this.multiplier = true;
				}
			}
			else {
				if ((master == false) && (integerMultiplier >= 10)) {
					ScoreSystem.UnlockAchievement(AchievementID.MASTER);
					master = true;
				}
			}
			GameGlobals.gui3D.multiplier.text = "X" + integerMultiplier.ToString();
		}
		
		GameGlobals.gui3D.multilierGauge.SetPercentage(decimalMultiplier * 100.0f);
	}
	
	/// <summary>
	/// Dispatches on the other collider's tag, compared case-insensitively. Any exception, such as
	/// from a missing expected component, is caught and the contact is ignored.
	/// </summary>
	void OnTriggerEnter (Collider collider) {
		try {
			if (string.Compare(collider.tag, "breakable", StringComparison.OrdinalIgnoreCase) == 0) {
				collider.gameObject.GetComponent<Breakable>().Break();
				Damage(collider.gameObject.GetComponent<Breakable>().playerDamagePoints);
				shipCamera.Shake(2.0f, 100.0f, 0.5f);
			}
			else if (string.Compare(collider.tag, "powerUp", StringComparison.OrdinalIgnoreCase) == 0) {
				// achievement progress
				powerupCount++;
				// Unlocks only on exactly the 20th power-up; the boost counts below likewise fire
				// on exact values.
				if (powerupCount == 20) {
					ScoreSystem.UnlockAchievement(AchievementID.GUNSMITH);
				}
				
				GameGlobals.sceneManager.globalLightFlare.FlashBoost(shipTransform);
				SetWeapon(collider.gameObject.GetComponent<PowerUpBonus>().BonusWeapon);
				collider.gameObject.GetComponent<PowerUpBonus>().FadeOut();
				// The amount passed scales with the current multiplier, e.g. about 540.67 at ×2.
				GameGlobals.sceneManager.IncreasePowerUpScoreNeeded(270.337f * GameGlobals.playerShip.ScoreMultiplier);
			}
			else if (string.Compare(collider.tag, "obstacle", StringComparison.OrdinalIgnoreCase) == 0) {
				shipCamera.Shake(3.0f, 100.0f, 0.5f);
				Damage(collider.gameObject.GetComponent<Obstacle>().playerDamagePoints);
				GameGlobals.audioManager.explosionSound.Play(shipTransform.position);
			}
			else if (string.Compare(collider.tag, "health", StringComparison.OrdinalIgnoreCase) == 0) {
				GameGlobals.sceneManager.globalLightFlare.FlashBoost(shipTransform);
				Heal(collider.gameObject.GetComponent<HealthBonus>().healthPoints);
				collider.gameObject.GetComponent<HealthBonus>().FadeOut();
			}
			else if (string.Compare(collider.tag, "projectile", StringComparison.OrdinalIgnoreCase) == 0) {
				Damage(collider.gameObject.GetComponent<Projectile>().damagePoints);
				GameGlobals.audioManager.explosionSound.Play(shipTransform.position);
				shipCamera.Shake(3.0f, 100.0f, 0.5f);
			}
			else if (string.Compare(collider.tag, "score", StringComparison.OrdinalIgnoreCase) == 0) {
				// achievements
				boostCount++;
				if (boostCount == 1) {
					ScoreSystem.UnlockAchievement(AchievementID.BOOST);
				}
				else if (boostCount == 10) {
					ScoreSystem.UnlockAchievement(AchievementID.STUNTMAN);
				}
				else if (boostCount == 50) {
					ScoreSystem.UnlockAchievement(AchievementID.FOOL);
				}
				
				// Score rings double speed for a second and add 100.333 times the multiplier.
				Boost();
				AddToScore(100.333f);
				GameGlobals.sceneManager.globalLightFlare.FlashBoost(shipTransform);
				GameGlobals.audioManager.boostSound.Play(shipTransform.position);
			}
		}
		catch { }
	}
}
