/*
 * Lets a single-finger drag spin the object in world space. After release the spin keeps going and
 * slows down.
 */
using UnityEngine;

public class ModelSpin : MonoBehaviour
{
	public float rotationRate = 0.2f;

	private Quaternion originalRotation;
	
	private Vector2 lastTouchPos;
	private int staticTouchCount;
	
	private float rotationDampening = 0.95f;
	private float rotationSpeedX;
	private float rotationSpeedY;
	
	private bool touchSpinActive = false;
	
	// Use this for initialization
	void Start()
	{
		originalRotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.touchCount == 1)
		{
			Touch t = Input.touches[0];
			
			touchSpinActive = true;
			
			if (t.phase.Equals(TouchPhase.Moved))
			{
				staticTouchCount = 0;
				
				// Speed is the drag delta this frame times rotationRate. For example, a 50-pixel
				// move at 0.2 gives 10 degrees per frame. A vertical drag turns the object about
				// the world x axis.
				rotationSpeedX = (t.position.x - lastTouchPos.x) * rotationRate;
				rotationSpeedY = (t.position.y - lastTouchPos.y) * rotationRate;
				
				lastTouchPos.x = t.position.x;
				lastTouchPos.y = t.position.y;
			}
			else if (t.phase.Equals(TouchPhase.Began))
			{
				lastTouchPos.x = t.position.x;
				lastTouchPos.y = t.position.y;
			}
			else if (t.phase.Equals(TouchPhase.Stationary))
			{
				staticTouchCount++;
				// A finger held still for a second straight stationary frame stops the spin.
				if (staticTouchCount > 1)
				{
					touchSpinActive = false;
				}
			}
			else if (t.phase.Equals(TouchPhase.Ended))
			{
				// Lifting a finger after it rested stops the spin. Lifting it while moving keeps
				// the momentum.
				if (staticTouchCount > 0)
				{
					staticTouchCount = 0;
					
					touchSpinActive = false;
				}
			}
		}
		
		if (touchSpinActive)
		{
			transform.Rotate(rotationSpeedY, rotationSpeedX, 0, Space.World);
			
			rotationSpeedX *= rotationDampening;
			rotationSpeedY *= rotationDampening;

			// Both squared speeds must fall below 0.05, which means each speed is under about 0.22
			// degrees. At 0.95 damping, a speed of 10 takes about 75 frames to stop.
			if (rotationSpeedX * rotationSpeedX < 0.05f && rotationSpeedY * rotationSpeedY < 0.05f)
			{
				touchSpinActive = false;
			}
		}
	}
}
