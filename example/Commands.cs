// The example's commands: run frames, feed input, play the shell's calls, and print what shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// Parses with the invariant culture, so "0.5" reads as one half whatever the machine's culture
	/// is; a malformed number throws FormatException, which is passed up to Run's caller.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// The first word picks the command and the later words are its arguments. A missing argument
	/// throws IndexOutOfRangeException when w[1], w[2] or w[3] is read, and a line with no words
	/// throws at w[0].
	/// </summary>
	public static void Run(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Everything after the command word, trimmed, with its inner spaces kept, so click labels,
		// object names and screenshot paths may contain spaces.
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "frames": Frames(int.Parse(w[1])); break;
			// Seconds become a whole number of frames of Time.frameTime each, rounded to the
			// nearest frame: with a frame time of 0.02, "seconds 1.5" gives Round(75) = 75 frames.
			case "seconds": Frames((int)Math.Round(F(w[1]) / Time.frameTime)); break;
			// A press is followed by one frame so the game can see it; hold, release, axis and
			// tilt only change the input state and run no frame.
			case "press": Input.Press(w[1]); Frames(1); break;
			case "hold": Input.Hold(w[1]); break;
			case "release": Input.Release(w[1]); break;
			case "axis": Input.SetAxis(w[1], F(w[2])); break;
			case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
			case "touch":
				// The phase must name a TouchPhase member as written, for example "Began", or
				// Enum.Parse throws; one frame then runs so the touch is processed.
				Input.AddTouch(new Vector2(F(w[1]), F(w[2])), (TouchPhase)Enum.Parse(typeof(TouchPhase), w[3]));
				Frames(1);
				break;
			case "click": Click(rest); break;
			case "screen": Screen(); break;
			case "show": Show(rest); break;
			// Shell events go through Game, so their exceptions are handled by
			// HandleFastCallException and do not reach the command loop's "error:" output.
			case "snap": Game(() => W8_Handler.CurrentSizeChanged(W8_AppView.SNAPPED)); break;
			case "fill": Game(() => W8_Handler.CurrentSizeChanged(W8_AppView.FILLED)); break;
			case "settings": Game(W8_Handler.SettingsRequest); break;
			case "musiccontrol": Game(() => W8_Handler.GameHasMusicControl = bool.Parse(w[1])); break;
			// Sends OnApplicationPause(true) to all objects through Engine.SendToAll and runs no
			// frame.
			case "suspend": Engine.SendToAll("OnApplicationPause", true); break;
			case "screenshot":
				Game(() => File.WriteAllBytes(rest, GameGlobals.GetScreenshot()));
				Console.WriteLine("screenshot written: " + rest);
				break;
			case "store": Game(GameGlobals.OpenInGooglePlay); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>
	/// Stops as soon as a quit is requested, so a long "frames" or "seconds" command ends early and
	/// no frame runs after the quit.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
	}

	// A call into the game's code from the shell: its exception is reported as the engine does.
	static void Game(Action call)
	{
		try { call(); }
		catch (Exception e) { MonoBehaviour.HandleFastCallException(e); }
	}

	/// <summary>
	/// Yields only text meshes that also have an enabled Renderer and non-empty text, so a TextMesh
	/// without a Renderer counts as hidden. Engine.Objects is walked again each time the sequence
	/// is enumerated.
	/// </summary>
	static IEnumerable<TextMesh> VisibleTexts()
	{
		foreach (GameObject go in Engine.Objects)
		{
			TextMesh t = go.GetComponent<TextMesh>();
			Renderer r = go.GetComponent<Renderer>();
			if (t != null && r != null && r.enabled && t.text.Length > 0) yield return t;
		}
	}

	static Vector3 Point(Transform t)
	{
		Camera cam = Camera.main;
		// Without a main camera every text maps to (-1, -1), so screen lists texts at that point
		// and a click on one is sent there.
		return cam == null ? new Vector3(-1, -1, 0) : cam.WorldToScreenPoint(t.position);
	}

	static void Click(string label)
	{
		// The match is exact and case-sensitive, and when two shown texts carry the same label the
		// first in Engine.Objects order wins. 3D texts are tried before GUI buttons, which are
		// found through their "button: " entry in GUI.drawn and clicked by setting GUI.click. One
		// frame runs only when something was clicked.
		TextMesh text = VisibleTexts().FirstOrDefault(t => t.text == label);
		if (text != null) Input.Click(Point(text.transform));
		else if (GUI.drawn.Contains("button: " + label)) GUI.click = label;
		else { Console.WriteLine("nothing shows " + label); return; }
		Frames(1);
	}

	static void Screen()
	{
		// Time is printed with two decimals; text positions are screen points cut to whole pixels
		// by the int casts.
		Console.WriteLine("level " + Application.loadedLevelName + ", time " + Time.timeSinceLevelLoad.ToString("F2") + " s, frame " + Time.frameCount);
		foreach (TextMesh t in VisibleTexts())
		{
			Vector3 p = Point(t.transform);
			Console.WriteLine("  text " + t.name + ": " + t.text + " @ " + (int)p.x + " " + (int)p.y);
		}
		foreach (GameObject go in Engine.Objects)
		{
			GUIText gt = go.GetComponent<GUIText>();
			if (gt != null && gt.enabled && gt.text.Length > 0) Console.WriteLine("  gui text " + go.name + ": " + gt.text);
			GUITexture tex = go.GetComponent<GUITexture>();
			if (tex != null && tex.enabled) Console.WriteLine("  gui texture " + go.name + ", alpha " + tex.color.a.ToString("F2"));
			foreach (AudioSource a in go.GetComponents<AudioSource>())
			{
				// The printed volume is the source's volume times the listener's: 0.5 at a
				// listener volume of 0.8 prints 0.40.
				if (a.isPlaying) Console.WriteLine("  playing " + a.clip.name + " at volume " + (a.volume * AudioListener.volume).ToString("F2") + (AudioListener.pause ? " (paused)" : ""));
			}
		}
		foreach (string d in GUI.drawn) Console.WriteLine("  gui " + d);
	}

	static void Show(string name)
	{
		// Only the first object with that exact name is shown; later objects with the same name
		// are never reached.
		GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name);
		if (go == null) { Console.WriteLine("no object " + name); return; }
		Renderer r = go.GetComponent<Renderer>();
		// The renderer part lists the enabled state, then the texture name only when a texture is
		// set, and the offset only when it is not zero. Objects built by Levels.Visual always get
		// a material.
		Console.WriteLine(name + ": position " + go.transform.position + ", rotation " + go.transform.eulerAngles + ", scale " + go.transform.localScale
			+ (r == null ? "" : ", renders " + r.enabled + (r.sharedMaterial.mainTexture == null ? "" : ", texture " + r.sharedMaterial.mainTexture.name) + (r.sharedMaterial.mainTextureOffset == Vector2.zero ? "" : ", texture offset " + r.sharedMaterial.mainTextureOffset)));
	}
}
