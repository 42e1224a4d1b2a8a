/*
 * A paged how-to-play menu. It picks one page list from the controller type or the preferred input
 * and shows one page at a time. Going back from the first page returns to previousMenu. Going past
 * the last page also returns to previousMenu, unless that is MAIN, in which case it fades and
 * loads the game scene. Update picks the list again every frame, so changing input swaps lists and
 * restarts at page 0. owner must be assigned before Update or the page buttons run.
 */
using UnityEngine;

public class HowToPlayMenu : Menu3D
{
	/// <summary>
	/// The active list. SetPagesList replaces it and compares it by reference, not by contents.
	/// </summary>
	public Menu3D[] pages;
	
	public Menu3D[] standardPages;
	public Menu3D[] touchControlsPages;
	public Menu3D[] mogaControlsPages;
	public Menu3D[] keyboardPages;
	public Menu3D[] gamepadPages;
	
	[HideInInspector]
	public MainMenuManager owner;
	[HideInInspector]
	public MenuTypes previousMenu;
	
	private enum Commands
	{
		NULL = 0,
		PLAY,
	}
	/// <summary>
	/// Index into pages. It can step one past either end; NextPage and PreviousPage handle that by
	/// leaving the page view.
	/// </summary>
	private int currentPage;
	private Commands command;
	
	protected override void Start ()
	{
		base.Start ();
		Initialize();
	}
	
	public override void Initialize ()
	{
		command = Commands.NULL;
		ChoosePagesList();
		SetPage( 0 );
	}
	
	void Update()
	{
		// Running this every frame is cheap, because SetPagesList returns at once when the same
		// array is already active.
		ChoosePagesList();
		
		if( VirtualPad.GetButtonDown( "Back" ) )
			PreviousPage();
		
		
		switch( command )
		{
			case Commands.PLAY:
			{
				// Once NextPage sets PLAY, this check repeats each frame until the fade-in
				// finishes, and only then does the scene load.
				if( owner.fadeScreen.FadeState == FadeStates.FADE_IN_FINISHED )
				{
					owner.mainSceneScript.LoadGameScene();
				}
			}
				break;
			default:
				break;
		}
	}
	
	void ChoosePagesList()
	{
		// A MOGA controller takes priority over the PreferredInput setting.
		if( VirtualPad.singleton.GetControllerType() == ControllerTypes.MOGA )
		{
			SetPagesList( mogaControlsPages );
			return;
		}
			
		
		// An input type with no case here leaves pages unchanged.
		switch( GameSettings.PreferredInput )
		{
			case InputTypes.ACCELEROMETERS:
				SetPagesList( standardPages );
				break;
			case InputTypes.TOUCHPAD:
				SetPagesList( touchControlsPages );
				break;
			case InputTypes.KEYBOARD:
				SetPagesList( keyboardPages );
				break;
			case InputTypes.GAMEPAD:
				SetPagesList( gamepadPages );
				break;
		}
	}
	
	void SetPagesList( Menu3D[] list )
	{
		// Without this reference check, the per-frame call from Update would reset to page 0 every
		// frame.
		if( pages == list )
			return;
		
		// Everything is hidden before the swap, so pages from the old list do not stay visible.
		HideAllPages();
		pages = list;
		
		SetPage( 0 );
	}
	
	public void SetPage( int index )
	{
		currentPage = index;
		ShowPage( index );
	}
	
	void ShowPage( int index )
	{
		// Example: with 3 pages and index 1, pages 0 and 2 hide and page 1 shows. An out-of-range
		// index hides them all.
		for( int i = 0; i < pages.Length; ++i )
		{
			if( i == index )
				pages[i].Show();
			else
				pages[i].Hide();
		}
	}
	
	void NextPage()
	{
		// Example: on page 2 of 3, currentPage becomes 3, which fails the test, so the menu leaves
		// the pages.
		currentPage += 1;
		if( currentPage < pages.Length )
			ShowPage( currentPage );
		else if( previousMenu != MenuTypes.MAIN )
			owner.SetMenu( previousMenu );			
		else
		{
			// This guard stops repeated NEXT clicks from restarting the fade while the load is
			// pending.
			if( command != Commands.PLAY )
			{
				// MainMenu checks firstExecution to decide whether PLAY opens this menu first, so
				// clearing it skips the tutorial next time.
				GameSettings.firstExecution = false;
				owner.fadeScreen.FadeIn();
				command = Commands.PLAY;
			}
		}
	}
	void PreviousPage()
	{
		currentPage -= 1;
		// Stepping back from page 0 leaves the menu for previousMenu.
		if( currentPage >= 0 )
			ShowPage( currentPage );
		else
			owner.SetMenu( previousMenu );
	}
	
	public void HideAllPages()
	{
		// Every list is hidden, not only the active one, so any page shown earlier is covered.
		for( int i = 0; i < pages.Length; ++i )
			pages[i].Hide();
		
		for( int i = 0; i < standardPages.Length; ++i )
			standardPages[i].Hide();
		for( int i = 0; i < touchControlsPages.Length; ++i )
			touchControlsPages[i].Hide();
		for( int i = 0; i < mogaControlsPages.Length; ++i )
			mogaControlsPages[i].Hide();
		for( int i = 0; i < gamepadPages.Length; ++i )
			gamepadPages[i].Hide();
		for( int i = 0; i < keyboardPages.Length; ++i )
			keyboardPages[i].Hide();
	}
	
	public override void Show ()
	{
		base.Show ();
		
		for( int i = 0; i < pages.Length; ++i )
			pages[i].Show();
		
		for( int i = 0; i < standardPages.Length; ++i )
			standardPages[i].Hide();
		for( int i = 0; i < touchControlsPages.Length; ++i )
			touchControlsPages[i].Hide();
		for( int i = 0; i < mogaControlsPages.Length; ++i )
			mogaControlsPages[i].Hide();
		for( int i = 0; i < gamepadPages.Length; ++i )
			gamepadPages[i].Hide();
		for( int i = 0; i < keyboardPages.Length; ++i )
			keyboardPages[i].Hide();
	}
	
	public override void Hide ()
	{
		base.Hide ();
		
		for( int i = 0; i < pages.Length; ++i )
			pages[i].Hide();
		
		for( int i = 0; i < standardPages.Length; ++i )
			standardPages[i].Hide();
		for( int i = 0; i < touchControlsPages.Length; ++i )
			touchControlsPages[i].Hide();
		for( int i = 0; i < mogaControlsPages.Length; ++i )
			mogaControlsPages[i].Hide();
		for( int i = 0; i < gamepadPages.Length; ++i )
			gamepadPages[i].Hide();
		for( int i = 0; i < keyboardPages.Length; ++i )
			keyboardPages[i].Hide();
	}
	
	public override void OnButtonClick (Button3D button)
	{
		// Clicks are dispatched by text_ID; other IDs are ignored.
		switch( button.text_ID )
		{
			case "BACK":
				PreviousPage();
				break;
			case "NEXT":
				NextPage();
				break;
		}
	}
}
