/*
 * Runs the title screen and its 3D menus from Update, switching on currentState each frame. Awake
 * sets the singleton and fills menuArray before any Start runs, and Start relies on that array
 * when it enters FADE_IN through SetState. Each state moves on only when its own condition holds:
 * the fade screen finishing, a held Fire1 or Start with no popup showing, or the title rotation
 * nearing its target. Once the menu shows, taps and clicks are raycast onto guiLayer and sent to
 * the hit object as OnMouseDown.
 */
using UnityEngine;

/// <summary>
/// Main menu state machine: FADE_IN, then IDLE (tap to start), then HIDE_TITLE, then DISPLAY_MENU.
/// FADE_IN and FADE_OUT start the fade screen's clearing through SetState.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
	public static MainMenuManager singleton;
	public MainScene mainSceneScript;
	public LayerMask guiLayer;
	public Button3D tapToStartButton;
	public LensFlare flare;
	public FadeScreen fadeScreen;
	public Vector3 shieldOpenRotation;
	public Transform titleTransform;
	public Button3D BuyButton;
	public MainMenu mainMenu;
	public HighscoresMenu highscoresMenu;
	public AchievementsMenu achievementsMenu;
	public OptionsMenu optionsMenu;
	public GameServicesMenu gameServicesMenu;
	public ControlsMenu controlsMenu;
	public HowToPlayMenu howToPlayMenu;
	public CreditsMenu creditsMenu;

	public Color textColor = Color.white;
	[HideInInspector]
	public Transform menuTransform;
	
	/// <summary>
	/// Base flare color read in Start. Update scales this stored value, not the current color, so
	/// the pulse never shrinks over time.
	/// </summary>
	private Color flareColor;
	private Menu3D[] menuArray;

	private MainMenuManagerStates currentState;
	
	public MainMenuManagerStates CurrentState
	{
		get { return currentState; }
	}

	void Awake()
	{
		singleton = this;
		InitMenu();
	}

	// Use this for initialization
	void Start()
	{
		hit = new RaycastHit();
		
		menuTransform = transform;
		flareColor = flare.color;
		
		SetState(MainMenuManagerStates.FADE_IN);
		
		HideBuyButton();
		GameGlobals.mouseCursor.Show();
	}
	
	private void HideBuyButton()
	{
		if (BuyButton != null)
			BuyButton.Hide();
	}
	
	private void ShowBuyButton()
	{
		if (BuyButton != null)
			BuyButton.Show();
	}
	
	private void InitMenu()
	{
		mainMenu.owner = this;
		highscoresMenu.owner = this;
		achievementsMenu.owner = this;
		optionsMenu.owner = this;
		gameServicesMenu.owner = this;
		controlsMenu.owner = this;
		howToPlayMenu.owner = this;
		creditsMenu.owner = this;
		
		// Every MenuTypes value used as an index must be below COUNT. Slots left unfilled stay null,
		// and HideAllMenu skips them.
		menuArray = new Menu3D[(int)MenuTypes.COUNT];
		
		menuArray[(int)MenuTypes.MAIN] = mainMenu;
		menuArray[(int)MenuTypes.HIGHSCORES] = highscoresMenu;
		menuArray[(int)MenuTypes.ACHIEVEMENTS] = achievementsMenu;
		menuArray[(int)MenuTypes.OPTIONS] = optionsMenu;
		menuArray[(int)MenuTypes.HOW_TO_PLAY] = howToPlayMenu;
		menuArray[(int)MenuTypes.CREDITS] = creditsMenu;
		menuArray[(int)MenuTypes.CONTROLS] = controlsMenu;
		menuArray[(int)MenuTypes.GAME_SERVICES] = gameServicesMenu;
	}


	// Update is called once per frame
	void Update()
	{
		// every 30th frame, run the Garbage Collector
		if (Time.frameCount % 30 == 0)
		{
			System.GC.Collect();
		}
		
		// The factor sin(t)*0.5+0.5 runs from 0 to 1 and back every 2π seconds (about 6.3 s), so
		// at t=0 the flare is at half brightness.
		flare.color = flareColor * (Mathf.Sin(Time.timeSinceLevelLoad) * 0.5f + 0.5f);
		
		switch (currentState)
		{
		case MainMenuManagerStates.FADE_IN:
			{
				if (VirtualPad.GetButtonDown("Back"))
				{
					PopupGUI.singleton.ShowQuitConfirmMessage();
				}
				
				if (fadeScreen.FadeState == FadeStates.FADE_OUT_FINISHED)
				{
					tapToStartButton.Show();
					SetState(MainMenuManagerStates.IDLE);
				}
			}
			break;
		case MainMenuManagerStates.IDLE:
			{
				if (VirtualPad.GetButtonDown("Back"))
				{
					PopupGUI.singleton.ShowQuitConfirmMessage();
				}
				
				// GetButton is true while the button is held, so the start is taken in the first
				// frame the press is seen. The popup check keeps a press aimed at the quit dialog
				// from also starting the menu.
				if (VirtualPad.GetButton("Fire1") || VirtualPad.GetButton("Start"))
				{
					if (!PopupGUI.singleton.IsVisible())
					{
						GameGlobals.menuAudioManager.clickSound.Play(Vector3.zero);
						
						tapToStartButton.Hide();
						SetState(MainMenuManagerStates.HIDE_TITLE);
					}
				}
			}
			break;
		case MainMenuManagerStates.HIDE_TITLE:
			{
				if (VirtualPad.GetButtonDown("Back"))
				{
					PopupGUI.singleton.ShowQuitConfirmMessage();
				}
				
				// Each frame moves the Euler angles by a fraction 1.5*deltaTime of the remaining
				// gap. At 60 fps that is 2.5% per frame, so the rotation slows as it nears
				// shieldOpenRotation.
				titleTransform.eulerAngles = Vector3.Lerp(titleTransform.eulerAngles,
				                                          shieldOpenRotation,
				                                          1.5f * Time.deltaTime);
				
				// The menu appears once the Euler vector is within 60 degrees of the target,
				// before the rotation is done. DISPLAY_MENU keeps easing it the rest of the way.
				if (Vector3.Distance(titleTransform.eulerAngles, shieldOpenRotation) < 60)
				{
					SetMenu(MenuTypes.MAIN);
					SetState(MainMenuManagerStates.DISPLAY_MENU);
					ShowBuyButton();
				}
			}
			break;
		case MainMenuManagerStates.DISPLAY_MENU:
			{
				CheckButtonDown();
				
				titleTransform.eulerAngles = Vector3.Lerp(titleTransform.eulerAngles,
				                                          shieldOpenRotation,
				                                          1.5f * Time.deltaTime);
			}
			break;
		}
	}
	
	RaycastHit hit;
	private Ray ray;
	
	/// <summary>
	/// Touches take priority: while any finger is down, only touches in their Began phase are
	/// tested and Fire1 is ignored. Otherwise a Fire1 press is cast from the on-screen cursor
	/// position. A hit within 1000 units on guiLayer gets OnMouseDown sent to its GameObject.
	/// </summary>
	private void CheckButtonDown()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
				{
					ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					if (Physics.Raycast(ray, out hit, 1000f, guiLayer))
					{
						hit.transform.gameObject.SendMessage("OnMouseDown");
					}
				}
			}
		}
		else if (VirtualPad.GetButtonDown("Fire1"))
		{
			ray = Camera.main.ScreenPointToRay(GameGlobals.mouseCursor.pos);
			if (Physics.Raycast(ray, out hit, 1000f, guiLayer))
			{
				hit.transform.gameObject.SendMessage("OnMouseDown");
			}
		}
	}
	
	/// <summary>
	/// Hides every menu, then shows and initializes the chosen one. menuType must index a filled
	/// slot, because empty slots are null. The buy button stays visible only on MAIN and OPTIONS.
	/// </summary>
	public void SetMenu(MenuTypes menuType)
	{
		HideAllMenu();
		menuArray[(int)menuType].Show();
		menuArray[(int)menuType].Initialize();
		switch (menuType)
		{
		case MenuTypes.MAIN:
		case MenuTypes.OPTIONS:
			ShowBuyButton();
			break;
		default:
			HideBuyButton();
			break;
		}
	}
	
	/// <summary>
	/// Stores the menu the player came from in howToPlayMenu before switching to it.
	/// </summary>
	public void SetHowToPlayMenu(MenuTypes previousMenu)
	{
		HideBuyButton();
		howToPlayMenu.previousMenu = previousMenu;
		SetMenu(MenuTypes.HOW_TO_PLAY);
	}

	/// <summary>
	/// Only FADE_IN and FADE_OUT have entry actions: both hide the menus and clear the fade screen.
	/// Other states are just stored and handled in Update.
	/// </summary>
	public void SetState(MainMenuManagerStates state)
	{
		switch (state)
		{
		case MainMenuManagerStates.FADE_IN:
		case MainMenuManagerStates.FADE_OUT:
			HideAllMenu();
			tapToStartButton.Hide();
			fadeScreen.FadeOut();
			break;
		}
		currentState = state;
	}

	public void HideAllMenu()
	{
		for (int i = 0; i < menuArray.Length; i++)
		{
			if (menuArray[i] != null)
				menuArray[i].Hide();
		}
	}
}
