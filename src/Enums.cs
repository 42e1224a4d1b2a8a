/*
 * Declares int-backed enums whose explicit values count up from zero. They cover game, menu,
 * splash, projectile, bonus and texture-animation states, along with input kinds, menu pages,
 * languages, game-service platforms and app views.
 */
using UnityEngine;

public enum GameServicesPlatformTypes
{
	GOOGLE_PLAY_GAME_SERVICES = 0,
	APPLE_GAME_CENTER = 1,
}

public enum GameStates
{
	INTRO = 0,
	PLAYING = 1,
	PAUSED = 2,
	DEATH = 3,
	END_MENU = 4,
	FADE_OUT = 5,
	SNAPPED_VIEW = 6,
}

public enum InputTypes
{
	ACCELEROMETERS = 0,
	TOUCHPAD = 1,
	GAMEPAD = 2,
	KEYBOARD = 3,
}

public enum MainMenuManagerStates
{
	FADE_IN = 0,
	IDLE = 1,
	HIDE_TITLE = 2,
	DISPLAY_MENU = 3,
	FADE_OUT = 4,
}

public enum MenuTypes
{
	MAIN = 0,
	HIGHSCORES = 1,
	ACHIEVEMENTS = 2,
	OPTIONS = 3,
	CREDITS = 4,
	HOW_TO_PLAY = 5,
	CONTROLS = 6,
    GAME_SERVICES = 7,
    /// <summary>
    /// COUNT is not a menu but the number of entries before it (8). A new menu must go before it,
    /// with COUNT moved up by one.
    /// </summary>
    COUNT = 8,
}

public enum ProjectileStates
{
	IDLE = 0,
    SPAWN = 1,
	TRAVELLING = 2,
	EXPLODING = 3,
	DESTROYED = 4,
}

public enum ScoreBonusStates
{
	SPAWN = 0,
	IDLE = 1,
	GOING_TO_PLAYER = 2,
	DESTROYED = 3,
}

public enum SplashScreenStates
{
	FADE_IN = 0,
	IDLE = 1,
	FADE_OUT = 2,
}

public enum SupportedLanguages
{
	ENG = 0,
	ITA = 1,
}

public enum TextureAnimationStates
{
	PLAYING = 0,
	PAUSED = 1,
	STOPPED = 2,
}

public enum W8_AppView	
{ 
	FILLED  = 0, 
	SNAPPED = 1,
}
