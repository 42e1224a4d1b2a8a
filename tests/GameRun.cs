using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example program as a child process with a command script, in a folder of its own.</summary>
public class GameRun
{
	public readonly string Output;
	public readonly string Folder;

	public GameRun(string script, string lang = "en_US.UTF-8", string prefs = null)
	{
		Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		if (prefs != null) File.WriteAllText(Path.Combine(Folder, "game.prefs"), prefs);
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"")
		{
			WorkingDirectory = Folder,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		start.Environment["LANG"] = lang;
		using (Process p = Process.Start(start))
		{
			p.StandardInput.Write(script.Replace("\t", ""));
			p.StandardInput.Close();
			Output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
		}
		Assert.DoesNotContain("script exception", Output);
		Assert.DoesNotContain("nothing shows", Output);
	}

	public string Prefs { get { string f = Path.Combine(Folder, "game.prefs"); return File.Exists(f) ? File.ReadAllText(f) : ""; } }

	/// <summary>What the script's Nth "screen" command printed (from 0).</summary>
	public string Screen(int n)
	{
		string[] parts = Output.Split("> screen\n");
		return Regex.Split(parts[n + 1], "\n> ")[0];
	}

	/// <summary>Reaches the main menu: the splash, the fade-in, Fire1, the title swinging away.</summary>
	public const string ToMainMenu = "seconds 10\npress Fire1\nseconds 2\n";

	/// <summary>Settings saved by an earlier run, so PLAY goes straight to the game.</summary>
	public const string Played = "saved\t1\nmusicVolume\t1\nsoundVolume\t1\n";

	/// <summary>From the start to playing stage1: PLAY, the fades, the intro, Fire1.</summary>
	public const string ToPlay = ToMainMenu + "click PLAY\nseconds 6\npress Fire1\n";

	/// <summary>The game in this process, with the example's levels, from the main menu level.</summary>
	public static void InProcess(string level)
	{
		Engine.Reset();
		Shell.Connect();
		PlayerPrefs.path = null;
		Reset(typeof(GameGlobals), "stringsLoaded", "settingsLoaded");
		Reset(typeof(GameSettings), "settingsLoaded");
		Reset(typeof(ScoreSystem), "highscores", "achievements", "highscoresLoaded", "achievementsLoaded");
		Levels.Register();
		Engine.Out = Console.Out;
		Engine.LoadLevel(level);
	}

	/// <summary>stage1 in this process, playing.</summary>
	public static void Stage()
	{
		InProcess("splash");
		Engine.LoadLevel("stage1");
		Frames(2.5f);
		Commands.Run("press Fire1");
	}

	public static GameObject Named(string name)
	{
		foreach (GameObject go in Engine.Objects) if (go.name == name) return go;
		return null;
	}

	public static void Frames(float seconds) { Commands.Run("seconds " + seconds); }

	/// <summary>Resets a class's private static state, as a new run of the program has it.</summary>
	public static void Reset(Type type, params string[] fields)
	{
		foreach (string f in fields)
		{
			FieldInfo field = type.GetField(f, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
	}
}
