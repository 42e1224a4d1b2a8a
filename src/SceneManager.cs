/*
 * Runs the game scene: it registers itself in GameGlobals, builds object pools on Start, and each
 * frame acts on the global game state. While playing it streams tunnels and obstacles as queues
 * along z, appending at the camera's far plane and handing passed items back to their owning
 * level's pool, times levels and enemy waves, and places power-up and health bonuses clear of
 * obstacles. Enemy waves come from categories taken in order once, then drawn from a shuffle bag;
 * only after that first round may obstacles appear alongside enemies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
    public GlobalLightFlare globalLightFlare;
    public ExplosionDisk explosionDiskPrefab;
    public ScoreBonus scoreBonusPrefab;
    public LayerMask enemyLayer;
    public LayerMask guiLayer;
    public Level[] levels;
    public EnemyCategory[] enemyCategories;
    public Tunnel startTunnel;
    public Weapon defaultWeapon;
    public PowerUpBonus powerUpBonus;
    public HealthBonus healthBonus;
    public FadeScreen fadeScreen;
    public Tunnel[] enemyTunnelPrefabs;
	
    /// <summary>
    /// Z of the end point of the newest queued tunnel; UpdateTunnelQueue appends once the camera's
    /// far plane reaches it, and the next tunnel starts there.
    /// </summary>
    [HideInInspector]
    public float lastTunnelEndZ;
    [HideInInspector]
    public float firstTunnelEndZ;
    /// <summary>
    /// Same pair for the obstacle queue; firstObstacleEndZ starts at Single.MaxValue in Start, so
    /// the removal test in Update cannot pass before an obstacle exists.
    /// </summary>
    [HideInInspector]
    public float lastObstacleEndZ;
    [HideInInspector]
    public float firstObstacleEndZ;
    /// <summary>
    /// Fixed pool filled with 30 instances in Start; SpawnScoreBonus only reuses entries in the
    /// DESTROYED state.
    /// </summary>
    [HideInInspector]
    public ScoreBonus[] scoreBonuses;
	
    // Holds the tunnels queue...
    private List<Tunnel> tunnels;
    // Holds the enemy tunnels pool...
    private List<Tunnel> enemyTunnelsPool;
    // Holds the obstacles queue...
    private List<Obstacle> obstacles;
    // Holds the enemies pool...
    private List<Enemy> enemyPool;
    // Holds the current spawned enemies...
    private List<Enemy> enemies;
	
    private string sceneName;
    private AudioSource[] audioSources;
    private ExplosionDisk[] explosionDisks;		
    /// <summary>
    /// Total score the player must reach before Update tries to spawn a power-up; starts at 300 and
    /// grows only through IncreasePowerUpScoreNeeded.
    /// </summary>
    private float powerUpScoreNeeded;
	
    private int currentLevelIndex;

    private Level currentLevel;
	
	// Level time elapsed
    private float elapsedLevelTime;
	
	// Useful for Instantiate operations
    private Vector3 prefabPos;
	
	// Enemy time elapsed
    private float elapsedEnemyTime;

    private float enemyRate;
    /// <summary>
    /// Stays false until every enemy category has run once; until then obstacles are not added, and
    /// level time does not count, while any enemy is out.
    /// </summary>
    private bool allowObstaclesWithEnemies;
    private int categoryIdx;
    private bool allCategoryDone = false;
    /// <summary>
    /// After all categories are done, holds each category index twice and draws remove an entry:
    /// with 3 categories, [0,1,2,0,1,2] gives six waves, each category twice, before the bag
    /// refills.
    /// </summary>
    private List<int> shuffleBag;

    /// <summary>
    /// Reused by CheckButtonDown for every raycast.
    /// </summary>
    private RaycastHit hit = new RaycastHit();
    private Ray ray;

    private bool healthBonusRequired;
    private float healthBonusCheckTime;
    private float healthBonusCheckRate;

    /// <summary>
    /// Z just past the last placed bonus, its z plus 7; new obstacles and bonuses are placed no
    /// nearer than this.
    /// </summary>
    private float lastBonusZ;
    private Tunnel tunnelPrefab;
    private Obstacle obstaclePrefab;
    private int obstacleIdx;
    
    /// <summary>
    /// Runs before Awake; only list capacities are set here, so the queues can still grow past 6
    /// tunnels and 12 obstacles.
    /// </summary>
    public SceneManager()
    {
        powerUpScoreNeeded = 300;
        tunnels = new List<Tunnel>(6);
        obstacles = new List<Obstacle>(12);
    }

    void Awake()
    {
        // Registration comes first; Projectile reaches globalLightFlare through
        // GameGlobals.sceneManager, and the flare's Awake must run before the Update calls made
        // from this class.
        GameGlobals.applicationState = ApplicationStates.GAME;
        GameGlobals.sceneManager = this;
        
        useGUILayout = false;
		
        healthBonusRequired = false;
        healthBonusCheckRate = 5.0f;
        // The health bonus timer starts at load; RequireHealthBonus restarts it.
        healthBonusCheckTime = Time.timeSinceLevelLoad;
        
        sceneName = Application.loadedLevelName;
        
        // The first wave waits 11 to 17 seconds; later gaps come from the current category or from
        // RemoveEnemy.
        enemyRate = UnityEngine.Random.Range(11f, 17f);
        allowObstaclesWithEnemies = false;
        
        shuffleBag = new List<int>(enemyCategories.Length * 2);

        Accelerometer.SetDeadZone(0.1f, 0.1f, 0.1f);
        Accelerometer.SetSensibility(3f, 2.5f, 3f);

        globalLightFlare.Awake();
        
        // Load saved data before anything else
        GameGlobals.LoadAllData();
    }
	
    void Start()
    {
        enemies = new List<Enemy>();
        enemyPool = new List<Enemy>();
        
        // Categories are initialized before the first pool is built from category 0, and
        // SetLevel(0) below must precede the first Update, which reads currentLevel.
        for(int i = 0; i < enemyCategories.Length; i++)
        {
            enemyCategories[i].Initialize(this);
        }

        categoryIdx = 0;
        allCategoryDone = false;
        BuildEnemyPoolFromCategory(categoryIdx);
		
        scoreBonuses = new ScoreBonus[30];
        for(int i=0; i<scoreBonuses.Length; i++)
        {
            scoreBonuses[i] = Instantiate(scoreBonusPrefab, transform.position, scoreBonusPrefab.transform.rotation) as ScoreBonus;
        }
		
        firstTunnelEndZ = startTunnel.endPoint.position.z;
        lastTunnelEndZ = firstTunnelEndZ;
        
        firstObstacleEndZ = Single.MaxValue;
        
        SetLevel(0);
        
        // reseting
        elapsedLevelTime = 0f;
		
        InitFx();		
		
        GameGlobals.playerShip.SetWeapon(defaultWeapon);
	
        Resources.UnloadUnusedAssets();
        
        fadeScreen.FadeOut();
        
        GameGlobals.SetGameState(GameStates.INTRO);
        
        ShaderGlobals.ApplyAll();
    }
    
    void BuildEnemyTunnelsPool()
    {
        // Instantiates as many tunnels as the list's capacity, 3, cycling through the prefabs, so
        // two prefabs give indices 0, 1, 0; they are parked at z -300 with a null ownerLevel,
        // which is how RemoveFirstTunnel routes them back here.
        enemyTunnelsPool = new List<Tunnel>(3);
        int idx = 0;
        int count = 0;
        do
        {
            prefabPos = enemyTunnelPrefabs[idx].transform.position;
            prefabPos.z = -300;
            enemyTunnelsPool.Add(Instantiate(enemyTunnelPrefabs[idx], prefabPos, enemyTunnelPrefabs[idx].transform.rotation) as Tunnel);
            enemyTunnelsPool[enemyTunnelsPool.Count-1].ownerLevel = null;
            
            idx++;
            if(idx == enemyTunnelPrefabs.Length)
            {
                idx = 0;
            }
            
            count++;
        }while(count < enemyTunnelsPool.Capacity);
    }

    private void InitFx()
    {
        // Five disks form a fixed pool; AddExplosionDisk takes the first one in the DESTROYED
        // state and shows nothing when all five are busy.
        explosionDisks = new ExplosionDisk[5];
        for(int i = 0; i < explosionDisks.Length; i++)
        {
            explosionDisks[i] = Instantiate(explosionDiskPrefab, explosionDiskPrefab.transform.position, explosionDiskPrefab.transform.rotation) as ExplosionDisk;
        }
    }
    
    public void CalibrateAccelerometer()
    {
        Accelerometer.SetCurrentValueAsZero(true, true, true);
    }
    
    /// <summary>
    /// Each touch that began this frame is cast into the scene against guiLayer up to 1000 units,
    /// and the hit object gets OnMouseDown; the Fire1 path runs only when no touch is present and
    /// aims at GameGlobals.mouseCursor.pos rather than the system cursor.
    /// </summary>
    private void CheckButtonDown()
    {
        if(Input.touchCount > 0)
        {
            for(int i=0; i<Input.touchCount; i++)
            { 
                if(Input.GetTouch(i).phase.Equals(TouchPhase.Began))
                {
                    ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                    if(Physics.Raycast(ray, out hit, 1000f, guiLayer))
                    {
                        hit.transform.gameObject.SendMessage("OnMouseDown");
                    }
                }
            }
        }
        else if(Input.GetButtonDown("Fire1"))
        {
            ray = Camera.main.ScreenPointToRay(GameGlobals.mouseCursor.pos);
            if(Physics.Raycast(ray, out hit, 1000f, guiLayer))
            {
                hit.transform.gameObject.SendMessage("OnMouseDown");
            }
        }
    }
    
    public void RequireHealthBonus()
    {
        // Only the first request arms the timer; further calls before the bonus spawns neither
        // restart it nor change the delay.
        if(!healthBonusRequired)
        {
            healthBonusRequired = true;
            // The division is an integer one, so the factor is 0 before the last level and clamps
            // to 0.5; on the last level it is 1, giving 5 to 20 seconds instead of 2.5 to 10.
            healthBonusCheckRate = UnityEngine.Random.Range(5.0f, 20.0f) * Mathf.Max(0.5f, (currentLevelIndex+1) / levels.Length);
            healthBonusCheckTime = Time.timeSinceLevelLoad;
        }
    }
    
    private void CheckHealthBonus()
    {
        // The flag is cleared even when SpawnHealthBonus returns early because a health bonus is
        // still out, so that request lapses until RequireHealthBonus is called again.
        if(healthBonusRequired)
        {
            SpawnHealthBonus();
            healthBonusRequired = false;
        }
    }

	void Update()
	{
	    // Forces a garbage collection on every 30th frame, whatever the game state.
	    if (Time.frameCount % 30 == 0)
	        System.GC.Collect();
	    
        switch(GameGlobals.GameState)
        {
            case GameStates.PLAYING:
                globalLightFlare.Update();
                
                GameGlobals.gui3D.CheckPauseButtonPress();
		        
                // Update enemy if allowed
                if(currentLevel.allowEnemies)
                {
                    // Once enemyRate seconds have passed SpawnEnemy is tried every frame; with an
                    // empty pool nothing spawns and the timer stays expired until a new pool is
                    // built.
                    if(elapsedEnemyTime >= enemyRate)
                        SpawnEnemy();
                    else
                        elapsedEnemyTime += Time.deltaTime;
                }
                
                // In the first round of categories level time is frozen while any enemy is out, so
                // a wave must be cleared before the level can advance; a lifeTime of 0 or less
                // keeps the level indefinitely.
                if((enemies.Count == 0) || allowObstaclesWithEnemies)
                {
                    //check sceneLifeTime to know if we need to jump to a new level.
                    if(currentLevel.lifeTime > 0)
                    {
                        if(elapsedLevelTime >= currentLevel.lifeTime)
                            NextLevel();
                        else
                            elapsedLevelTime += Time.deltaTime;
                    }
                }
				
                // Update conditional powerup bonus spawn
                if(GameGlobals.playerShip.TotalScore >= powerUpScoreNeeded)
                {
                    SpawnPowerUp();
                }
                
                // Update health bonus spawn
                if(healthBonusRequired && Time.timeSinceLevelLoad-healthBonusCheckTime >= healthBonusCheckRate)
                {
                    CheckHealthBonus();
                }
		
                //add an obstacle if we need...
                if((obstacles.Count == 0) || (lastObstacleEndZ <= GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ))
                {
                    AddObstacle();
                }

                //remove the first obstacle from the queue if it went by...
                if(firstObstacleEndZ <= GameGlobals.playerShip.shipCamera.CurrentNearPlaneZ)
                {
                    RemoveFirstObstacle();
                }

                // Add a tunnel to the queue, remove the passed one...
                UpdateTunnelQueue();
                break;
            
            // During the intro only the tunnels stream; the Back button starts the fade back to
            // the main scene.
            case GameStates.INTRO:
                UpdateTunnelQueue();
		
                if(Input.GetButtonDown("Back"))
                {
                    GameGlobals.SetGameState(GameStates.FADE_OUT);
                }
                break;

            case GameStates.PAUSED:
                CheckButtonDown();
                GameGlobals.gui3D.CheckPauseButtonPress();
                break;
            
            case GameStates.SNAPPED_VIEW:
                break;
            
            case GameStates.DEATH:
                // On death the flare brightens toward maxBrightness instead of fading to black.
                globalLightFlare.fadeToBright = true;
                globalLightFlare.Update();
                
                // Add a tunnel to the queue, remove the passed one...
                UpdateTunnelQueue();
                break;
            
            case GameStates.END_MENU:
                globalLightFlare.Update();

                CheckButtonDown();

                // Add a tunnel to the queue, remove the passed one...
                UpdateTunnelQueue();

                GameGlobals.gui3D.UpdateShowScore();
                break;

            case GameStates.FADE_OUT:
                GameGlobals.audioManager.UpdateListenerFadeOut();                
                // The main scene loads only once the fade screen reports its fade-in finished;
                // until then the audio listener keeps fading.
                if(GameGlobals.sceneManager.fadeScreen.FadeState == FadeStates.FADE_IN_FINISHED)
                {
                    GameGlobals.LoadMainScene();
                }
                break;
        }
    }
	
    public void AddExplosionDisk(Vector3 position)
    {	
        //find an explosion disk in the disks array, and play...	
        for(int i = 0; i < explosionDisks.Length; i++)
        {
            if(explosionDisks[i].currentState == ExplosionDiskStates.DESTROYED)
            {
                explosionDisks[i].Spawn(position);
                return;
            }
        }
    }
    
/**********UTILITY FUNCTIONs*************/
	
    /** Update the tunnel queue **/
    void UpdateTunnelQueue()
    {
        // At most one change per call and adding wins, so the front tunnel is only removed on a
        // frame when no tunnel is needed; with lastTunnelEndZ 200, a far plane at 200 or beyond
        // appends a tunnel starting at z 200.
        if((tunnels.Count == 0) || (GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ >= lastTunnelEndZ))
            AddTunnel();
        else
        {
            //remove the first tunnel from the queue if it went by...
            if(GameGlobals.playerShip.shipCamera.CurrentNearPlaneZ >= firstTunnelEndZ)
            {
                RemoveFirstTunnel();
            }
        }
    }

    public void SpawnScoreBonus(Vector3 position, int count)
    {
        // Scans from slot 0 and spawns into free slots until count have spawned or the array ends,
        // so fewer than count appear when the pool runs short.
        int idx = 0;
        int spawnedNum = 0;
        do
        {
            if(scoreBonuses[idx].CurrentState == ScoreBonusStates.DESTROYED)
            {
                scoreBonuses[idx].Spawn(position);
                spawnedNum++;
            }
            idx++;
        }while(idx < scoreBonuses.Length && spawnedNum < count);
    }

    /** Add a random tunnel to the queue**/
    public void AddTunnel()
    {
        //if there are pooled tunnels in the current level, reuse one of them...
        if(currentLevel.tunnelsPool.Count > 0)
        {
            // A pooled tunnel keeps its x and y, is moved to start at lastTunnelEndZ and leaves
            // the pool; otherwise a random allowed prefab is instantiated, owned by the current
            // level and counted in ownedTunnels.
            int idx = UnityEngine.Random.Range(0, currentLevel.tunnelsPool.Count);
			
            prefabPos = currentLevel.tunnelsPool[idx].tunnelTransform.position;
            prefabPos.z = lastTunnelEndZ;
            tunnels.Add(currentLevel.tunnelsPool[idx]);
            tunnels[tunnels.Count-1].tunnelTransform.position = prefabPos;
            currentLevel.tunnelsPool.RemoveAt(idx);
        }		
        else{
            tunnelPrefab = currentLevel.allowedTunnels[UnityEngine.Random.Range(0, currentLevel.allowedTunnels.Length)];
        
            prefabPos = tunnelPrefab.transform.position;
            prefabPos.z = lastTunnelEndZ;
            tunnels.Add(Instantiate(tunnelPrefab, prefabPos, tunnelPrefab.transform.rotation) as Tunnel);
            tunnels[tunnels.Count-1].ownerLevel = currentLevel;
            currentLevel.ownedTunnels ++;
        }
		
        // The new tunnel's end becomes the next append point; when it is the only one queued it is
        // also the front watched for removal.
        lastTunnelEndZ = tunnels[tunnels.Count-1].endPoint.position.z;
        
        if(tunnels.Count == 1)
        {
            firstTunnelEndZ = lastTunnelEndZ;
        }
    }
	
    /** Add a random obstacle from the current level to the obstacles queue **/
    public void AddObstacle()
    {
        // Returning here leaves lastObstacleEndZ unchanged, so Update asks again next frame.
        if(enemies.Count > 0 && !allowObstaclesWithEnemies)
        {
            return;
        }
	      
        //if pooled obstacles are available, reuse one of them...
        if(currentLevel.obstaclePool.Count > 0)
        {
            obstacleIdx = UnityEngine.Random.Range(0, currentLevel.obstaclePool.Count);
            // A random pick that is not allowed alongside enemies ends the call without trying
            // another one.
            if(enemies.Count > 0 && !currentLevel.obstaclePool[obstacleIdx].allowedWithEnemies)
            {
                return;
            }
			
            prefabPos = currentLevel.obstaclePool[obstacleIdx].defaultPosition;
            // Lerp from max to min by a random r lands between the two offsets: with minOffsetX
            // -2, maxOffsetX 3 and r 0.25, x grows by 3 + (-2 - 3) * 0.25 = 1.75.
            prefabPos.x += Mathf.Lerp(currentLevel.obstaclePool[obstacleIdx].maxOffsetX, currentLevel.obstaclePool[obstacleIdx].minOffsetX, UnityEngine.Random.value);
            prefabPos.y += Mathf.Lerp(currentLevel.obstaclePool[obstacleIdx].maxOffsetY, currentLevel.obstaclePool[obstacleIdx].minOffsetY, UnityEngine.Random.value);
            // Z starts at the far plane and is moved out to lastObstacleEndZ or lastBonusZ when
            // either lies farther.
            prefabPos.z = GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ;
            
            if(prefabPos.z < lastObstacleEndZ)
                prefabPos.z = lastObstacleEndZ;
            
            if(prefabPos.z <= lastBonusZ)
                prefabPos.z = lastBonusZ;
        	    	            
            obstacles.Add(currentLevel.obstaclePool[obstacleIdx]);
            obstacles[obstacles.Count-1].transform.position = prefabPos;
    		// Reused obstacles are initialized here; freshly instantiated ones below do not get
    		// this call.
    		obstacles[obstacles.Count-1].Initialize();
            
            currentLevel.obstaclePool.RemoveAt(obstacleIdx);
        }
        else
        {			    
            obstaclePrefab = currentLevel.allowedObstacles[UnityEngine.Random.Range(0, currentLevel.allowedObstacles.Length)];
            if(enemies.Count > 0 && !obstaclePrefab.allowedWithEnemies)
            {
                return;
            }
			
            prefabPos = obstaclePrefab.transform.position;
            prefabPos.x += Mathf.Lerp(obstaclePrefab.maxOffsetX, obstaclePrefab.minOffsetX, UnityEngine.Random.value);
            prefabPos.y += Mathf.Lerp(obstaclePrefab.maxOffsetY, obstaclePrefab.minOffsetY, UnityEngine.Random.value);
            prefabPos.z = GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ;
		
            if(prefabPos.z < lastObstacleEndZ)
                prefabPos.z = lastObstacleEndZ;
            
            if(prefabPos.z <= lastBonusZ)
                prefabPos.z = lastBonusZ;
        
            obstacles.Add(Instantiate(obstaclePrefab, prefabPos, obstaclePrefab.transform.rotation) as Obstacle);
            obstacles[obstacles.Count-1].ownerLevel = currentLevel;
            currentLevel.ownedObstacles++;
        }
                
        // The newest obstacle's end becomes the next placement limit and, when it is alone in the
        // queue, the front watched for removal.
        lastObstacleEndZ = obstacles[obstacles.Count-1].endPoint.position.z;
        
        if(obstacles.Count == 1)
        {
            firstObstacleEndZ = lastObstacleEndZ;
        }
    }
    
    /** Remove the first tunnel from the queue and put it back in its pool **/
    public void RemoveFirstTunnel()
    {
        //find ownerreference
        if(tunnels[0].ownerLevel == null)
        {
            //add it to the enemy tunnels pool.
            enemyTunnelsPool.Add(tunnels[0]);
        }
        else
        {
            //add it to the original level pool.
            tunnels[0].ownerLevel.tunnelsPool.Add(tunnels[0]);
            
            // A level that is no longer current has its tunnel pool destroyed once FullTunnelsPool
            // reports it full.
            if(tunnels[0].ownerLevel != currentLevel)
            {
                if(tunnels[0].ownerLevel.FullTunnelsPool())
                {
                    tunnels[0].ownerLevel.DestroyTunnelPool();
                }
            }
        }
        
        tunnels.RemoveAt(0);
        
        if(tunnels.Count > 0)
            firstTunnelEndZ = tunnels[0].endPoint.position.z;
    }
    
    /** Remove the first obstacle from the queue **/
    public void RemoveFirstObstacle()
    {
        // Every queued obstacle has an owner level; when the queue empties, firstObstacleEndZ
        // keeps its old value until AddObstacle sets it again.
        if(obstacles.Count == 0)
        {
            return;
        }
        
        //put this one back in its owner level pool...
        obstacles[0].ownerLevel.obstaclePool.Add(obstacles[0]);
        
        if(obstacles[0].ownerLevel != currentLevel)
        {
            if(obstacles[0].ownerLevel.FullObstaclesPool())
            {
                obstacles[0].ownerLevel.DestroyObstaclePool();
            }
        }
        
        obstacles.RemoveAt(0);
        
        if(obstacles.Count > 0)
            firstObstacleEndZ = obstacles[0].endPoint.position.z;
    }
    
    /** Spawn a power up if one is available **/
    public void SpawnPowerUp()
    {
        // With no weapons allowed in the current level, no power-up is offered.
        if(currentLevel.allowedWeapons.Length == 0)
        {
            return;
        }

        if(powerUpBonus.CurrentState != BonusRingStates.DESTROYED)
        {
            return;
        }
        
        prefabPos = Vector3.zero;
        prefabPos.x += Mathf.Lerp(powerUpBonus.maxOffsetX, powerUpBonus.minOffsetX, UnityEngine.Random.value);
        prefabPos.y += Mathf.Lerp(powerUpBonus.maxOffsetY, powerUpBonus.minOffsetY, UnityEngine.Random.value);
        prefabPos.z = GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ;
		
        if(prefabPos.z <= lastBonusZ)
            prefabPos.z = lastBonusZ;
        
        // The obstacle check runs last and has the final say: far plane 150, lastBonusZ 140 and
        // lastObstacleEndZ 160 give z 160, and then lastBonusZ becomes 167.
        if(prefabPos.z <= lastObstacleEndZ)
            prefabPos.z = lastObstacleEndZ;
                
        powerUpBonus.BonusWeapon = currentLevel.allowedWeapons[UnityEngine.Random.Range(0, currentLevel.allowedWeapons.Length)];
        powerUpBonus.Spawn(prefabPos);
        
        lastBonusZ = prefabPos.z + 7;
    }
    
    /** Spawn a health bonus if one is available **/
    public void SpawnHealthBonus()
    {
        // Follows the same placement rules as SpawnPowerUp and returns while a health bonus is
        // still out.
        if(healthBonus.CurrentState != BonusRingStates.DESTROYED)
        {
            return;
        }
            
        prefabPos = Vector3.zero;
        prefabPos.x += Mathf.Lerp(powerUpBonus.maxOffsetX, powerUpBonus.minOffsetX, UnityEngine.Random.value);
        prefabPos.y += Mathf.Lerp(powerUpBonus.maxOffsetY, powerUpBonus.minOffsetY, UnityEngine.Random.value);
        prefabPos.z = GameGlobals.playerShip.shipCamera.CurrentFarPlaneZ;
		
        if(prefabPos.z <= lastBonusZ)
            prefabPos.z = lastBonusZ;
        
        if(prefabPos.z <= lastObstacleEndZ)
            prefabPos.z = lastObstacleEndZ;
    
        healthBonus.Spawn(prefabPos);
        
        lastBonusZ = prefabPos.z + 7;
    }
    
    public void IncreasePowerUpScoreNeeded(float additivePoints)
    {
        powerUpScoreNeeded += additivePoints;
    }
    
    void NextEnemyCategory()
    {
        // Categories are taken in order once; reaching the end sets allCategoryDone and recurses
        // into the other branch, so a shuffled category is chosen right away.
        if(!allCategoryDone)
        {
            categoryIdx++;
            if(categoryIdx == enemyCategories.Length)
            {
                allCategoryDone = true;
                NextEnemyCategory();
            }
            else
            {
                BuildEnemyPoolFromCategory(categoryIdx);
            }
        }
        else
        {
            allowObstaclesWithEnemies = true;
            // Refilled only when empty, so each full bag gives every category exactly two waves in
            // random order.
            if(shuffleBag.Count == 0)
            {
                for(int j = 0; j < 2; j++)
                {
                    for(int i = 0; i < enemyCategories.Length; i++)
                    {
                        shuffleBag.Add(i);
                    }
                }
            }

            int idx = UnityEngine.Random.Range(0, shuffleBag.Count);
            categoryIdx = shuffleBag[idx];
            shuffleBag.RemoveAt(idx);
            
            BuildEnemyPoolFromCategory(categoryIdx);
        }
    }
    
    private void BuildEnemyPoolFromCategory(int index)
    {
        // The pool holds the category's own instances, so the same enemy objects return each time
        // that category is chosen.
        enemyPool.Clear();
        
        for(int i = 0; i < enemyCategories[index].instances.Length; i++)
        {
            enemyPool.Add(enemyCategories[index].instances[i]);
        }
    }
    
	// Spawn a random enemy
    public void SpawnEnemy()
    {
        if(enemyPool.Count > 0)
        {
            int idx = UnityEngine.Random.Range(0, enemyPool.Count);
            
            enemies.Add(enemyPool[idx]);
            enemies[enemies.Count-1].Spawn();
            enemyPool.RemoveAt(idx);

            // Each successful spawn resets the timer and takes the next gap from the current
            // category.
            enemyRate = enemyCategories[categoryIdx].GetRandomSpawnRate();
            elapsedEnemyTime = 0;
        } 
    }
    
	// Remove the specific enemy from the spawned enemies list
    public void RemoveEnemy(Enemy enemy)
    {
        // An enemy that is not in the spawned list is ignored.
        int idx = enemies.IndexOf(enemy);
        if(idx > -1)
        {
            enemies.RemoveAt(idx);
            //power-up system...
            if(enemies.Count == 0 && enemyPool.Count == 0)
            {
                enemyRate = UnityEngine.Random.Range(8f, 22f);
                elapsedEnemyTime = 0;
                NextEnemyCategory();
            }
        }
    }
	
