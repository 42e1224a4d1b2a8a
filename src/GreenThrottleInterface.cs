using UnityEngine;
using System.Collections.Generic;

public class GreenThrottleInterface : MonoBehaviour {

static GreenThrottleInterface singleton;
static Dictionary<string, int> buttons;


void Awake() 
{
	// Kept across scene loads, so the button map built in Start survives.
	DontDestroyOnLoad(this);
	singleton = this;
}
// Use this for initialization
void Start () 
{
	MapInput();
}

private void MapInput()
{
	// The map exists only after Start; RegisterInputButton, GetButton or GetButtonDown called
	// earlier hit a null dictionary.
	buttons = new Dictionary<string, int>();
	
	// Example GreenThrottleInterface.RegisterInputButton("ID", button_number);
	RegisterInputButton("Back", 1);
	RegisterInputButton("Fire1", 0);
}


/// <summary>
/// Register an input button. Call this in the MapInput function when GreenThtrottle is connected.
/// You can use the values you have defined in Unity settings.
/// Example: RegisterInputButton("Fire1", 0)
/// </summary>
/// <param name="id">An id string to reference the input in code.</param>
/// <param name="button">The button number that Unity use to know what is pressed when this ID is used.</param>
public static void RegisterInputButton(string id, int button)
{
	// Dictionary.Add throws on a duplicate id, so each id is registered once per map. Lookups are
	// case-sensitive.
	buttons.Add(id, button);
}

public static bool ControllerConnected(int controller)
{
	return GreenThrottle.Instance.connectedState[controller];
}

/// <summary>
/// If button exist in list and GreenThrottle is connected returns if button was pressed this frame on controller.
/// </summary>
/// <returns><c>true</c>, if button down was gotten, <c>false</c> otherwise.</returns>
/// <param name="id">Name of button to check.</param>
/// <param name="controller">Controller to check.</param>
public static bool GetButtonDown(string id, int controller)
{
	// Unknown ids return false instead of throwing.
	if (!buttons.ContainsKey(id)) return false;
	// First index 1 reads the pressed-this-frame state, while GetButton reads index 0 for held.
	return GreenThrottle.Instance.buttonState[1, controller, buttons[id]];
}


/// <summary>
/// If button exist in list and GreenThrottle is connected returns if button is down this frame on controller.
/// </summary>
/// <returns><c>true</c>, if button was gotten, <c>false</c> otherwise.</returns>
/// <param name="id">Name of button to check.</param>
/// <param name="controller">Controller to check.</param>
public static bool GetButton(string id, int controller)
{
	if (!buttons.ContainsKey(id)) return false;
	return GreenThrottle.Instance.buttonState[0, controller, buttons[id]];
}
}
