/*
 * Each MenuJobTests case builds a command script of waits, presses, clicks, "screen" and "show"
 * lines, and runs the example program as a child process through GameRun. It then checks the
 * printed output, the block printed after a given "screen" command, or the prefs file left in the
 * run's folder, and some runs start from a prefs text seeded in that folder. GameServicesJobTest
 * runs the game in this process instead, opens the menu with MainMenuManager.SetMenu, advances
 * time with Frames and Commands.Run, and reads the game's static objects directly.
 */
using UnityEngine;
using Xunit;

/// <summary>The splash and the menus, through the example program.</summary>
public class MenuJobTests
{
	/// <summary>
	/// Half a second of game time between commands, so that a click's menu change shows before the
	/// next command acts or prints.
	/// </summary>
	const string Wait = "seconds 0.5\n";

	[Fact]
	public void SplashFadesTheLogoInAndOutThenLoadsTheMainMenu()
	{
		// At Time.frameTime of 1/60, thirty frames are 0.5 s, so the first screen catches the logo
		// partway through its fade. The second comes at 3 s, when it has faded out, and the last 5
		// s let the main level load.
		GameRun run = new GameRun("frames 30\nscreen\nseconds 2.5\nscreen\nseconds 5\n");
		Assert.Contains("gui texture fade, alpha 0.76", run.Screen(0));
		Assert.Contains("gui texture fade, alpha 0.00", run.Screen(1));
		Assert.Contains("level loaded: main", run.Output);
	}

	[Fact]
	public void MainMenuShowsAfterTapToStartAndBackAsksToQuit()
	{
		// Screen(0) is the title before the tap, Screen(1) the menu 2 s after Fire1, and Screen(2)
		// the result of Back.
		GameRun run = new GameRun("seconds 10\nscreen\n" + "press Fire1\nseconds 2\nscreen\npress Back\nscreen\n");
		Assert.Contains("best score: 0", run.Output);
		Assert.Contains("TAP TO START", run.Screen(0));
		Assert.DoesNotContain("PLAY", run.Screen(0));
		Assert.Contains("text PLAY: PLAY", run.Screen(1));
		Assert.DoesNotContain("TAP TO START", run.Screen(1));
		Assert.Contains("gui box: Do you really want to quit?", run.Screen(2));
	}

	[Fact]
	public void TextsAreItalianUnderAnItalianSystemLanguage()
	{
		// The second argument becomes the child's LANG variable, and the asserts expect it to
		// switch the texts to Italian.
		GameRun run = new GameRun(GameRun.ToMainMenu + "screen\n", "it_IT.UTF-8");
		Assert.Contains("text PLAY: GIOCA", run.Screen(0));
		Assert.Contains("text OPTIONS: OPZIONI", run.Screen(0));
	}

	[Fact]
	public void OptionsMusicCheckBoxSetsTheVolumeAndDefaultsRestoreIt()
	{
		// The "\n> click DEFAULTS" in the expected text ties the unchecked MUSIC box to the show
		// command just before DEFAULTS. The checked one must come right before CONTROLS.
		GameRun run = new GameRun(GameRun.ToMainMenu + "click OPTIONS\n" + Wait + "click MUSIC\n" + Wait
			+ "screen\nshow MUSIC box\nclick DEFAULTS\n" + Wait + "screen\nshow MUSIC box\nclick CONTROLS\n" + Wait + "screen\n");
		Assert.Contains("playing menu music at volume 0.00", run.Screen(0));
		Assert.Contains("playing menu music at volume 1.00", run.Screen(1));
		Assert.Contains("MUSIC box: position (-2.0, 3.5, 0.0), rotation (0.0, 0.0, 0.0), scale (1.0, 1.0, 1.0), renders True, texture unchecked\n"
			+ "> click DEFAULTS", run.Output);
		Assert.Contains("texture checked\n> click CONTROLS", run.Output);
		Assert.Contains("text TOUCH_CTRLS", run.Screen(2));
	}

