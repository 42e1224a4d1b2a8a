/*
 * Marks the application as being in the menu and loads saved data on Awake. Saves data before
 * loading the stage1 scene, and saves again from OnApplicationPause.
 */
using UnityEngine;

public class MainScene : MonoBehaviour
{
	void Awake()
	{
		GameGlobals.applicationState = ApplicationStates.MENU;
		GameGlobals.LoadAllData();
	}
	
	// Use this for initialization
	void Start()
	{
		GameGlobals.loadingIcon.SetParentCamera(Camera.mainCamera);
		GameGlobals.loadingIcon.Hide();
		
		ShaderGlobals.ApplyAll();
	}
	

	public void LoadGameScene()
	{
		GameGlobals.SaveAllData();
		Application.runInBackground = false;
		Application.LoadLevel("stage1");
	}
	
	void Update()
	{
	
	}

	void OnApplicationPause()
	{
		GameGlobals.SaveAllData();
	}
}
