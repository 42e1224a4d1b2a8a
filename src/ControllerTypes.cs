/// <summary>
/// Comments group these by platform; NONE means no gamepad input.
/// </summary>
public enum ControllerTypes : int
{
	// USED BY IOS.
	TOUCH_EMULATION,
	MOGA, 
	GREEN_THROTTLE,

	// USED BY ANDROID.
	GENERIC_USB,

	// USED BY W8 / WEB PLAYER
	KEYBOARD,

	// NO GAMEPAD INPUT.
	NONE
}
