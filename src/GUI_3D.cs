/*
 * Drives the in-game 3D HUD: it registers itself globally, keeps the pause menu detached and
 * hidden until a pause, turns pad buttons or a touch on the pause texture into game-state changes,
 * and at game end animates the score counter before spawning the end menu. SetPause and Resume are
 * a pair: each re-parents the pause menu and flips the pause button.
 */
using UnityEngine;

public class GUI_3D : MonoBehaviour
{
	// PUBLIC DATA
	public Menu3D	pauseMenu;
	public GUITexture pauseTexture;
	public Menu3D	endMenuPrefab;
	public Vector3	scorePositionEnding;
	
	[HideInInspector] public Transform	guiTransform;
	
	// Elements
	public TextMesh scoreCounter;
	public TextMesh ammoCounter;
	public TextMesh multiplier;
	
	public Button3D startButton;
	
	public Renderer dangerIconRenderer;
	public Renderer weaponIconRenderer;
	
	public Gauge3D playerHealth;
	public Gauge3D multilierGauge;
	
	public Color textColor = Color.white;
	
	// PRIVATE DATA
	[HideInInspector] private Menu3D endMenu;
	
	// Private mobile controls data
	private Rect pauseRect;
	private bool pauseButtonEnabled;
	
	private bool scoreAligned;
	/// <summary>
	/// Progress of the end-of-game score animation, from 0 to 1; reaching exactly 1 is what
	/// triggers the end menu.
	/// </summary>
	private float amount;
	
	private Vector3 scoreStartPos;
	private Vector3 scoreStartScale;
	private Vector3 scoreEndScale;
	
	private Vector2 touchPos;
	
	// METHODS
	private void Awake()
	{
		useGUILayout = false;
		guiTransform = transform;
		
		// Registered in Awake, which Unity runs before Start.
		GameGlobals.gui3D = this;
	}
	
	private void Start ()
	{
		pauseMenu.transform.parent = null;
		
		pauseMenu.Hide();
		
		dangerIconRenderer.enabled = false;
		
		scoreCounter.renderer.sharedMaterial.color = textColor;
		
		// Screen rect of the pause texture, cached once here for the touch hit test in
		// CheckPauseButtonPress.
		pauseRect = pauseTexture.GetScreenRect();
		
		scoreAligned = false;
		amount = 0;
	}
	
	public void EnablePauseButton()
	{
		pauseButtonEnabled = true;
		
		pauseTexture.enabled = true;
	}
	
	public void DisablePauseButton()
	{
		pauseButtonEnabled = false;
		
		pauseTexture.enabled = false;
	}
	
	public void SetPause()
	{
		DisablePauseButton();
		
		// Only z changes, so the menu keeps its layout but sits at the HUD's depth before being
		// parented.
		Vector3 pos = pauseMenu.transform.position;
		pos.z = guiTransform.position.z;
		pauseMenu.transform.position = pos;
		
		pauseMenu.transform.parent = guiTransform;
		
		pauseMenu.Show();
	}
	
	public void Resume()
	{
		EnablePauseButton();
		
		pauseMenu.transform.parent = null;
	
		pauseMenu.Hide();
	}
	
	public void CheckPauseButtonPress()
	{
		// Pad buttons toggle between paused and playing; the return skips the touch check for that
		// call.
		if (VirtualPad.GetButtonDown("Back") || VirtualPad.GetButtonDown("Start"))
		{
			if (GameGlobals.GameState == GameStates.PAUSED)
			{
				GameGlobals.SetGameState(GameStates.PLAYING);
			}
			else
			{
				GameGlobals.SetGameState(GameStates.PAUSED);
			}
			
			return;
		}
		
		for (int t = 0; t < Input.touchCount; t++)
		{
			touchPos = Input.touches[t].position;
			
			// Only touches that begin inside the rect count, so a finger dragged onto the button
			// does not pause.
			if (Input.touches[t].phase == TouchPhase.Began && 
				touchPos.x >= pauseRect.xMin	&& 
				touchPos.x <= pauseRect.xMax	&& 
				touchPos.y >= pauseRect.yMin	&& 
				touchPos.y <= pauseRect.yMax	)
			{
				GameGlobals.SetGameState(GameStates.PAUSED);
			}
		}
	}
	
	public void UpdateShowScore()
	{
		// Runs on the call after the animation reaches 1, and the null check creates the end menu
		// once.
		if (endMenu == null && amount == 1f)
		{
			endMenu = Instantiate(endMenuPrefab, endMenuPrefab.transform.position, endMenuPrefab.transform.rotation) as Menu3D;
		
			Vector3 pos = endMenu.transform.position;
			pos.z = guiTransform.position.z;
			endMenu.transform.position = pos;
			
			endMenu.transform.parent = guiTransform;
			
			endMenu.Initialize();
		}
		
		// Captured on the first call, so the animation starts from wherever the counter was during
		// play.
		if (!scoreAligned)
		{
			scoreStartPos = scoreCounter.transform.localPosition;
			scoreStartScale = scoreCounter.transform.localScale;
			
			scoreEndScale = scoreStartScale * 2.3f;
			
			scoreCounter.anchor = TextAnchor.MiddleCenter;
			
			scoreAligned = true;
		}
		
		if (amount < 1f)
		{
			// One unit per second of scaled time; at 60 fps about 60 calls reach 1, and Mathf.Min
			// makes it exactly 1.
			amount = Mathf.Min(1f, amount + Time.deltaTime);
			
			scoreCounter.transform.localPosition = Vector3.Lerp(scoreStartPos, scorePositionEnding, amount);
			scoreCounter.transform.localScale = Vector3.Lerp(scoreStartScale, scoreEndScale, amount);
		}
	}
}
