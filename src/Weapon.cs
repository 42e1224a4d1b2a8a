/*
 * Fires pooled projectiles, limited to one shot per shootRate seconds. Start instantiates
 * maxProjectiles projectiles once. Each Shoot call launches one idle projectile from every fire
 * point, aimed at the player's crosshair or along a given direction. It also plays a shot sound
 * and counts the shot.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	public	Texture2D 		iconTexture;
	[HideInInspector]
	public	Transform 		weaponTransform;
	public	Transform[]		firePoints;
	public	float			shootRate					= 0.3f;
	public	Projectile		projectilePrefab;
	public	int 			maxProjectiles				= 10;
	[HideInInspector] 
	public	int 			projectilesCount;
	public	bool			infiniteAmmo;
			Projectile		[] projectiles				= null;
	public	int 			ammoCount					= 100;
	public	Renderer		weaponRenderer;
			float			lastShootTime;

	void Awake()
	{
		weaponTransform = transform;
	}

	void Start() 
	{
		// Shoot relies on this pool existing, so it must not be called before Start runs.
		projectiles = new Projectile[maxProjectiles];
		for(int i = 0; i < projectiles.Length; ++ i)
		{
			projectiles[i] = Instantiate(projectilePrefab, weaponTransform.position, projectilePrefab.transform.rotation) as Projectile;
		}
	}

	public void Hide ()
	{
		weaponRenderer.enabled = false;
	}

	public void Show ()
	{
		weaponRenderer.enabled = true;
	}

	public void Shoot()
	{  
		// The cooldown uses level time, so with shootRate 0.3 a call 0.2 s after a shot returns
		// early. lastShootTime starts at 0, so calls in a level's first 0.3 s also return.
		if(Time.timeSinceLevelLoad - lastShootTime < shootRate)	return;

		for(int i = 0; i < firePoints.Length; ++ i)
		{
			// Each fire point takes the first idle projectile. If none is idle, that point skips
			// the shot, but lastShootTime still advances.
			for(int j = 0; j < projectiles.Length; ++ j)
			{
				if(projectiles[j].CurrentState == ProjectileStates.IDLE)
				{
					projectiles[j].Shoot(firePoints[i].position, (GameGlobals.playerShip.crosshair.position - firePoints[i].position).normalized);
					GameGlobals.audioManager.playerShootSound.Play(firePoints[i].position);
					// projectilesCount only increases here and is never reset in this class.
					++ projectilesCount;
					break;
				}
			}
		}

		lastShootTime = Time.timeSinceLevelLoad;
	}

	public void Shoot(Vector3 direction)
	{  
		if(Time.timeSinceLevelLoad - lastShootTime < shootRate)	return;

		for(int i = 0; i < firePoints.Length; ++ i)
		{
			for(int j = 0; j < projectiles.Length; ++ j)
			{
				if(projectiles[j].CurrentState == ProjectileStates.IDLE)
				{
					// The direction is normalized here, so callers may pass any non-zero length.
					projectiles[j].Shoot(firePoints[i].position, direction.normalized);
					GameGlobals.audioManager.playerShootSound.Play(firePoints[i].position);
					++ projectilesCount;
					break;
				}
			}
		}

		lastShootTime = Time.timeSinceLevelLoad;
	}
}
