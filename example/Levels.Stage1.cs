// The stage1 level: the ship and its camera, the 3D GUI, the sounds, and the scene manager with
// its levels, tunnels, obstacles, enemies, weapons and bonuses. Prefabs are inert objects.
using System;
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// Registers the component's object with Engine.Prefab and returns the component itself, so a
	/// builder can end with return Prefab(x) and still configure the result.
	/// </summary>
	static T Prefab<T>(T component) where T : Component
	{
		Engine.Prefab(component.gameObject);
		return component;
	}

	/// <summary>
	/// Each call builds a separate explosion object, so every Part and the ship get their own
	/// prefab.
	/// </summary>
	static Transform Explosion() { return Prefab(Obj("explosion", 0, 0, 0).transform); }

	/// <summary>
	/// A hidden trigger sphere of radius 0.3. The tag tells bullets apart: the player's laser is
	/// "Untagged" and enemy bullets are "projectile".
	/// </summary>
	static Projectile Bullet(string name, string tag, float damage, float speed)
	{
		GameObject go = Obj(name, 0, 0, 0);
		go.tag = tag;
		Visual(go, false);
		Projectile p = Collide<Projectile>(go, 0.3f, true);
		p.damagePoints = damage;
		p.speed = speed;
		return Prefab(p);
	}

	// A weapon with its fire points at the given x offsets, shooting from just ahead of it.
	static Weapon Gun(string name, Transform parent, float x, float y, float z, Projectile bullet, int ammo, params float[] muzzles)
	{
		// Visible and parented; the coordinates are also used by Arm as the base for the fire
		// points.
		GameObject go = Obj(name, x, y, z, parent);
		Visual(go, true);
		return Arm(go, bullet, ammo, muzzles);
	}

	/// <summary>
	/// Adds the weapon to an existing object, which lets a grid gun that is already a Breakable
	/// also shoot. An ammo value of 0 sets infiniteAmmo and leaves ammoCount at 0; 30 gives the
	/// spread gun thirty shots. The icon texture is named after the object plus " icon".
	/// </summary>
	static Weapon Arm(GameObject go, Projectile bullet, int ammo, params float[] muzzles)
	{
		Weapon w = go.AddComponent<Weapon>();
		w.weaponRenderer = go.GetComponent<Renderer>();
		w.iconTexture = Tex(go.name + " icon");
		w.projectilePrefab = bullet;
		w.maxProjectiles = 4;
		w.infiniteAmmo = ammo == 0;
		w.ammoCount = ammo;
		Vector3 p = go.transform.position;
		// One child fire point for each muzzle offset, placed at the weapon's x plus the offset
		// and 2 less in z: the spread gun at (0, 0, -300) with offsets -0.8 and 0.8 gets points at
		// x -0.8 and 0.8, z -302.
		w.firePoints = Array.ConvertAll(muzzles, m => Obj(go.name + " muzzle", p.x + m, p.y, p.z - 2, go.transform).transform);
		return w;
	}

	/// <summary>
	/// A visible solid sphere of radius 1, tagged "breakable", on layer 0 unless a layer is given;
	/// life and score are set as given.
	/// </summary>
	static Breakable Part(string name, Transform parent, float x, float y, float z, float life, float score, int layer = 0)
	{
		GameObject go = Obj(name, x, y, z, parent);
		go.tag = "breakable";
		go.layer = layer;
		Visual(go, true);
		Breakable b = Collide<Breakable>(go, 1, false);
		b.lifePoints = life;
		b.score = score;
		b.destroyEmitterPrefab = Explosion();
		// The enemies' parts blow up with the big explosion and its disk.
		b.useDiskExplosion = layer == enemyLayer;
		return b;
	}

	/// <summary>
	/// Two frames, named after the object with " 1" and " 2".
	/// </summary>
	static TextureAnimation Animated(GameObject go)
	{
		TextureAnimation a = go.AddComponent<TextureAnimation>();
		a.frames = new[] { Tex(go.name + " 1"), Tex(go.name + " 2") };
		return a;
	}

	/// <summary>
	/// A visible 3D text at depth 0 under the parent; ammo and multiplier counters start with empty
	/// text.
	/// </summary>
	static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		GameObject go = Obj(name, x, y, 0, parent);
		Visual(go, true);
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// Only the bar child gets a renderer, placed at the gauge's own x and y; the gauge's root
	/// object has none.
	/// </summary>
	static Gauge3D Gauge(string name, Transform parent, float x, float y)
	{
		GameObject go = Obj(name, x, y, 0, parent);
		Gauge3D g = go.AddComponent<Gauge3D>();
		g.barObject = Obj(name + " bar", x, y, 0, go.transform).transform;
		Visual(g.barObject.gameObject, true);
		return g;
	}

	/// <summary>
	/// Rings are parked at z -300 with every part hidden: the trigger sphere of radius 1.5, the
	/// mesh child and the icon. Each ring has its own AudioSource with a half-second clip named
	/// after it, and may be offset by ±2 in x and ±1 in y.
	/// </summary>
	static T Ring<T>(string name, string tag) where T : BonusRing
	{
		GameObject go = Obj(name, 0, 0, -300);
		go.tag = tag;
		Visual(go, false);
		go.AddComponent<AudioSource>().clip = new AudioClip(name + " sound", 0.5f);
		T ring = Collide<T>(go, 1.5f, true);
		ring.ringTransform = Obj(name + " mesh", 0, 0, -300, go.transform).transform;
		Visual(ring.ringTransform.gameObject, false);
		ring.iconRenderer = Visual(Obj(name + " icon", 0, 0, -300, go.transform), false);
		ring.minOffsetX = -2; ring.maxOffsetX = 2; ring.minOffsetY = -1; ring.maxOffsetY = 1;
		return ring;
	}

	/// <summary>
	/// The end point sits 40 units along z from the tunnel's origin. With scoreGate set, a trigger
	/// at x 5, z 20, tagged "score" and worth 100, is added as a child.
	/// </summary>
	static Tunnel TunnelPrefab(string name, bool scoreGate)
	{
		GameObject go = Obj(name, 0, 0, 0);
		Visual(go, true);
		Tunnel t = go.AddComponent<Tunnel>();
		t.endPoint = Obj(name + " end", 0, 0, 40, go.transform).transform;
		if (scoreGate)
		{
			GameObject gate = Obj("score gate", 5, 0, 20, go.transform);
			gate.tag = "score";
			Collide<ScoreVolume>(gate, 1.5f, true).score = 100;
		}
		return Prefab(t);
	}

	// Crates stand in the ship's path ahead of the obstacle's body.
	static Obstacle ObstaclePrefab(string name, params float[] crates)
	{
		// A solid sphere of radius 1.2 tagged "obstacle", with its end point 60 along z and
		// offsets of ±1.5 in x and ±1 in y. defaultPosition records the origin it was built at.
		GameObject go = Obj(name, 0, 0, 0);
		go.tag = "obstacle";
		Visual(go, true);
		Obstacle o = Collide<Obstacle>(go, 1.2f, false);
		o.endPoint = Obj(name + " end", 0, 0, 60, go.transform).transform;
		o.minOffsetX = -1.5f; o.maxOffsetX = 1.5f; o.minOffsetY = -1; o.maxOffsetY = 1;
		// One crate per x value, each a Part with 3 life and 50 score at z -3: "rock" gets one
		// crate at x 0, "gate" two crates at x -2.5 and 2.5. As layer-0 parts they get no disk
		// explosion.
		o.breakableChilds = Array.ConvertAll(crates, x => Part(name + " crate", go.transform, x, 0, -3, 3, 50));
		foreach (Breakable crate in o.breakableChilds) crate.forceScoreBonus = true;
		o.defaultPosition = go.transform.position;
		return Prefab(o);
	}

	/// <summary>
	/// Every category allows at most 2 instances with spawn rates from 1 to 3. The enemy becomes a
	/// prefab here, so the enemy builders below do not call Prefab themselves.
	/// </summary>
	static EnemyCategory Category(Enemy prefab)
	{
		return new EnemyCategory { enemyPrefab = Prefab(prefab), maxInstances = 2, minSpawnRate = 1, maxSpawnRate = 3 };
	}

	/// <summary>
	/// The shooter is parked at z -300 with one core part of 6 life and 100 score on the enemy
	/// layer. Its gun has infinite ammo, one centred muzzle and a shoot rate of 1. The animated
	/// shield stands 1.5 in front and opens by turning 90 degrees about z.
	/// </summary>
	static SimpleShooter Shooter(Projectile bullet)
	{
		GameObject go = Obj("shooter", 0, 0, -300);
		Visual(go, true);
		SimpleShooter e = go.AddComponent<SimpleShooter>();
		e.bonusScore = 200;
		e.breakableParts = new[] { Part("shooter core", go.transform, 0, 0, -300, 6, 100, enemyLayer) };
		e.weapon = Gun("shooter gun", go.transform, 0, -1, -300, bullet, 0, 0);
		e.weapon.shootRate = 1;
		e.lifeGauge = Gauge("shooter gauge", go.transform, 0, 2);
		e.shieldTransform = Obj("shooter shield", 0, 0, -301.5f, go.transform).transform;
		Visual(e.shieldTransform.gameObject, true);
		e.textureAnimation = Animated(e.shieldTransform.gameObject);
		e.shieldOpenRotation = new Vector3(0, 0, 90);
		return e;
	}

	/// <summary>
	/// The flyer's root has no renderer; its only part, the body with 4 life and 100 score, carries
	/// both the renderer and the texture animation.
	/// </summary>
	static FlyEnemy Flyer()
	{
		GameObject go = Obj("flyer", 0, 0, -300);
		FlyEnemy e = go.AddComponent<FlyEnemy>();
		e.bonusScore = 150;
		e.breakableParts = new[] { Part("flyer body", go.transform, 0, 0, -300, 4, 100, enemyLayer) };
		e.textureAnimation = Animated(e.breakableParts[0].gameObject);
		return e;
	}

	static GridEnemy Grid(Projectile bullet)
	{
		GameObject go = Obj("grid", 0, 0, -300);
		GridEnemy e = go.AddComponent<GridEnemy>();
		e.bonusScore = 300;
		e.shields = new GridEnemyShield[2];
		// The shields, then their guns, so that Initialize resets a gun broken in an earlier wave.
		e.breakableParts = new Breakable[4];
		for (int i = 0; i < 2; i++)
		{
			// i * 6 - 3 gives x -3 for the first shield and 3 for the second. Each gun stands 1.5
			// below and 2 in front of its shield and is parented to it.
			Breakable shield = Part("grid shield", go.transform, i * 6 - 3, 0, -300, 4, 100, enemyLayer);
			Breakable gun = Part("grid gun", shield.transform, i * 6 - 3, -1.5f, -302, 2, 50, enemyLayer);
			Arm(gun.gameObject, bullet, 0, 0).shootRate = 1.5f;
			// Each shield moves between y -2 and 4 and opens by turning 90 degrees about y; its
			// gun shoots at a rate of 1.5.
			e.shields[i] = new GridEnemyShield { shieldTransform = shield.transform, textureAnimation = Animated(shield.gameObject), breakableWeapon = gun, maxY = 4, minY = -2, openRotation = new Vector3(0, 90, 0) };
			e.breakableParts[i] = shield;
			e.breakableParts[2 + i] = gun;
		}
		return e;
	}

	static DoubleEnemy Double(Projectile bullet)
	{
		GameObject go = Obj("double", 0, 0, -300);
		Visual(go, true);
		DoubleEnemy e = go.AddComponent<DoubleEnemy>();
		e.bonusScore = 250;
		// The two side parts have 3 life and 80 score each; the middle part has 5 life and 120
		// score. Each part gets an infinite-ammo gun one unit in front of it.
		e.breakableParts = new[] { Part("double left", go.transform, -3, 0, -300, 3, 80, enemyLayer), Part("double right", go.transform, 3, 0, -300, 3, 80, enemyLayer), Part("double middle", go.transform, 0, 0, -300, 5, 120, enemyLayer) };
		e.sideWeapon0 = Gun("double left gun", go.transform, -3, 0, -301, bullet, 0, 0);
		e.sideWeapon1 = Gun("double right gun", go.transform, 3, 0, -301, bullet, 0, 0);
		e.middleWeapon = Gun("double middle gun", go.transform, 0, 0, -301, bullet, 0, 0);
		e.shieldTransform = Obj("double shield", 0, 0, -301.5f, go.transform).transform;
		Visual(e.shieldTransform.gameObject, true);
		// The shield, 1.5 in front, opens by turning 90 degrees about x.
		e.shieldOpenRotation = new Vector3(90, 0, 0);
		return e;
	}

	static void Stage1()
	{
		// The player's ship and its camera.
		Camera camera = MainCamera(-8);
		// Nothing farther than 120 units from the camera is drawn.
		camera.farClipPlane = 120;
		GameObject shipObject = Obj("ship", 0, 0, 0);
		shipObject.tag = "Player";
		Visual(shipObject, false);
		// The ship is a trigger sphere of radius 1.5 tagged "Player".
		PlayerShip ship = Collide<PlayerShip>(shipObject, 1.5f, true);
		ship.destroyEmitterPrefab = Explosion();
		ship.shipCamera = camera.gameObject.AddComponent<ShipCamera>();
		// The camera point is 2 up and 8 behind, the camera target 20 ahead and the crosshair 60
		// ahead; all three are children of the ship. The shadow, 4 below, is not a child.
		ship.cameraPoint = Obj("camera point", 0, 2, -8, shipObject.transform).transform;
		ship.cameraTarget = Obj("camera target", 0, 0, 20, shipObject.transform).transform;
		ship.shadow = Obj("shadow", 0, -4, 0).transform;
		Visual(ship.shadow.gameObject, false);
		ship.crosshair = Obj("crosshair", 0, 0, 60, shipObject.transform).transform;
		Visual(ship.crosshair.gameObject, false);
		PlayfieldMarker marker = Obj("playfield", 0, 0, 0).AddComponent<PlayfieldMarker>();
		// The playfield spans x from -8 to 8 and y from -4 to 6.
		marker.leftLimit = Obj("left limit", -8, 0, 0, marker.transform).transform;
		marker.rightLimit = Obj("right limit", 8, 0, 0, marker.transform).transform;
		marker.topLimit = Obj("top limit", 0, 6, 0, marker.transform).transform;
		marker.bottomLimit = Obj("bottom limit", 0, -4, 0, marker.transform).transform;

		// The 3D GUI, which the ship's camera keeps ahead of it.
		GUI_3D gui = Obj("GUI", 0, 0, 0).AddComponent<GUI_3D>();
		Transform g = gui.transform;
		// With a top of 2, the items stand at y 2, 0.8, -0.4 and -1.6. The '?' makes INVERT_Y a
		// check box, and the menu is enabled at once, unlike menus left as Menu builds them.
		PauseMenu pause = Menu<PauseMenu>("Pause Menu", 2, "RESUME", "RESTART", "QUIT", "?INVERT_Y");
		pause.enabled = true;
		pause.invertAxisCheckBox = Find<CheckBox3D>(pause, "INVERT_Y");
		gui.pauseMenu = pause;
		GameObject pauseButton = Obj("pause button", 0.95f, 0.92f, 0);
		gui.pauseTexture = pauseButton.AddComponent<GUITexture>();
		gui.pauseTexture.pixelInset = new Rect(-32, -32, 64, 64);
		EndMenu end = Menu<EndMenu>("End Menu", 1, "SUBMIT_SCORE", "RESTART", "QUIT");
		end.enabled = true;
		// Item builds hidden, colliderless items, so the end menu's items, renderers and colliders
		// are switched on here before the whole menu becomes gui.endMenuPrefab.
		foreach (MenuItem3D item in end.items)
		{
			item.enabled = true;
			// The chained assignment enables the collider first, then the renderer.
			item.GetComponent<Renderer>().enabled = item.GetComponent<Collider>().enabled = true;
		}
		end.SendToLeaderboard = Find<Button3D>(end, "SUBMIT_SCORE");
		end.bestScore = Text("best score", end.transform, 0, 2.2f, "");
		end.scoreExplosionPrefab = Explosion();
		gui.endMenuPrefab = Prefab(end);
		gui.scorePositionEnding = new Vector3(0, 3.5f, 0);
		gui.scoreCounter = Text("score", g, -6, 4, "0");
		gui.ammoCounter = Text("ammo", g, 6, 4, "");
		gui.multiplier = Text("multiplier", g, 0, 4, "");
		gui.startButton = Button("START", g, 0, -2);
		// The start button blinks and, unlike other items, is shown at once.
		gui.startButton.enabled = gui.startButton.textBlink = true;
		gui.startButton.GetComponent<Renderer>().enabled = true;
		gui.dangerIconRenderer = Visual(Obj("danger icon", -6, -4, 0, g), false);
		gui.weaponIconRenderer = Visual(Obj("weapon icon", 6, -4, 0, g), true);
		gui.playerHealth = Gauge("health gauge", g, -4, 5);
		gui.multilierGauge = Gauge("multiplier gauge", g, 4, 5);

		// The sounds.
		GameObject audio = Obj("Game Audio", 0, 0, 0);
		AudioSource music = audio.AddComponent<AudioSource>();
		// The 180-second music plays on awake, and GameAudioManager is given the same clip.
		music.clip = new AudioClip("game music", 180);
		music.playOnAwake = true;
		GameAudioManager sounds = audio.AddComponent<GameAudioManager>();
		sounds.musicClip = music.clip;
		// The arguments are clip length, number of sources (2 when left out) and volume (1 when
		// left out): the shot is 0.1 s long with 4 sources at volume 0.6.
		sounds.clickSound = Sound("click", 0.2f);
		sounds.damageSound = Sound("damage", 0.3f, 3);
		sounds.explosionSound = Sound("explosion", 1, 3);
		sounds.scoreBonusSound = Sound("score bonus", 0.2f, 4, 0.5f);
		sounds.noDamageSound = Sound("no damage", 0.2f);
		sounds.playerShootSound = Sound("shot", 0.1f, 4, 0.6f);
		sounds.dangerSound = Sound("danger", 0.3f, 1);
		sounds.playerExplosionSound = Sound("ship explosion", 2, 1);
		sounds.shieldMoveSound = Sound("shield move", 2);
		sounds.wooshSound = Sound("woosh", 0.5f);
		sounds.boostSound = Sound("boost", 0.5f, 1);

		// The scene manager, with its course, enemies, weapons and bonuses.
		SceneManager scene = Obj("Scene Manager", 0, 0, 0).AddComponent<SceneManager>();
		GameObject flare = Obj("light flare", 0, 0, 60);
		scene.globalLightFlare = new GlobalLightFlare { flare = flare.AddComponent<LensFlare>(), maxBrightness = Color.white, boostColor = new Color(1, 0.8f, 0.2f) };
		GameObject disk = Obj("explosion disk", 0, 0, 0);
		Visual(disk, false);
		scene.explosionDiskPrefab = Prefab(disk.AddComponent<ExplosionDisk>());
		scene.explosionDiskPrefab.maxScale = 10;
		scene.explosionDiskPrefab.scaleSpeed = 20;
		GameObject fragment = Obj("score fragment", 0, 0, 0);
		Visual(fragment, false);
		scene.scoreBonusPrefab = Prefab(Collide<ScoreBonus>(fragment, 1, true));
		// Layers are stored as bit masks: enemy layer 9 gives 1 << 9 = 512 and GUI layer 8 gives
		// 256.
		scene.enemyLayer = 1 << enemyLayer;
		scene.guiLayer = 1 << guiLayer;
		// The laser does 1 damage at speed 150; enemy bullets do 5 at speed 40.
		Projectile laser = Bullet("laser", "Untagged", 1, 150);
		Projectile enemyBullet = Bullet("enemy bullet", "projectile", 5, 40);
		// Guns with no parent are top-level objects parked at z -300. The blaster has infinite
		// ammo and shoots every 0.15; the spread gun has 30 shots and two muzzles, the rail gun 20
		// shots and one.
		scene.defaultWeapon = Gun("blaster", null, 0, 0, -300, laser, 0, 0);
		scene.defaultWeapon.shootRate = 0.15f;
		Weapon[] powerUps = { Gun("spread gun", null, 0, 0, -300, laser, 30, -0.8f, 0.8f), Gun("rail gun", null, 0, 0, -300, laser, 20, 0) };
		Tunnel[] tunnels = { TunnelPrefab("tunnel A", false), TunnelPrefab("tunnel B", true) };
		Obstacle[] obstacles = { ObstaclePrefab("rock", 0), ObstaclePrefab("gate", -2.5f, 2.5f) };
		// Level one lasts 20 with both tunnels and obstacles; level two lasts 30, lists the
		// tunnels in reverse order and allows only the gate.
		scene.levels = new[]
		{
			new Level { lifeTime = 20, allowedTunnels = tunnels, allowedObstacles = obstacles, allowedWeapons = powerUps },
			new Level { lifeTime = 30, allowedTunnels = new[] { tunnels[1], tunnels[0] }, allowedObstacles = new[] { obstacles[1] }, allowedWeapons = powerUps },
		};
		// Categories in order: shooter, flyer, grid and double, all sharing the enemy bullet
		// prefab.
		scene.enemyCategories = new[] { Category(Shooter(enemyBullet)), Category(Flyer()), Category(Grid(enemyBullet)), Category(Double(enemyBullet)) };
		GameObject start = Obj("start tunnel", 0, 0, -20);
		// The start tunnel is an ordinary scene object, not a prefab, with its end point object at
		// z 20.
		scene.startTunnel = start.AddComponent<Tunnel>();
		scene.startTunnel.endPoint = Obj("start tunnel end", 0, 0, 20, start.transform).transform;
		scene.powerUpBonus = Ring<PowerUpBonus>("power-up ring", "powerUp");
		scene.healthBonus = Ring<HealthBonus>("health ring", "health");
		scene.fadeScreen = Fade();
		// The enemy tunnel has no score gate.
		scene.enemyTunnelPrefabs = new[] { TunnelPrefab("enemy tunnel", false) };
		Decor(200);
	}
}