	[Fact]
	public void ControlsKeepOneCheckedAndTiltGetsBackItsInvertY()
	{
		// The seeded prefs start with invertY 1 and inputType 0. After TOUCH and then TILT are
		// clicked, the saved file must hold both values again.
		GameRun run = new GameRun(GameRun.ToMainMenu + "click OPTIONS\n" + Wait + "click CONTROLS\n" + Wait
			+ "show TILT_CTRLS box\nclick TOUCH\n" + Wait + "show TILT_CTRLS box\nshow TOUCH_CTRLS box\nclick TILT\n" + Wait
			+ "click BACK\n" + Wait + "click BACK\n" + Wait + "click PLAY\n",
			prefs: "saved\t1\ninvertY\t1\ninputType\t0\nmusicVolume\t1\nsoundVolume\t1\n");
		// Pieces 1 to 3 are taken to follow the three show commands in order: TILT before TOUCH is
		// clicked, TILT after it, and TOUCH after it.
		string[] boxes = System.Text.RegularExpressions.Regex.Split(run.Output, "texture ");
		Assert.StartsWith("checked", boxes[1]);
		Assert.StartsWith("unchecked", boxes[2]);
		Assert.StartsWith("checked", boxes[3]);
		Assert.Contains("invertY\t1", run.Prefs);
		Assert.Contains("inputType\t0", run.Prefs);
	}

	[Fact]
	public void HowToPlayPagesFollowTheControlsAndOnTheFirstRunEndByStartingTheGame()
	{
		// No prefs are seeded, so this is a first run. PLAY opens the how-to-play pages, and the
		// last NEXT starts stage1 within the following 3 s and one frame.
		GameRun run = new GameRun(GameRun.ToMainMenu + "click PLAY\n" + Wait + "screen\nclick NEXT\n" + Wait + "screen\nclick NEXT\nseconds 3\n"
			+ "frames 1\n");
		Assert.Contains("TILT TO STEER", run.Screen(0));
		Assert.Contains("BREAK EVERYTHING", run.Screen(1));
		Assert.DoesNotContain("TILT TO STEER", run.Screen(1));
		Assert.Contains("level loaded: stage1", run.Output);
	}

	[Fact]
	public void HowToPlayFromOptionsGoesBackThere()
	{
		GameRun run = new GameRun(GameRun.ToMainMenu + "click OPTIONS\n" + Wait + "click HOW TO PLAY\n" + Wait + "click NEXT\n" + Wait
			+ "click NEXT\n" + Wait + "screen\n");
		Assert.Contains("text DEFAULTS", run.Screen(0));
		Assert.DoesNotContain("stage1", run.Output);
	}

	[Fact]
	public void HighscoresShowTheBestScoreAndAchievementsShowNamesAndDescriptions()
	{
		// With score0 at 4321 and ach4 set, the asserts expect MULTIPLIER's icon to show as locked
		// and COLLECTOR's to show its own texture.
		GameRun run = new GameRun(GameRun.ToMainMenu + "click HIGH SCORES\n" + Wait + "screen\nclick ACHIEVEMENTS\n" + Wait
			+ "click MULTIPLIER\n" + Wait + "screen\nshow MULTIPLIER icon\nshow COLLECTOR icon\nclick BACK\n" + Wait + "screen\n",
			prefs: "score0\t4321\nach4\t1\n");
		Assert.Contains("text SCORE: 4321", run.Screen(0));
		Assert.DoesNotContain("LEADERBOARD", run.Screen(0));
		Assert.Contains("text COLLECTOR: COLLECTOR", run.Screen(1));
		Assert.Contains("text description: MULTIPLIER: Reach a multiplier of 4", run.Screen(1));
		Assert.Contains("MULTIPLIER icon: position (-4.0, -3.3, 0.0), rotation (0.0, 0.0, 0.0), scale (1.0, 1.0, 1.0), renders True, texture locked", run.Output);
		Assert.Contains("texture COLLECTOR icon", run.Output);
		Assert.Contains("text ACHIEVEMENTS", run.Screen(2));
	}

