// Stand-in for the Unity engine (UnityEngine): the player loop, level loading and the host's side
// (register and load levels, run a frame, read what exists).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool building;
		internal static string levelToLoad;

		/// <summary>Where script exceptions, URLs and other engine notes are printed.</summary>
		public static TextWriter Out = Console.Out;
		public static int ExceptionCount;
		public static bool QuitRequested;

		public static IEnumerable<GameObject> Objects { get { return objects.FindAll(o => !o.destroyed && !o.inert); } }

		public static void RegisterLevel(string name, Action builder) { levels[name] = builder; }

		/// <summary>Marks an object tree as a prefab: it gets no messages and no collisions.</summary>
		public static void Prefab(GameObject go) { foreach (GameObject o in go.Tree()) o.inert = true; }

		/// <summary>Destroys every object, those kept across levels too, as a new run starts.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			Clean();
			pendingDestroy.Clear();
			levelToLoad = null;
			QuitRequested = false;
			Time.timeScale = AudioListener.volume = 1;
			AudioListener.pause = false;
			Input.Reset();
			Random.seed = 1;
		}

		/// <summary>Loads a level at once (the start); scripts load theirs at the end of a frame.</summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && !go.transform.Root.gameObject.keep) DestroyNow(go);
			}
			Clean();
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevelName = name;
			Out.WriteLine("level loaded: " + name);
			building = true;
			try { levels[name](); }
			finally { building = false; }
			FlushAwake();
		}

		internal static void Register(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.Bind();
				behaviours.Add(mb);
			}
			if (c is Collider) colliders.Add((Collider)c);
			pendingAwake.Add(c);
			if (!building) FlushAwake();
		}

		internal static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Component c = pendingAwake[0];
				pendingAwake.RemoveAt(0);
				if (c.destroyed || c.gameObject.inert) continue;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.awoken)
				{
					mb.awoken = true;
					Call(mb.awake);
				}
				AudioSource source = c as AudioSource;
				if (source != null && source.playOnAwake) source.Play();
			}
		}

		static bool Live(MonoBehaviour mb) { return mb.awoken && !mb.destroyed && !mb.gameObject.inert; }

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			Time.Advance();
			if (Input.mouseDown)
			{
				Camera cam = Camera.main;
				RaycastHit hit;
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) Send(hit.collider.gameObject, "OnMouseDown", null);
			}
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
			{
				if (Live(mb) && mb.enabled && !mb.started)
				{
					mb.started = true;
					Call(mb.start);
				}
			}
			foreach (MonoBehaviour mb in list) if (Live(mb) && mb.enabled && mb.started) Call(mb.update);
			// Trigger checks run once per rendered frame, after every Update. Unity instead steps
			// physics on its fixed timestep before Update, and no FixedUpdate is called here.
			Physics.Step();
			foreach (MonoBehaviour mb in list) if (Live(mb) && mb.enabled && mb.started) Call(mb.lateUpdate);
			GUI.Begin();
			foreach (MonoBehaviour mb in list) if (Live(mb) && mb.enabled && mb.started) Call(mb.onGUI);
			GUI.End();
			Input.EndFrame();
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			Clean();
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadLevel(name);
			}
		}

		/// <summary>Sends a message to every live script, as the engine does for OnApplicationPause.</summary>
		public static void SendToAll(string message, object arg)
		{
			foreach (GameObject go in Objects) Send(go, message, arg);
		}

		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Find(c.GetType(), message);
				if (m == null) continue;
				try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
				catch (TargetInvocationException e) { Report(e.InnerException); }
			}
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				}
			}
			return methods[key] = found;
		}

		// A class that overrides a UnityFastInvoke_ member is called through it, as the built
		// player does; otherwise the message method itself is called.
		internal static Action Message(MonoBehaviour mb, string name, string fastName)
		{
			if (fastName != null)
			{
				MethodInfo fast = mb.GetType().GetMethod(fastName);
				if (fast.DeclaringType != typeof(MonoBehaviour)) return (Action)Delegate.CreateDelegate(typeof(Action), mb, fast);
			}
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return null;
			return (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
		}

		static void Call(Action a)
		{
			if (a == null) return;
			try { a(); }
			catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			ExceptionCount++;
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Out.WriteLine("script exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		}

		static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			if (ReferenceEquals(go, null))
			{
				o.destroyed = true;
				Component c = o as Component;
				if (!ReferenceEquals(c, null)) c.gameObject.components.Remove(c);
				return;
			}
			if (go.destroyed) return;
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			foreach (GameObject child in new List<GameObject>(go.Tree()))
			{
				child.destroyed = true;
				foreach (Component c in child.components) c.destroyed = true;
			}
		}

		static void Clean()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
		}
	}
}
