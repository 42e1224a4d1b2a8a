using UnityEngine;

/// <summary>
/// The pointer used by the 3D menus: follows the mouse in pos, and is kept across scene loads.
/// </summary>
public class MouseCursor : MonoBehaviour
{
	[HideInInspector]
	public Vector3 pos;

	void Awake()
	{
		DontDestroyOnLoad(this);
		GameGlobals.mouseCursor = this;
	}

	void Update()
	{
		pos = Input.mousePosition;
	}

	public void Show()
	{
		Screen.showCursor = true;
	}

	public void Hide()
	{
		Screen.showCursor = false;
	}
}
