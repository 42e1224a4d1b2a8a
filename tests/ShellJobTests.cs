/*
 * Runs the program on newline-separated command scripts through GameRun. The tests check its
 * printed output, the screens captured by each screen command (counted from zero, in order), the
 * saved prefs or a written file. The pad test instead advances the engine itself and sets the
 * pad's state arrays directly.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The shell's calls, the screenshot, the store page, pads, touch and sound.</summary>
public class ShellJobTests
{
	const string Wait = "seconds 0.5\n";

	[Fact]
	public void TheShellsSnapSettingsSuspendAndMusicControlReachTheMenusAndTheGame()
	{
		// In the snapped view the menu shows a gui box, pauses sound and keeps the same time
		// across screens 0 and 1. fill undoes both, and settings opens the MUSIC screen.
		GameRun menu = new GameRun(GameRun.ToMainMenu + "snap\nseconds 1\nscreen\nseconds 1\nscreen\nfill\nseconds 0.5\nscreen\nsettings\n" + Wait + "screen\n"
			+ "musiccontrol true\nsuspend\n", prefs: GameRun.Played);
		Assert.Contains("gui box:", menu.Screen(0));
		Assert.Contains("(paused)", menu.Screen(0));
		Assert.Equal(Regex.Match(menu.Screen(0), "time [\\d.]+").Value, Regex.Match(menu.Screen(1), "time [\\d.]+").Value);
		Assert.DoesNotContain("gui box", menu.Screen(2));
		Assert.DoesNotContain("(paused)", menu.Screen(2));
		Assert.Contains("text MUSIC", menu.Screen(3));
		Assert.Contains("musicVolume\t0", menu.Prefs);

		// In play, snap shows the box without the pause menu, while settings and suspend each open
		// the menu with RESUME. suspend also saves, and RESTART loads stage1 a second time.
		GameRun game = new GameRun(GameRun.ToPlay + "seconds 1\nsnap\nseconds 1\nscreen\nfill\nseconds 1\nscreen\nsettings\nseconds 1\nscreen\nclick RESUME\n" + Wait
			+ "suspend\nseconds 1\nscreen\nclick RESTART\nseconds 3\n", prefs: GameRun.Played);
		Assert.Contains("gui box:", game.Screen(0));
		Assert.DoesNotContain("RESUME", game.Screen(0));
		Assert.Contains("pause button", game.Screen(1));
		Assert.DoesNotContain("(paused)", game.Screen(1));
		Assert.Contains("text RESUME", game.Screen(2));
		Assert.Contains("text RESUME", game.Screen(3));
		Assert.Contains("saved\t1", game.Prefs);
		Assert.Equal(2, Regex.Matches(game.Output, "level loaded: stage1").Count);
	}

	[Fact]
	public void TheScreenshotIsA128By128Png()
	{
		GameRun run = new GameRun(GameRun.ToMainMenu + "screenshot shot.png\n");
		byte[] png = File.ReadAllBytes(Path.Combine(run.Folder, "shot.png"));
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[0..8]);
		Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
		Assert.Equal(128, png[18] << 8 | png[19]);
		Assert.Equal(128, png[22] << 8 | png[23]);
		// With a single IDAT chunk, its data length is the file length less the 8-byte signature,
		// the 25-byte IHDR chunk, IEND's 12 bytes and IDAT's own 12 bytes of length, type and CRC.
		// That data starts at 8 + 25 + 8.
		int idat = png.Length - 12 - 12 - 25 - 8;
		using (ZLibStream z = new ZLibStream(new MemoryStream(png, 8 + 25 + 8, idat), CompressionMode.Decompress))
		{
			MemoryStream rows = new MemoryStream();
			z.CopyTo(rows);
			// There are 128 rows, each of one filter byte plus 3 bytes per pixel: 128 × 385 =
			// 49280.
			Assert.Equal(128 * (1 + 3 * 128), rows.Length);
		}
	}

	[Fact]
	public void TheStoreCommandOpensTheStoreAddress()
	{
		GameRun run = new GameRun("frames 1\nstore\n");
		Assert.Contains("open url: market://details?id=", run.Output);
	}

	[Fact]
	public void TheGreenThrottlePadIsMappedAndWithoutAPadKeysAndAxesSteerTheVirtualPad()
	{
		GameRun.InProcess("splash");
		Engine.Frame();
		GreenThrottle pad = GreenThrottle.Instance;
		Assert.False(GreenThrottleInterface.ControllerConnected(0));
		pad.connectedState[0] = true;
		// As the asserts show, [1,0,0] reads as Fire1 pressed this frame but not held, and [0,0,1]
		// as Back held, both on pad 0.
		pad.buttonState[1, 0, 0] = true;
		pad.buttonState[0, 0, 1] = true;
		// The finally clears these entries of the shared GreenThrottle instance even when an
		// assert fails.
		try
		{
			Assert.True(GreenThrottleInterface.ControllerConnected(0));
			Assert.True(GreenThrottleInterface.GetButtonDown("Fire1", 0));
			Assert.False(GreenThrottleInterface.GetButton("Fire1", 0));
			Assert.True(GreenThrottleInterface.GetButton("Back", 0));
			Assert.False(GreenThrottleInterface.GetButton("Jump", 0));
		}
		finally { pad.connectedState[0] = pad.buttonState[1, 0, 0] = pad.buttonState[0, 0, 1] = false; }

		// With no pad connected, axis values 3 and 4 reach the virtual left stick scaled to length
		// 1, as (0.6, 0.8).
		Commands.Run("axis Horizontal 3");
		Commands.Run("axis Vertical 4");
		Commands.Run("hold Fire1");
		Commands.Run("frames 1");
		Assert.Equal(0.6f, VirtualPad.singleton.leftStick.x, 3);
		Assert.Equal(0.8f, VirtualPad.singleton.leftStick.y, 3);
		Assert.True(VirtualPad.singleton.fireButton);
	}

	[Fact]
	public void ATouchPressesA3DButtonADragSpinsTheTitleAndTheDecorMoves()
	{
		// The first touch and its drags turn the title away from zero. The ring rotation, stripe
		// offset and lights texture change between the two show blocks, and the touch at 682, 456
		// opens the MUSIC screen.
		GameRun run = new GameRun("seconds 10\nshow title\nshow decor ring\nshow decor stripes\nshow decor lights\ntouch 683 300 Began\ntouch 700 300 Moved\ntouch 760 320 Moved\n"
			+ "frames 10\nshow title\nshow decor ring\nshow decor stripes\nshow decor lights\nseconds 2\ntouch 682 456 Began\n" + Wait + "screen\n");
		MatchCollection title = Regex.Matches(run.Output, @"title: position \(0.0, 1.0, 3.0\), rotation (\(.*?\))");
		Assert.Equal("(0.0, 0.0, 0.0)", title[0].Groups[1].Value);
		Assert.NotEqual("(0.0, 0.0, 0.0)", title[1].Groups[1].Value);
		MatchCollection ring = Regex.Matches(run.Output, @"decor ring: .*rotation (\(.*?\))");
		Assert.NotEqual(ring[0].Groups[1].Value, ring[1].Groups[1].Value);
		MatchCollection stripes = Regex.Matches(run.Output, @"texture offset (\(.*?\))");
		Assert.NotEqual(stripes[0].Groups[1].Value, stripes[1].Groups[1].Value);
		Assert.Contains("texture lights 1", run.Output);
		Assert.Contains("texture lights 2", run.Output);
		Assert.Contains("text MUSIC", run.Screen(0));
	}

	[Fact]
	public void MusicPlaysAtTheMusicVolumeSoundsAtTheirsTimesTheSoundVolumeAndLeavingFadesOut()
	{
		// Back before Fire1 starts play leaves the stage, and the music falls from 0.50 to 0.33 in
		// 20 frames. The shot's 0.30 is its own volume times the sound volume of 0.5, and Back
		// during play pauses the music at 0.50.
		GameRun run = new GameRun(GameRun.ToMainMenu + "screen\nclick PLAY\nseconds 6\nscreen\npress Back\nframes 20\nscreen\nseconds 4\n"
			+ "press Fire1\nseconds 2\nclick PLAY\nseconds 6\npress Fire1\nhold Fire1\nframes 3\nscreen\nrelease Fire1\npress Back\nseconds 1\nscreen\n",
			prefs: "saved\t1\nmusicVolume\t0.5\nsoundVolume\t0.5\n");
		Assert.Contains("playing menu music at volume 0.50", run.Screen(0));
		Assert.Contains("playing game music at volume 0.50", run.Screen(1));
		Assert.Contains("playing game music at volume 0.33", run.Screen(2));
		Assert.Contains("playing shot at volume 0.30", run.Screen(3));
		Assert.Contains("playing game music at volume 0.50 (paused)", run.Screen(4));
	}
}
