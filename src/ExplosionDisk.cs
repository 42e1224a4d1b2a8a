/*
 * A reusable expanding disk effect. Spawn resets the scale to zero, places and shows the disk, and
 * enables Update, which grows it uniformly each frame. When its x scale reaches maxScale, Destroy
 * hides and disables it but keeps the object for the next Spawn.
 */
using UnityEngine;

public class ExplosionDisk : MonoBehaviour
{
    public float maxScale;
    public float scaleSpeed;
    [HideInInspector]
    public ExplosionDiskStates currentState;

    private Transform diskTransform;
    private Renderer diskRenderer;

    private void Awake()
    {
        diskTransform = transform;
        diskRenderer = renderer;
    }

    
    private void Start()
    {
        Destroy();
    }


    public void Initialize()
    {
        diskTransform.localScale = Vector3.zero;
    }


	private void Update()
	{
		diskTransform.localScale += Vector3.one * scaleSpeed * Time.deltaTime;

		// With scaleSpeed 2 and maxScale 4, the disk finishes after about 2 s.
		if (diskTransform.localScale.x >= maxScale)
		{
			Destroy();
		}
	}


	public void Spawn(Vector3 position)
	{
        Initialize();
        diskTransform.position = position;
        diskRenderer.enabled = true;
        currentState = ExplosionDiskStates.SCALING;
        enabled = true;
	}


	public void Destroy()
	{
        diskRenderer.enabled = false;
        currentState = ExplosionDiskStates.DESTROYED;
        enabled = false;
	}
}
