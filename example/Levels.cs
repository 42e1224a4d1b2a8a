// The levels, built in code with the game's classes and wired as the scenes would hold them. Art
// is blank placeholders: blank textures with a size, silent clips with a length.
using System;
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// Used both as object layers and, shifted, as the masks given to the scene and menu managers.
	/// </summary>
	const int guiLayer = 8, enemyLayer = 9;

	/// <summary>
	/// Each level is registered under its name with the method that builds it.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterLevel("splash", Splash);
		Engine.RegisterLevel("main", MainLevel);
		Engine.RegisterLevel("stage1", Stage1);
	}

	/// <summary>
	/// The position is set before the parent is assigned; with no parent the object stays at the
	/// top level.
	/// </summary>
	static GameObject Obj(string name, float x, float y, float z, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Each call creates a new Material named after the object, with no texture unless one is
	/// passed; the visible flag sets only the renderer's enabled state.
	/// </summary>
	static Renderer Visual(GameObject go, bool visible, Texture texture = null)
	{
		Renderer r = go.AddComponent<Renderer>();
		r.enabled = visible;
		r.sharedMaterial = new Material(go.name) { mainTexture = texture };
		return r;
	}

	/// <summary>
	/// A blank 64 by 64 texture that carries only its name.
	/// </summary>
	static Texture2D Tex(string name) { return new Texture2D(64, 64) { name = name }; }

	/// <summary>
	/// The sphere collider is added before T; trigger chooses between an overlap volume and a solid
	/// one, and T is returned for the caller to configure.
	/// </summary>
	static T Collide<T>(GameObject go, float radius, bool trigger) where T : Component
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Each call makes its own source prefab and a new clip named after the sound, so "click" built
	/// for two levels gives two separate sounds.
	/// </summary>
	static GameSound Sound(string name, float length, int sources = 2, float volume = 1)
	{
		GameObject prefab = Obj(name + " source", 0, 0, 0);
		prefab.AddComponent<AudioSource>();
		Engine.Prefab(prefab);
		return new GameSound { audioSourcePrefab = prefab.GetComponent<AudioSource>(), maxSources = sources, clip = new AudioClip(name, length), volume = volume };
	}

	static FadeScreen Fade()
	{
		GameObject go = Obj("fade", 0.5f, 0.5f, 0);
		// The fade texture starts disabled and the fade colour is black.
		FadeScreen fade = go.AddComponent<FadeScreen>();
		fade.fadeTexture = go.AddComponent<GUITexture>();
		fade.fadeTexture.enabled = false;
		fade.fadeColor = Color.black;
		return fade;
	}

	/// <summary>
	/// Tagged "MainCamera", the tag Unity's Camera.main looks for; Commands.Point relies on
	/// Camera.main.
	/// </summary>
	static Camera MainCamera(float z)
	{
		GameObject go = Obj("Main Camera", 0, 0, z);
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	// A 3D text item, hidden as the scene holds it until its menu shows it.
	static T Item<T>(string id, Transform parent, float x, float y) where T : MenuItem3D
	{
		// Each item is on the GUI layer with a TextMesh, a hidden renderer and a disabled sphere
		// collider; the object is named by the id, which Find later matches.
		GameObject go = Obj(id, x, y, 0, parent);
		go.layer = guiLayer;
		go.AddComponent<TextMesh>();
		Visual(go, false);
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.enabled = false;
		T item = go.AddComponent<T>();
		// Button3D and CheckBox3D are checked separately. A button gets its text id and is
		// disabled; a check box gets its text id, a hidden background 2 to its left and its check
		// and uncheck textures. Other item types get only the shared parts.
		Button3D button = item as Button3D;
		if (button != null)
		{
			button.text_ID = id;
			button.enabled = false;
		}
		CheckBox3D box = item as CheckBox3D;
		if (box != null)
		{
			box.text_ID = id;
			box.background = Obj(id + " box", x - 2, y, 0, parent).transform;
			Visual(box.background.gameObject, false);
			box.checkTexture = Tex("checked");
			box.uncheckTexture = Tex("unchecked");
		}
		return item;
	}

	static Button3D Button(string id, Transform parent, float x, float y) { return Item<Button3D>(id, parent, x, y); }
	static CheckBox3D Check(string id, Transform parent, float x, float y) { return Item<CheckBox3D>(id, parent, x, y); }

	// A menu, disabled until it is shown; its items stand in a column.
	static T Menu<T>(string name, params string[] ids) where T : Menu3D { return Menu<T>(name, 3.5f, ids); }

	/// <summary>
	/// Items go down from top in steps of 1.2: the default top of 3.5 gives y 3.5, 2.3, 1.1, -0.1
	/// and so on.
	/// </summary>
	static T Menu<T>(string name, float top, params string[] ids) where T : Menu3D
	{
		GameObject go = Obj(name, 0, 0, 0);
		T menu = go.AddComponent<T>();
		menu.enabled = false;
		menu.items = new MenuItem3D[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			// TrimStart removes every leading '?', so the item's name and text id never carry it.
			string id = ids[i].TrimStart('?');
			float y = top - 1.2f * i;
			menu.items[i] = ids[i].StartsWith("?") ? (MenuItem3D)Check(id, go.transform, 0, y) : Button(id, go.transform, 0, y);
		}
		return menu;
	}

	/// <summary>
	/// Matches the item's object name, which is its id without '?'. With no match the result is
	/// null; an item of another type makes the cast throw InvalidCastException.
	/// </summary>
	static T Find<T>(Menu3D menu, string id) where T : MenuItem3D
	{
		return (T)Array.Find(menu.items, i => i.name == id);
	}

	static void Splash()
	{
		MainCamera(-10);
		FadeScreen fade = Fade();
		// The logo is a GUITexture at (0.5, 0.5) with a "logo" texture.
		Obj("logo", 0.5f, 0.5f, 0).AddComponent<GUITexture>().texture = Tex("logo");
		SplashScreenScene splash = Obj("splash", 0, 0, 0).AddComponent<SplashScreenScene>();
		splash.fadeScreen = fade;
		Obj("Virtual Pad", 0, 0, 0).AddComponent<VirtualPad>();
		GameObject bar = Obj("Notification Bar", 0.5f, 0, 0);
		NotificationBar notification = bar.AddComponent<NotificationBar>();
		notification.guiMessage = bar.AddComponent<GUIText>();
		notification.bar = bar.AddComponent<GUITexture>();
		// The notification's message and bar both start disabled.
		notification.guiMessage.enabled = notification.bar.enabled = false;
		notification.textColor = Color.white;
		// MouseCursor's Awake keeps it across scene loads and stores it in
		// GameGlobals.mouseCursor.
		Obj("Mouse Cursor", 0, 0, 0).AddComponent<MouseCursor>();
		Obj("Green Throttle", 0, 0, 0).AddComponent<GreenThrottleInterface>();
		Obj("Moga", 0, 0, 0).AddComponent<MogaInterface>();
	}

	static void MainLevel()
	{
		Camera camera = MainCamera(-10);
		// Before MainScene, so that its Start has hidden it when MainScene's hides it again.
		GameObject icon = Obj("loading icon", 0, 0, 0);
		// The icon starts visible with the "loading" texture.
		icon.AddComponent<LoadingIconObject>().iconRenderer = Visual(icon, true, Tex("loading"));
		camera.gameObject.AddComponent<MenuCamera>().target = Obj("menu target", 0, 0, 0).transform;
		MainMenuManager manager = Obj("Menu Manager", 0, 0, 0).AddComponent<MainMenuManager>();
		manager.mainSceneScript = Obj("Main Scene", 0, 0, 0).AddComponent<MainScene>();
		manager.guiLayer = 1 << guiLayer;
		manager.fadeScreen = Fade();
		GameObject title = Obj("title", 0, 1, 3);
		Visual(title, true, Tex("title"));
		title.AddComponent<ModelSpin>();
		manager.titleTransform = title.transform;
		manager.shieldOpenRotation = new Vector3(0, 100, 0);
		GameObject flare = Obj("flare", 0, 3, 5);
		manager.flare = flare.AddComponent<LensFlare>();
		// Buttons built with a null parent are top-level objects.
		manager.tapToStartButton = Button("TAP_TO_START", null, 0, -3);
		manager.tapToStartButton.textBlink = true;
		manager.BuyButton = Item<BuyButton3D>("BUY", null, 5, -3.5f);

		// At the default top the main menu's items stand at y 3.5, 2.3, 1.1, -0.1, -1.3 and -2.5.
		manager.mainMenu = Menu<MainMenu>("Main Menu", "PLAY", "HIGHSCORES", "OPTIONS", "CREDITS", "QUIT", "RATE");
		HighscoresMenu highscores = manager.highscoresMenu = Menu<HighscoresMenu>("Highscores Menu", "SCORE", "LEADERBOARD", "ACHIEVEMENTS", "BACK");
		highscores.score = Find<Button3D>(highscores, "SCORE");
		// Score and player name turn off useLocalizationSystem, as their text is not looked up as
		// an id.
		highscores.score.useLocalizationSystem = false;
		highscores.leaderboards = Find<Button3D>(highscores, "LEADERBOARD");
		manager.achievementsMenu = Achievements();
		OptionsMenu options = manager.optionsMenu = Menu<OptionsMenu>("Options Menu", "?MUSIC", "?SOUND", "?AUTOCONNECT", "HOW_TO_PLAY", "DEFAULTS", "CONTROLS", "GAME_SERVICES", "BACK");
		options.music = Find<CheckBox3D>(options, "MUSIC");
		options.sound = Find<CheckBox3D>(options, "SOUND");
		options.autoconnect = Find<CheckBox3D>(options, "AUTOCONNECT");
		options.gameServices = Find<Button3D>(options, "GAME_SERVICES");
		ControlsMenu controls = manager.controlsMenu = Menu<ControlsMenu>("Controls Menu", "?TOUCH_CTRLS", "?TILT_CTRLS", "?PAD_CTRLS", "?KEY_CTRLS", "BACK");
		controls.touchControl = Find<CheckBox3D>(controls, "TOUCH_CTRLS");
		controls.accelerometers = Find<CheckBox3D>(controls, "TILT_CTRLS");
		controls.gamepad = Find<CheckBox3D>(controls, "PAD_CTRLS");
		controls.keyboard = Find<CheckBox3D>(controls, "KEY_CTRLS");
		HowToPlayMenu howToPlay = manager.howToPlayMenu = Menu<HowToPlayMenu>("How To Play Menu", "NEXT", "BACK");
		// Each page is a one-item menu with its item at y -1; "HOWTO_SCORE" is built twice, once
		// for each set of pages.
		howToPlay.standardPages = new[] { Menu<Menu3D>("tilt page 1", -1, "HOWTO_TILT"), Menu<Menu3D>("tilt page 2", -1, "HOWTO_SCORE") };
		howToPlay.touchControlsPages = new[] { Menu<Menu3D>("touch page 1", -1, "HOWTO_TOUCH"), Menu<Menu3D>("touch page 2", -1, "HOWTO_SCORE") };
		manager.creditsMenu = Menu<CreditsMenu>("Credits Menu", "CREDITS_TEXT", "BACK");
		GameServicesMenu services = manager.gameServicesMenu = Menu<GameServicesMenu>("Game Services Menu", "SIGN_IN", "SIGN_OUT", "PLAYER", "BACK");
		services.signInButton = Find<Button3D>(services, "SIGN_IN");
		services.signOutButton = Find<Button3D>(services, "SIGN_OUT");
		services.playerName = Find<Button3D>(services, "PLAYER");
		services.playerName.useLocalizationSystem = false;

		GameObject audio = Obj("Menu Audio", 0, 0, 0);
		audio.AddComponent<AudioSource>();
		MenuAudioManager audioManager = audio.AddComponent<MenuAudioManager>();
		audioManager.musicClip = new AudioClip("menu music", 120);
		audioManager.clickSound = Sound("click", 0.2f);
		Obj("Game Services", 0, 0, 0).AddComponent<GameServicesHUB>();
		Obj("touch input", 0, 0, 0).AddComponent<OnTouchDown>();
		Decor(20);
	}

	// One object for each achievement the player can earn: its icon, and a button showing its name.
	static AchievementsMenu Achievements()
	{
		// The menu starts with its two buttons, and each achievement's button is appended to them.
		AchievementsMenu menu = Menu<AchievementsMenu>("Achievements Menu", "GAME_SERVICES", "BACK");
		menu.gameServices = Find<Button3D>(menu, "GAME_SERVICES");
		GameObject description = Obj("description", 0, -4.5f, 0, menu.transform);
		menu.descriptionTextMesh = description.AddComponent<TextMesh>();
		Button3D back = Find<Button3D>(menu, "BACK");
		back.additionalRenderer = new[] { Visual(description, false) };
		MenuItem3D[] items = menu.items;
		// Covers every enum value from COLLECTOR to MASTER, both ends included. y = 1.1 - 1.1 * k
		// places the first at 1.1, the second at 0 and the third at -1.1.
		for (AchievementID id = AchievementID.COLLECTOR; id <= AchievementID.MASTER; id++)
		{
			float y = 1.1f - 1.1f * (id - AchievementID.COLLECTOR);
			GameObject holder = Obj("achievement " + id, -3, y, 0, menu.transform);
			AchievementObject achievement = holder.AddComponent<AchievementObject>();
			achievement.id = id;
			achievement.iconTransform = Obj(id + " icon", -4, y, 0, holder.transform).transform;
			achievement.achievementTexture = Tex(id + " icon");
			Button3D button = Button(id.ToString(), holder.transform, -1, y);
			button.useLocalizationSystem = false;
			// The icon's renderer starts hidden with the "locked" texture and is attached to the
			// button as an additional renderer.
			button.additionalRenderer = new[] { Visual(achievement.iconTransform.gameObject, false, Tex("locked")) };
			achievement.textMesh = button.GetComponent<TextMesh>();
			// Array.Resize puts the elements into a new array on each pass, so menu.items only
			// gets the full list when it is assigned after the loop.
			Array.Resize(ref items, items.Length + 1);
			items[items.Length - 1] = button;
		}
		menu.items = items;
		return menu;
	}

	// Turning, panning and animated decor.
	static void Decor(float z)
	{
		// All three decor objects stand at the given depth: the ring turns 30 about z, the stripes
		// pan 8 along x, and the lights cycle three frames.
		GameObject ring = Obj("decor ring", 0, 0, z);
		Visual(ring, true);
		ring.AddComponent<Rotator>().axisSpeed = new Vector3(0, 0, 30);
		GameObject stripes = Obj("decor stripes", 0, -5, z);
		Visual(stripes, true, Tex("stripes"));
		stripes.AddComponent<TexturePan>().speed = new Vector2(8, 0);
		GameObject lights = Obj("decor lights", 0, 5, z);
		Visual(lights, true);
		lights.AddComponent<TextureAnimation>().frames = new[] { Tex("lights 1"), Tex("lights 2"), Tex("lights 3") };
	}

}