/**********LEVEL SYSTEM*************/
	
    public void NextLevel()
    {
        // Levels advance in order, then a random level follows, which may repeat the current one:
        // with 4 levels, 0, 1, 2, 3, then any of 0 to 3.
        if((currentLevelIndex+1) < levels.Length)
            SetLevel(currentLevelIndex + 1);
        else
            SetLevel(UnityEngine.Random.Range(0, levels.Length));
    }
	
    public void SetLevel(int level)
    {
        currentLevelIndex = level;
        currentLevel = levels[currentLevelIndex];
        // Tunnels and obstacles already queued from the previous level stay in the queues and
        // return to that level's pools as they pass.
        currentLevel.BuildObstaclePool(7);
        currentLevel.BuildTunnelPool(3);
        elapsedLevelTime = 0.0f;
    }
		
    public void ReloadScene()
    {
        // Reloads by the scene name captured in Awake.
        Application.LoadLevel(sceneName);
    }

    void OnApplicationFocus(bool focusStatus)
    {

    }

    /// <summary>
    /// Saves all data, and moves PLAYING into PAUSED while leaving any other state as it is.
    /// </summary>
    void OnApplicationPause()
    {
        GameGlobals.SaveAllData();

        if(GameGlobals.GameState == GameStates.PLAYING)
        {
            GameGlobals.SetGameState(GameStates.PAUSED);
        }
    }
}
