/*
 * Calls the score, settings, localization and accelerometer statics in this process. The first
 * three tests reset the statics they read with GameRun.Reset first; the accelerometer test instead
 * sets each value it reads.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, called in this process.</summary>
public class RuleTests
{
	/// <summary>
	/// Optionally saves one best score under score0, then resets ScoreSystem so that its next load
	/// sees only that score.
	/// </summary>
	static void FreshScores(string prefs)
	{
		PlayerPrefs.path = null;
		if (prefs != null) PlayerPrefs.SetInt("score0", int.Parse(prefs));
		GameRun.Reset(typeof(ScoreSystem), "highscores", "achievements", "highscoresLoaded", "achievementsLoaded");
	}

	[Fact]
	public void InsertRecordKeepsOnlyABetterScoreAndNeedsLoading()
	{
		FreshScores("500");
		int placement;
		// Before loading, even 900, above the saved 500, is refused with placement -1.
		Assert.False(ScoreSystem.InsertRecord(900, out placement));
		Assert.Equal(-1, placement);

		ScoreSystem.LoadHighscores();
		// An equal 500 is no record; only the higher 900 is placed, at 0.
		Assert.False(ScoreSystem.InsertRecord(500, out placement));
		Assert.Equal(-1, placement);
		Assert.True(ScoreSystem.InsertRecord(900, out placement));
		Assert.Equal(0, placement);
		Assert.Equal(900, ScoreSystem.GetTopScore());
	}

	[Fact]
	public void SettingsFirstRunWritesDefaultsAndTheNextRunReadsThemBack()
	{
		// A deleted temp file gives a prefs path with nothing saved, so Load runs as a first
		// execution.
		PlayerPrefs.path = System.IO.Path.GetTempFileName();
		System.IO.File.Delete(PlayerPrefs.path);
		GameRun.Reset(typeof(GameSettings), "settingsLoaded");
		GameSettings.Load();
		Assert.True(GameSettings.firstExecution);
		Assert.Equal(1, PlayerPrefs.GetInt("saved"));
		Assert.False(GameSettings.InvertedAxis());

		GameSettings.InvertAxis();
		GameSettings.PreferredInput = InputTypes.TOUCHPAD;
		GameSettings.Save();
		// Because SetDefault runs before this Load, the inverted axis and TOUCHPAD can only come
		// from the saved file.
		PlayerPrefs.path = PlayerPrefs.path;
		GameRun.Reset(typeof(GameSettings), "settingsLoaded");
		GameSettings.SetDefault();
		GameSettings.Load();
		Assert.True(GameSettings.InvertedAxis());
		Assert.Equal(InputTypes.TOUCHPAD, GameSettings.PreferredInput);
		Assert.True(GameSettings.touchControls);
	}

	[Fact]
	public void StringsComeInTheChosenLanguageAndAnUnknownIdIsNamed()
	{
		GameRun.Reset(typeof(LocalizationSystem), "strings");
		Assert.Equal("NO STRINGS LOADED", LocalizationSystem.GetString("PLAY"));
		LocalizationSystem.SetLanguage(SupportedLanguages.ENG);
		LocalizationSystem.LoadStrings("strings");
		// The lowercase id play finds the English PLAY, and an id with no entry returns a message
		// naming it.
		Assert.Equal("PLAY", LocalizationSystem.GetString("play"));
		Assert.Equal("id 'NOPE' NOT FOUND", LocalizationSystem.GetString("NOPE"));
		LocalizationSystem.SetLanguage(SupportedLanguages.ITA);
		LocalizationSystem.LoadStrings("strings");
		Assert.Equal("GIOCA", LocalizationSystem.GetString("PLAY"));
	}

	[Fact]
	public void AccelerometerReadsFromTheCalibratedRestScaledAndWithADeadZone()
	{
		// Rest is calibrated at (0, -0.6, -0.8). From there, an x of 0.2 times sensibility 3 reads
		// about 0.6, and an x of 0.02 stays inside the 0.1 dead zone, so it reads 0.
		Accelerometer.SetSensibility(3f, 2.5f, 3f);
		Accelerometer.SetDeadZone(0.1f, 0.1f, 0.1f);
		Input.acceleration = new Vector3(0, -0.6f, -0.8f);
		Accelerometer.SetCurrentValueAsZero(true, true, true);
		Assert.Equal(0f, Accelerometer.GetAcceleration().y, 3);

		Input.acceleration = new Vector3(0.2f, -0.6f, -0.77f);
		Vector3 a = Accelerometer.GetAcceleration();
		Assert.InRange(a.x, 0.5f, 0.7f);
		Assert.Equal(0f, a.y);

		Input.acceleration = new Vector3(0.02f, -0.6f, -0.8f);
		Assert.Equal(0f, Accelerometer.GetAcceleration().x);
		Input.acceleration = new Vector3(0, 0, -1);
	}
}
