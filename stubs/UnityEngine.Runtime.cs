// Stand-in for the Unity engine (UnityEngine): time, input fed by the host, the screen, the
// application, PlayerPrefs in a text file, Resources from text files, and GUI for OnGUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public const float frameTime = 1f / 60f;
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = frameTime * timeScale;
			realtimeSinceStartup += frameTime;
			timeSinceLevelLoad += deltaTime;
			time += deltaTime;
			if (!AudioListener.pause) AudioListener.clock += frameTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), pressOnce = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touchList = new List<Touch>();
		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static Vector3 mousePosition;
		internal static bool mouseDown;

		// Host side: a press is down for one frame; hold keeps it down until release.
		public static void Press(string button) { down.Add(button); pressOnce.Add(button); }
		public static void Hold(string button) { if (held.Add(button)) down.Add(button); }
		public static void Release(string button) { held.Remove(button); }
		public static void SetAxis(string axis, float value) { axes[axis] = value; }
		// The first touch also plays the mouse, as the engine simulates it: its button is Fire1.
		public static void AddTouch(Vector2 position, TouchPhase phase)
		{
			touchList.Add(new Touch { position = position, phase = phase });
			if (touchList.Count > 1) return;
			mousePosition = position;
			if (phase == TouchPhase.Began) { mouseDown = true; down.Add("Fire1"); }
			if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled) pressOnce.Add("Fire1");
		}
		/// <summary>The mouse goes to the point and its button (Fire1) goes down for one frame.</summary>
		public static void Click(Vector3 screenPoint)
		{
			mousePosition = screenPoint;
			mouseDown = true;
			Press("Fire1");
		}

		internal static void Reset()
		{
			held.Clear();
			axes.Clear();
			acceleration = new Vector3(0, 0, -1);
			EndFrame();
		}

		internal static void EndFrame()
		{
			down.Clear();
			pressOnce.Clear();
			touchList.Clear();
			mouseDown = false;
		}

		public static bool GetButton(string name) { return held.Contains(name) || pressOnce.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width = 1366, height = 768;
		public static float dpi = 96;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
		public static ScreenOrientation orientation;
		public static bool showCursor = true;
	}

	public enum SystemLanguage { English, Italian }

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool runInBackground;
		public static string loadedLevelName { get; internal set; }

		// The level loads at the end of the frame.
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void Quit() { Engine.QuitRequested = true; Engine.Out.WriteLine("quitting"); }
		public static void OpenURL(string url) { Engine.Out.WriteLine("open url: " + url); }
	}

	/// <summary>Kept in a plain text file, a line a key: key, type and value, tab-separated.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		/// <summary>Host side: the file to read and write; null keeps the values in memory only.</summary>
		public static string path { get { return file; } set { file = value; values = null; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (file != null && File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] parts = line.Split('\t');
						if (parts.Length == 2) values[parts[0]] = parts[1];
					}
				}
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key) { string v; return Values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

		public static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values) lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public static class Resources
	{
		/// <summary>Resources/NAME.txt beside the program, as a TextAsset; null when missing.</summary>
		public static Object Load(string name)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = name, text = File.ReadAllText(file) };
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class GUI
	{
		/// <summary>What OnGUI drew in the last frame, for the host to show.</summary>
		public static readonly List<string> drawn = new List<string>();
		/// <summary>Host side: the label of the button to press in the next OnGUI pass.</summary>
		public static string click;
		static readonly List<string> drawing = new List<string>();

		public static void Box(Rect position, string text) { drawing.Add("box: " + text); }

		public static bool Button(Rect position, string text)
		{
			drawing.Add("button: " + text);
			if (click != text) return false;
			click = null;
			return true;
		}

		internal static void Begin() { drawing.Clear(); }
		internal static void End()
		{
			drawn.Clear();
			drawn.AddRange(drawing);
		}
	}
}

namespace UnityEngine.Serialization
{
	// Values written are read back in the same order.
	public class SerializedStateWriter
	{
		public static readonly SerializedStateWriter Instance = new SerializedStateWriter();
		internal readonly Queue<object> values = new Queue<object>();
		public void WriteUnityEngineObject(object value) { values.Enqueue(value); }
		public void WriteString(string value) { values.Enqueue(value); }
		public void WriteBoolean(bool value) { values.Enqueue(value); }
		public void WriteInt32(int value) { values.Enqueue(value); }
		public void WriteSingle(float value) { values.Enqueue(value); }
		public void Align() { }
	}

	public class SerializedStateReader
	{
		public static readonly SerializedStateReader Instance = new SerializedStateReader();
		object Next() { return SerializedStateWriter.Instance.values.Dequeue(); }
		public object ReadUnityEngineObject() { return Next(); }
		public string ReadString() { return (string)Next(); }
		public bool ReadBoolean() { return (bool)Next(); }
		public int ReadInt32() { return (int)Next(); }
		public float ReadSingle() { return (float)Next(); }
		public void Align() { }
	}

	public class PPtrRemapper
	{
		public static readonly PPtrRemapper Instance = new PPtrRemapper();
		/// <summary>Host side: each old instance and its replacement.</summary>
		public readonly Dictionary<object, object> replacements = new Dictionary<object, object>();
		public object GetNewInstanceToReplaceOldInstance(object old)
		{
			object replacement;
			return old != null && replacements.TryGetValue(old, out replacement) ? replacement : old;
		}
	}
}
