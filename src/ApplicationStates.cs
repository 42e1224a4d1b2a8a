/// <summary>
/// The three top-level application phases stored in GameGlobals.applicationState.
/// </summary>
public enum ApplicationStates : int
{
	SPLASH_SCREEN,
	MENU,
	GAME
}
