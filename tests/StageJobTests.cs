/*
 * Plays stage1 end to end. Every test runs a GameRun script that starts from GameRun.ToMainMenu or
 * GameRun.ToPlay with the GameRun.Played prefs, then checks the printed object states, captured
 * screens and saved prefs. Number turns one captured group of that text into a float for
 * comparisons.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Playing stage1, through the example program.</summary>
public class StageJobTests
{
	/// <summary>
	/// Parses with the invariant culture so the decimal point reads the same in any locale. With no
	/// match, group 1 is empty and float.Parse throws, which fails the test.
	/// </summary>
	static float Number(string text, string pattern)
	{
		return float.Parse(Regex.Match(text, pattern).Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void PlayLoadsTheStageWhoseIntroWaitsUnderABlinkingStartForFire1()
	{
		GameRun run = new GameRun(GameRun.ToMainMenu + "click PLAY\nseconds 3.5\nshow ship\nseconds 1.5\nscreen\nframes 12\nscreen\nshow ship\npress Fire1\nseconds 0.5\nscreen\n", prefs: GameRun.Played);
		Assert.Contains("level loaded: stage1", run.Output);
		// START blinks, so it is sought in both captures, 12 frames apart; the ship's x also
		// differs between its two shows while the intro waits.
		Assert.Contains("text START: START", run.Screen(0) + run.Screen(1));
		Assert.DoesNotContain("pause button", run.Screen(1));
		MatchCollection x = Regex.Matches(run.Output, @"ship: position \((-?[\d.]+),");
		Assert.NotEqual(x[0].Groups[1].Value, x[1].Groups[1].Value);
		Assert.Contains("gui texture pause button", run.Screen(2));
		Assert.DoesNotContain("START", run.Screen(2));
	}

	[Fact]
	public void TiltSteersAndBanksTheShipWithinThePlayAreaAndTheTouchStickToo()
	{
		GameRun run = new GameRun(GameRun.ToPlay + "tilt 0.5 0 -0.87\nseconds 1\nshow ship\nshow shadow\nshow crosshair\nseconds 3\nshow ship\n", prefs: GameRun.Played);
		// A tilt of 0.5 on x moves the ship to x 5.3 and banks it 30 degrees after one second,
		// with its shadow at y -4.0 below it. Three seconds later z has gone from 140.5 to 230.5,
		// 30 units a second, and x stops at 8.0.
		Assert.Contains("ship: position (5.3, -0.3, 140.5), rotation (0.0, 0.0, 30.0)", run.Output);
		Assert.Contains("shadow: position (5.3, -4.0, 140.5)", run.Output);
		Assert.InRange(Number(run.Output, @"crosshair: position \(([\d.]+)"), 1, 5.3f);
		Assert.Contains("ship: position (8.0, -0.3, 230.5)", run.Output);

		// Saved touch controls are no change of controls: PLAY goes straight to the game.
		GameRun touch = new GameRun(GameRun.ToPlay + "touch 200 300 Began\n"
			+ string.Concat(System.Linq.Enumerable.Repeat("touch 300 300 Moved\n", 20)) + "show ship\n", prefs: GameRun.Played + "inputType\t1\ntouchCtrl\t1\n");
		// Twenty 100-pixel drags to the right of the first touch leave the ship at x 2.0, banked
		// 10 degrees.
		Assert.Contains("ship: position (2.0, -0.3, 121.0), rotation (0.0, 0.0, 10.0)", touch.Output);
	}

	[Fact]
	public void Fire1ShootsAndBrokenCratesScoreAndDropFragmentsThatRaiseTheMultiplier()
	{
		// 56 samples, 15 frames apart, catch a nonzero gauge scale or a visible disk whenever
		// either happens.
		string gauge = string.Concat(System.Linq.Enumerable.Repeat("frames 15\nshow multiplier gauge bar\nshow explosion disk\n", 56));
		GameRun run = new GameRun(GameRun.ToPlay + "hold Fire1\nframes 5\nscreen\nseconds 5\nscreen\n" + gauge, prefs: GameRun.Played);
		Assert.Contains("playing shot at volume 0.60", run.Screen(0));
		Assert.True(Number(run.Screen(1), @"text score: (\d+)") > 50);
		Assert.Contains("playing score bonus", run.Screen(1));
		Assert.Matches(@"multiplier gauge bar: .*scale \(0\.[1-9]", run.Output);
		Assert.Matches("explosion disk: .* renders True", run.Output);
	}

	[Fact]
	public void AnIdleShipIsHurtShowsDangerBelowFifteenThenExplodesIntoTheEndMenu()
	{
		// 60 samples, 6 frames apart, catch the danger icon both shown and hidden.
		string blink = string.Concat(System.Linq.Enumerable.Repeat("frames 6\nshow danger icon\n", 60));
		GameRun run = new GameRun(GameRun.ToPlay + "seconds 5\nshow health gauge bar\nseconds 15\n" + blink + "seconds 10\nscreen\n", prefs: GameRun.Played);
		Assert.True(Number(run.Output, @"health gauge bar: .*scale \(([\d.]+)") < 1);
		Assert.Matches("danger icon: .* renders True", run.Output);
		Assert.Matches("danger icon: .* renders False", run.Output);
		Assert.Contains("text SUBMIT_SCORE", run.Screen(0));
	}

	[Fact]
	public void EndMenuCentresTheScoreOffersASubmitForARecordAndRestartsOrQuits()
	{
		// Thirty idle seconds of play end with the ship destroyed and the end menu up.
		string toEnd = GameRun.ToPlay + "seconds 30\n";
		GameRun record = new GameRun(toEnd + "screen\nclick SUBMIT SCORE\nseconds 1\nclick RESTART\nseconds 3\n", prefs: GameRun.Played);
		// The number after @ must lie in 660–700 for the score to count as centred.
		Assert.InRange(Number(record.Screen(0), @"text score: \d+ @ (\d+)"), 660, 700);
		// A nonzero best score is printed before the first capture, so the record was inserted as
		// play ended. In the trial, SUBMIT SCORE opens a buy/cancel box, and score0 is never
		// saved.
		Assert.Matches("best score: [1-9]", record.Output.Substring(0, record.Output.IndexOf("> screen")));
		Assert.Contains("message box (buy/cancel)", record.Output);
		Assert.Contains("This is the trial version", record.Output);
		Assert.Equal(2, Regex.Matches(record.Output, "level loaded: stage1").Count);
		Assert.DoesNotContain("score0", record.Prefs);

		GameRun beaten = new GameRun(toEnd + "screen\nclick QUIT\nseconds 3\n", prefs: GameRun.Played + "score0\t99999\n");
		// Against a saved best of 99999 there is no record, so no SUBMIT is offered, and QUIT ends
		// the output back in main with that best score.
		Assert.Contains("text best score: BEST SCORE: 99999", beaten.Screen(0));
		Assert.DoesNotContain("SUBMIT", beaten.Screen(0));
		Assert.EndsWith("level loaded: main\nbest score: 99999\n", beaten.Output);
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndOffersResumeInvertRestartAndQuit()
	{
		GameRun run = new GameRun(GameRun.ToPlay + "press Back\nseconds 1\nscreen\nseconds 1\nscreen\nclick INVERT Y\nseconds 0.5\nclick RESUME\nseconds 0.5\nscreen\n"
			+ "touch 1300 700 Began\nseconds 0.5\nscreen\nsuspend\nclick QUIT\nseconds 3\nscreen\n", prefs: GameRun.Played);
		Assert.Contains("text RESUME: RESUME", run.Screen(0));
		Assert.Contains("(paused)", run.Screen(0));
		Assert.Equal(Number(run.Screen(0), @"time ([\d.]+)"), Number(run.Screen(1), @"time ([\d.]+)"));
		Assert.DoesNotContain("RESUME", run.Screen(2));
		Assert.Contains("pause button", run.Screen(2));
		// The touch at 1300, 700 reopens the pause menu. QUIT from there reaches main, whose music
		// line ends right after 1.00, with no (paused).
		Assert.Contains("text RESUME", run.Screen(3));
		Assert.Contains("invertY\t1", run.Prefs);
		Assert.Contains("level loaded: main", run.Output);
		Assert.Contains("playing menu music at volume 1.00\n", run.Screen(4));
	}

	[Fact]
	public void FlyingThroughAScoreGateUnlocksAnAchievementWithANotice()
	{
		GameRun run = new GameRun(GameRun.ToPlay + "tilt 0.5 0 -0.87\nseconds 1\ntilt 0 0 -1\nseconds 7\nscreen\n"
			+ "press Back\nseconds 1\nclick QUIT\nseconds 4\nshow Notification Bar\n", prefs: GameRun.Played);
		// Tilting right for a second, then levelling for seven, unlocks BOOST, and screen 0 shows
		// the notice.
		Assert.Contains("gui text Notification Bar: ACHIEVEMENT UNLOCKED: BOOST", run.Screen(0));
		// The bar, kept across the load, waits its two seconds in game time, not the new level's.
		Assert.Matches(@"Notification Bar: position \(0\.5, -0\.[1-9]", run.Output);
	}

	[Fact]
	public void TheTrialSavesSettingsButNeitherBestScoreNorAchievements()
	{
		GameRun run = new GameRun(GameRun.ToPlay + "tilt 0.5 0 -0.87\nseconds 1\ntilt 0 0 -1\nseconds 7\nscreen\nsuspend\n", prefs: GameRun.Played);
		Assert.Contains("ACHIEVEMENT UNLOCKED", run.Screen(0));
		Assert.Contains("saved\t1", run.Prefs);
		// No prefs text contains ach and no score0 is written, though the settings are.
		Assert.DoesNotContain("ach", run.Prefs);
		Assert.DoesNotContain("score0", run.Prefs);
	}
}