	[Fact]
	public void CreditsAndBack()
	{
		GameRun run = new GameRun(GameRun.ToMainMenu + "click CREDITS\n" + Wait + "screen\nclick BACK\n" + Wait + "screen\n");
		Assert.Contains("A GAME BY THE DEVELOPERS", run.Screen(0));
		Assert.Contains("text PLAY", run.Screen(1));
	}

	[Fact]
	public void QuitAsksFirstBlocksTheButtonsMeanwhileAndYesQuits()
	{
		// The OPTIONS click made while the quit box is open must leave the main menu showing. The
		// EndsWith assert also requires that the "screen" command after YES prints nothing.
		GameRun run = new GameRun(GameRun.ToMainMenu + "click QUIT\n" + Wait + "click OPTIONS\n" + Wait + "screen\nclick NO\n" + Wait
			+ "screen\nclick QUIT\n" + Wait + "click YES\nscreen\n");
		Assert.Contains("gui button: NO", run.Screen(0));
		Assert.Contains("text PLAY", run.Screen(0));
		Assert.DoesNotContain("gui box", run.Screen(1));
		Assert.EndsWith("> click YES\nquitting\n", run.Output);
	}

	[Fact]
	public void TrialShowsBuyOnMainAndOptionsWhichOpensTheStoreAndStaysUnpaid()
	{
		// BUY must show on the main and options menus, but not on the high scores screen.
		GameRun run = new GameRun(GameRun.ToMainMenu + "screen\nclick BUY\n" + Wait + "click HIGH SCORES\n" + Wait + "screen\nclick BACK\n"
			+ Wait + "click OPTIONS\n" + Wait + "screen\n");
		Assert.Contains("text BUY", run.Screen(0));
		Assert.Contains("store page opens; the game stays unpaid (trial)", run.Output);
		Assert.DoesNotContain("text BUY", run.Screen(1));
		Assert.Contains("text BUY", run.Screen(2));
	}

	[Fact]
	public void RateMarksTheGameRated()
	{
		// The prefs file is read only after the suspend command.
		GameRun run = new GameRun(GameRun.ToMainMenu + "click RATE\n" + Wait + "suspend\n");
		Assert.Contains("rateButton\t1", run.Prefs);
	}
}

/// <summary>The game services screen, in this process: the code hides the game services buttons, so the menu is opened here.</summary>
public class GameServicesJobTest
{
	[Fact]
	public void SignInWaitsWithTheLoadingIconAndGivesUpAfterTenSeconds()
	{
		// Ten seconds, Fire1 and then 2 s reach the main menu, as GameRun.ToMainMenu does in the
		// child process.
		GameRun.InProcess("splash");
		GameRun.Frames(10);
		Commands.Run("press Fire1");
		GameRun.Frames(2);
		MainMenuManager.singleton.SetMenu(MenuTypes.GAME_SERVICES);
		GameRun.Frames(0.5f);
		Commands.Run("click SIGN IN");
		GameRun.Frames(1);
		Assert.True(GameGlobals.loadingIcon.Visible);
		Assert.False(GameRun.Named("SIGN_IN").GetComponent<Renderer>().enabled);
		// The total is 1 + 9.5 = 10.5 s after the click, just past the ten-second limit, so the
		// icon must be gone and TIMEOUT shown.
		GameRun.Frames(9.5f);
		Assert.False(GameGlobals.loadingIcon.Visible);
		Assert.Equal("TIMEOUT", GameGlobals.notificationBar.guiMessage.text);
		Assert.True(GameGlobals.notificationBar.guiMessage.enabled);
		Assert.Equal("[...]", GameRun.Named("PLAYER").GetComponent<TextMesh>().text);
	}
}
