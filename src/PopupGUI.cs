using UnityEngine;

/// <summary>
/// Modal popup drawn with GUI: the quit confirmation or a grey screen with a text. One instance,
/// created by Instantiate and kept across scene loads.
/// </summary>
public class PopupGUI : MonoBehaviour
{
	public static PopupGUI singleton;

	bool visible;
	bool quitConfirm;
	string message;

	public static void Instantiate()
	{
		if (singleton != null)
			return;

		GameObject popup = new GameObject("PopupGUI");
		DontDestroyOnLoad(popup);
		singleton = popup.AddComponent<PopupGUI>();
	}

	public void ShowQuitConfirmMessage()
	{
		message = LocalizationSystem.GetString("QUIT_MSG");
		quitConfirm = true;
		visible = true;
	}

	public void ShowGreyScreen(string text)
	{
		message = text;
		quitConfirm = false;
		visible = true;
	}

	public void Hide()
	{
		visible = false;
	}

	public bool IsVisible()
	{
		return visible;
	}

	void OnGUI()
	{
		if (!visible)
			return;

		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), message);

		if (quitConfirm)
		{
			if (GUI.Button(new Rect(Screen.width / 2 - 110, Screen.height / 2, 100, 40), LocalizationSystem.GetString("YES")))
			{
				Application.Quit();
			}
			if (GUI.Button(new Rect(Screen.width / 2 + 10, Screen.height / 2, 100, 40), LocalizationSystem.GetString("NO")))
			{
				Hide();
			}
		}
	}
}
