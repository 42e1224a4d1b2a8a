// The host's part: plays the engine loading the levels and the Windows 8 shell, and runs frames
// from commands read one a line from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Shell.Connect();
		Levels.Register();
		Engine.LoadLevel("splash");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Commands.Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}
}

// The Windows 8 shell: the store answers unpaid, message boxes and store pages are printed.
public static class Shell
{
	public static void Connect()
	{
		W8_Handler.isTrial = true;
		string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
		Application.systemLanguage = lang.StartsWith("it") ? SystemLanguage.Italian : SystemLanguage.English;
		PlayerPrefs.path = Path.GetFullPath("game.prefs");
		W8_Handler.SystemMessageBoxOKMethod = (message, caption) => Box("ok", message, caption);
		W8_Handler.SystemMessageBoxBuyCancel = (message, caption) => Box("buy/cancel", message, caption);
		W8_Handler.SystemMessageBoxRate = (message, caption) => Box("rate", message, caption);
		W8_Handler.ShowMarketplaceDelegate = () => Console.WriteLine("store page opens; the game stays unpaid (trial)");
		W8_Handler.ShowRatingPageDelegate = () => Console.WriteLine("rating page opens");
		W8_Handler.ScoreChangedDelegate = () => Console.WriteLine("best score: " + ScoreSystem.GetTopScore());
	}

	static void Box(string kind, string message, string caption)
	{
		Console.WriteLine("message box (" + kind + ") " + caption + ": " + message);
	}
}
