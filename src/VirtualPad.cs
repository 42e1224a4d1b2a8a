/*
 * Turns touch or controller input into one left-stick vector, capped at length 1, and a fire flag.
 * Other code reads these through the static singleton, which survives scene loads. Update calls
 * UpdateDelegate, which is either the touch handler or UpdateGamepad. UpdateGamepad calls
 * GamepadUpdateDelegate to fill the raw stick from one source, then caps it. Setting TouchControl
 * swaps these delegates. Because GetControllerType returns NONE, no case matches, and the gamepad
 * source stays as Awake set it.
 */
using UnityEngine;

public class VirtualPad : MonoBehaviour
{
	public static	VirtualPad 	singleton;
	[HideInInspector]
	public			Vector2 	leftStick;
	[HideInInspector]
	public			float		leftStickLength;
	public			Vector2		leftStickSensitivity 							= Vector2.one;
	[HideInInspector]
	public			bool		fireButton;

			VoidDelegate		UpdateDelegate;
			VoidDelegate		GamepadUpdateDelegate;
			bool				_touchControl									= false;
			Vector2				touchStartPos;
			Touch				currentTouch;
			float				stickRadius;

	public bool TouchControl
	{
	    get
	    {
			return _touchControl;
	    }
	    
	    set
	    {
			// Value has not change.
			if(value == _touchControl)
				return;

			_touchControl = value;
		
			// Switching to touch leaves GamepadUpdateDelegate unchanged.
			if(_touchControl == true)
			{
				UpdateDelegate = UpdateTouchControl;
			}
			else
			{
				UpdateDelegate = UpdateGamepad;

				switch(GetControllerType())
				{
					case ControllerTypes.MOGA:
						GamepadUpdateDelegate = UpdateMogaController;
						break;
					case ControllerTypes.GREEN_THROTTLE:
						GamepadUpdateDelegate = UpdateGreenThrottleController;
						break;
					case ControllerTypes.GENERIC_USB:
						GamepadUpdateDelegate = UpdatePcController;
						break;
				}
			}
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
		singleton 			= this;
		ComputeStickRadius();
		UpdateDelegate 		= UpdateGamepad;
		GamepadUpdateDelegate	= UpdatePcController;
	}

	public void ComputeStickRadius()
	{
		float radiusInInches = 0.27559054f;	// inches
		// Screen.dpi is 0 when unknown, so a 60-pixel radius is used instead. Otherwise the radius
		// in pixels is inches times dpi; at 326 dpi this gives about 90.
		if(Screen.dpi <= 0.1f)
		{
			stickRadius = 60;
		}
		else
		{
			stickRadius = radiusInInches * Screen.dpi;
		}
	}

	void Update()
	{
		UpdateDelegate();
	}

	void UpdateGamepad()
	{
		GamepadUpdateDelegate();

		// The stick is normalized, then scaled by its length capped at 1. For example, (3,4)
		// becomes (0.6,0.8), while (0.3,0.4) stays the same. The zero check avoids dividing by
		// zero.
		if(leftStick != Vector2.zero)
		{
			leftStickLength = leftStick.magnitude;
			leftStick 	   /= leftStickLength;
			leftStickLength	= Mathf.Min(1.0f, leftStickLength);
			leftStick 	   *= leftStickLength;
		}
		else
		{
			leftStickLength = 0.0f;
		}
	}

	void UpdatePcController()
	{
		leftStick.x = Input.GetAxis("Horizontal") * leftStickSensitivity.x;
		leftStick.y = Input.GetAxis("Vertical") * leftStickSensitivity.y;
		fireButton 	= Input.GetButton("Fire1");

	}

	void UpdateMogaController()
	{

	}

	void UpdateGreenThrottleController()
	{
		leftStick.x = GreenThrottle.Instance.analogState[0, 0, 0];
		leftStick.y = GreenThrottle.Instance.analogState[1, 0, 0];
		fireButton 	= GreenThrottle.Instance.buttonState[0, 0, 0];	
	}

	void UpdateTouchControl()
	{
		// The flag is cleared each frame, so it stays true only while some touch is on the right
		// half.
		fireButton 	= false;
		if(Input.touchCount > 0)
		{
			for(int i = 0; i < Input.touchCount; ++ i)
			{
				currentTouch = Input.GetTouch(i);
				// Right-half touches press fire. A left-half touch acts as the stick, measured
				// from where it began.
				if(currentTouch.position.x >= Screen.width/2.0f)
				{
					fireButton = true;
				}
				else
				{
					if(currentTouch.phase.Equals(TouchPhase.Began))
					{
						touchStartPos = currentTouch.position;
					}
					else
					{
						// leftStick is in pixels here. A later left-half touch in the same frame
						// overwrites it.
						leftStick 	= currentTouch.position - touchStartPos;
					}
				}
			}
		}
		else
		{
			// With no touches the stick returns to zero. touchStartPos is kept until the next
			// Began phase.
			leftStick = Vector2.zero;
		}

		if(leftStick != Vector2.zero)
		{
			leftStickLength = leftStick.magnitude;
			leftStick 	   /= leftStickLength;
			// The pixel offset is divided by stickRadius. For example, a 45-pixel drag with radius
			// 90 gives length 0.5, and drags past the radius give 1.
			leftStickLength	= Mathf.Min(1.0f, leftStickLength / stickRadius);
			leftStick 	   *= leftStickLength;

			// Apply dead zone.
			if(Mathf.Abs(leftStick.x) < 0.1f)	leftStick.x = 0.0f;
			if(Mathf.Abs(leftStick.y) < 0.1f)	leftStick.y = 0.0f;
		}		
		else
		{
			leftStickLength = 0.0f;
		}
	}

	public static bool GetButtonDown(string id)
	{
		// Reads Unity's input manager directly, ignoring the touch and gamepad state above.
		if(Input.GetButtonDown(id))	return true;
		return false;
	}

	public static bool GetButton(string id)
	{
		if(Input.GetButton(id))	return true;
		return false;
	}

	public ControllerTypes GetControllerType()
	{
		return ControllerTypes.NONE;
	}
}
