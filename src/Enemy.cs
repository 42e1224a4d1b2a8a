using UnityEngine;

public partial class Enemy : MonoBehaviour
{
	[HideInInspector]
	public SceneManager ownerManager;
	[HideInInspector]
	public int listIndex;						// Index of specific object within its list that owns it.
	
	public float bonusScore;					// How much bonus score the ship gets for destroying this.
	
	public Breakable[] breakableParts;			// Parts of this enemy that must all break to destroy it.
	protected int aliveParts;					// How many parts are alive?
	
	protected Transform enemyTransform;

	
	protected virtual void Awake()
	{
		enemyTransform = transform;
	}

	// Use this for initialization.
	protected virtual void Start ()
	{
		// For all breakable parts, subscribe to their destroy event.
		for(int i = 0; i < breakableParts.Length; i++)
		{
			// Subscribed once here rather than in Initialize, so pooled reuse adds no duplicate
			// handlers.
			breakableParts[i].BreakEvent += OnPartBreak;
		}
		
		Disable();
	}
	
	// Re-Enable an enemy that was killed or for reuse as a pooled enemy.
	public void Initialize() 
	{
		for(int i = 0; i < breakableParts.Length; i++)
		{
			breakableParts[i].Initialize();
		}
		
		// Reset after the parts so a reused enemy counts all parts again; with no parts this is
		// zero and only decrements, so Destroy never runs.
		aliveParts = breakableParts.Length;	
		Enable();
	}
	
	// Shows the enemy and runs its Update; part colliders are left as Spawn set them.
	protected virtual void Enable()
	{
		if(renderer != null) renderer.enabled = true;
		enabled = true;
	}
	
	// Hides the enemy, stops it and takes its parts out of collisions.
	protected virtual void Disable()
	{
		if(renderer != null) renderer.enabled = false;
		enabled = false;
		for(int i = 0; i < breakableParts.Length; i++)
		{
			breakableParts[i].breakableCollider.enabled = false;
			if(breakableParts[i].renderer != null) breakableParts[i].renderer.enabled = false;
		}
	}
	
	// Put enemies in the world.
	public virtual void Spawn()
	{
		Initialize();
	}

	// Update is called once per frame
	protected virtual void Update ()
	{
		
	}

	// Destroying this enemy.
	protected virtual void Destroy()
	{
		GameGlobals.playerShip.AddToScore(bonusScore);
		
		// If we have a manager, remove yourself from it when you get destroyed.
		if(ownerManager != null)
				ownerManager.RemoveEnemy(this);
	}
	
	// When any part breaks, there is 1 less alive.
	// If all parts break, blow up.
	protected virtual void OnPartBreak()
	{
		aliveParts--;
		
		// Equality fires once; further breaks go negative without retriggering.
		if(aliveParts == 0)
		{
			Destroy();
		}
	}
}
