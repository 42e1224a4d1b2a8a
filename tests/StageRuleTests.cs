/*
 * Checks stage rules in this process. Most tests start a stage with GameRun.Stage, advance it with
 * Play or Engine.Frame, or call the scene manager and ship in GameGlobals directly, then inspect
 * live components. Live collects one component type from Engine.Objects, Spawned exposes the scene
 * manager's private enemies list, and BreakUntil clears waves until a given enemy type comes
 * first.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The course, enemies, pick-ups, saving and the rules of play, in this process.</summary>
public class StageRuleTests
{
	static PlayerShip Ship { get { return GameGlobals.playerShip; } }

	// Plays for a while with the ship kept alive by the test.
	static void Play(float seconds)
	{
		// Runs in half-second steps, rounding up: Play(0.5f) is one step, and Play(1.25f) is three
		// steps, 1.5 seconds.
		for (int i = 0; i < seconds * 2; i++)
		{
			Ship.Heal(100);
			GameRun.Frames(0.5f);
		}
	}

	static List<T> Live<T>() where T : Component
	{
		List<T> found = new List<T>();
		foreach (GameObject go in Engine.Objects) { T c = go.GetComponent<T>(); if (c != null) found.Add(c); }
		return found;
	}

	/// <summary>
	/// Returns the list object itself, so the loops that remove enemies iterate over a ToArray
	/// copy.
	/// </summary>
	static List<Enemy> Spawned() { return (List<Enemy>)typeof(SceneManager).GetField("enemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameGlobals.sceneManager); }

	[Fact]
	public void TunnelsAndObstaclesAreRecycledAndTheLevelChangesAfterItsLifetime()
	{
		GameRun.Stage();
		GameGlobals.sceneManager.levels[0].allowEnemies = false;
		Play(5);
		Dictionary<Tunnel, float> seen = new Dictionary<Tunnel, float>();
		foreach (Tunnel t in Live<Tunnel>()) seen[t] = t.transform.position.z;
		Play(10);
		// A tunnel more than 100 units further ahead than it was ten seconds earlier has been
		// moved forward for reuse.
		Assert.Contains(seen.Keys, t => t != null && t.transform.position.z > seen[t] + 100);
		// The next level's tunnel pool is still unbuilt at 15 seconds and is built by 23.
		Assert.Null(GameGlobals.sceneManager.levels[1].tunnelsPool);
		Play(8);
		Assert.NotNull(GameGlobals.sceneManager.levels[1].tunnelsPool);
		Assert.InRange(Live<Tunnel>().Count, 1, seen.Count + 6);
		Assert.InRange(Live<Obstacle>().Count, 1, 14);
	}

	[Fact]
	public void EnemiesComeByCategoryMoveAheadShootAndGiveTheirBonusWhenAllPartsBreak()
	{
		GameRun.Stage();
		// Waits up to 40 half-second steps for the first enemy, which must be a SimpleShooter.
		for (int i = 0; i < 40 && Spawned().Count == 0; i++) Play(0.5f);
		Enemy first = Spawned()[0];
		Assert.IsType<SimpleShooter>(first);
		Play(6);
		float ahead = first.transform.position.z - Ship.transform.position.z;
		Assert.InRange(ahead, 10, 40);
		Assert.Contains(Live<Projectile>(), p => p.tag == "projectile" && p.CurrentState == ProjectileStates.TRAVELLING);

		float score = Ship.TotalScore;
		foreach (Breakable part in first.breakableParts) part.Break();
		// Breaking every part pays at least the enemy's bonus and removes it from the spawned
		// list.
		Assert.True(Ship.TotalScore - score >= first.bonusScore);
		Assert.DoesNotContain(first, Spawned());
		Assert.IsType<FlyEnemy>(BreakUntil<FlyEnemy>());
		// Fly and double enemies choose destinations within the play area: y from minY to maxY.
		foreach (Enemy e in new Enemy[] { Spawned()[0], Live<DoubleEnemy>()[0] })
			for (int i = 0; i < 20; i++)
			{
				// Calls the private ChooseDestination twenty times per enemy and reads the private
				// desiredPos field that it sets.
				e.GetType().GetMethod("ChooseDestination", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(e, null);
				Vector3 destination = (Vector3)e.GetType().GetField("desiredPos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);
				Assert.InRange(destination.y, GameGlobals.gameArea.minY, GameGlobals.gameArea.maxY);
			}

		// A grid's guns are among its parts: broken in one wave, they render and shoot again when
		// the grid is reused. Once both guns are shot, each by two lasers in one frame, it dies
		// only when both shields break.
		GridEnemy grid = BreakUntil<GridEnemy>();
		foreach (Breakable part in grid.breakableParts) part.Break();
		// The shot count is taken while the grid is broken. The grid is then cleared and
		// respawned, up to 40 times, until this same object is spawned again, and a larger count
		// after two seconds of play shows that its gun shoots again.
		int shots = grid.shields[0].weapon.projectilesCount;
		for (int i = 0; i < 40 && !Spawned().Contains(grid); i++)
		{
			foreach (Enemy e in Spawned().ToArray()) GameGlobals.sceneManager.RemoveEnemy(e);
			GameGlobals.sceneManager.SpawnEnemy();
		}
		Play(2);
		foreach (GridEnemyShield shield in grid.shields) Assert.True(shield.breakableWeapon.renderer.enabled);
		Assert.True(grid.shields[0].weapon.projectilesCount > shots);
		// Other enemies left where the reused grid stands are broken, so only its guns meet the lasers.
		foreach (Enemy e in Live<Enemy>()) if (e != grid) foreach (Breakable part in e.breakableParts) part.Break();
		// Idle Untagged projectiles serve as lasers, so at least four must exist for the indexing
		// below.
		List<Projectile> lasers = Live<Projectile>().FindAll(p => p.tag == "Untagged" && p.CurrentState == ProjectileStates.IDLE);
		// Lasers 0 and 1 go to the first gun and 2 and 3 to the second (i / 2). Each starts one
		// frame's travel behind its gun, which is set to 1 life point, so the next Engine.Frame
		// carries the laser onto it.
		for (int i = 0; i < 4; i++)
		{
			Breakable gun = grid.shields[i / 2].breakableWeapon;
			gun.lifePoints = 1;
			lasers[i].Shoot(gun.transform.position - Vector3.forward * lasers[i].speed * Time.deltaTime, Vector3.forward);
		}
		Engine.Frame();
		foreach (GridEnemyShield shield in grid.shields) Assert.True(shield.breakableWeapon.IsBroken());
		// Breaking one shield leaves the grid alive with the other shield still rendered; the
		// second break removes the grid.
		grid.shields[0].breakable.Break();
		Assert.Contains(grid, Spawned());
		Assert.True(grid.shields[1].breakable.renderer.enabled);
		grid.shields[1].breakable.Break();
		Assert.DoesNotContain(grid, Spawned());
	}

	// Breaks every spawned enemy, wave after wave, until one of the given type comes.
	static T BreakUntil<T>() where T : Enemy
	{
		// Only the first spawned enemy is tested. After 60 rounds without a match, the cast, or
		// the index on an empty list, throws.
		for (int i = 0; i < 60 && !(Spawned().Count > 0 && Spawned()[0] is T); i++)
		{
			foreach (Enemy e in Spawned().ToArray()) foreach (Breakable part in e.breakableParts) part.Break();
			Play(0.5f);
		}
		return (T)Spawned()[0];
	}

	[Fact]
	public void TheCrosshairMovesOntoAnEnemyBesideTheShipsLineWithinTheCastsRadius()
	{
		GameRun.Stage();
		GameGlobals.sceneManager.levels[0].allowEnemies = false;
		GameObject target = new GameObject("target");
		target.AddComponent<SphereCollider>();
		target.layer = 9;
		for (int i = 0; i < 30; i++)
		{
			// The target is reset each frame to 3 units right of and 30 ahead of the moving ship.
			// After 30 frames the crosshair sits 2.5 to 3 units to the ship's right.
			target.transform.position = Ship.transform.position + new Vector3(3, 0, 30);
			Engine.Frame();
		}
		Assert.InRange(Ship.crosshair.position.x - Ship.transform.position.x, 2.5f, 3);
	}

	[Fact]
	public void CategoriesComeInOrderThenEachTwiceFromTheShuffledBag()
	{
		GameRun.Stage();
		SceneManager scene = GameGlobals.sceneManager;
		List<string> order = new List<string>();
		for (int wave = 0; wave < 12; wave++)
		{
			// Each wave is two SpawnEnemy calls, but only the first enemy's type is recorded
			// before all are removed. The first four waves come in a fixed order, and the next
			// eight hold each category exactly twice.
			scene.SpawnEnemy();
			scene.SpawnEnemy();
			Enemy[] wave2 = Spawned().ToArray();
			order.Add(wave2[0].GetType().Name);
			foreach (Enemy e in wave2) scene.RemoveEnemy(e);
		}
		Assert.Equal(new[] { "SimpleShooter", "FlyEnemy", "GridEnemy", "DoubleEnemy" }, order.GetRange(0, 4));
		foreach (string name in order.GetRange(0, 4)) Assert.Equal(2, order.GetRange(4, 8).FindAll(n => n == name).Count);
	}

	[Fact]
	public void ThePowerUpRingGivesAWeaponUntilItsAmmoRunsOutAndTheHealthRingHeals()
	{
		GameRun.Stage();
		GameGlobals.sceneManager.levels[0].allowEnemies = false;
		GameGlobals.sceneManager.SpawnPowerUp();
		Play(4.5f);
		// The changed weapon icon shows that the power-up was taken within 4.5 seconds. Eight
		// seconds of holding Fire1 use up its ammo, which restores the default icon and an empty
		// counter.
		Assert.NotSame(GameGlobals.sceneManager.defaultWeapon.iconTexture, GameGlobals.gui3D.weaponIconRenderer.material.mainTexture);
		Commands.Run("hold Fire1");
		Play(1);
		Assert.NotEqual("", GameGlobals.gui3D.ammoCounter.text);
		Play(8);
		Assert.Same(GameGlobals.sceneManager.defaultWeapon.iconTexture, GameGlobals.gui3D.weaponIconRenderer.material.mainTexture);
		Assert.Equal("", GameGlobals.gui3D.ammoCounter.text);
		Commands.Run("release Fire1");

		// Dropping to 60 life leaves room under the 100 cap, so a frame whose gain equals
		// healthPoints exactly shows that the bonus was collected.
		Ship.Damage(Ship.LifePoints - 60);
		GameGlobals.sceneManager.SpawnHealthBonus();
		bool healed = false;
		for (int i = 0; i < 300 && !healed; i++)
		{
			float life = Ship.LifePoints;
			Engine.Frame();
			healed = Ship.LifePoints == life + GameGlobals.sceneManager.healthBonus.healthPoints;
		}
		Assert.True(healed);
	}

	[Fact]
	public void DamageSetsDangerBelowFifteenHealClearsItAndTheMultiplierFallsToOne()
	{
		GameRun.Stage();
		// From a full 100, damage of 90 leaves 10, and heals of 4 and then 1 give 14 and 15:
		// danger holds below 15 and clears at 15.
		Ship.Damage(90);
		Assert.True(Ship.danger);
		Ship.Heal(4);
		Assert.True(Ship.danger);
		Ship.Heal(1);
		Assert.False(Ship.danger);
		Ship.Heal(500);
		Assert.Equal(100, Ship.LifePoints);

		Ship.AddScoreMultiplier(3.5f);
		// The raised multiplier shows as X4 and unlocks the MULTIPLIER achievement. One point of
		// damage brings it to 4.05, and thirty more bring it down to 1.
		Assert.Equal("X4", GameGlobals.gui3D.multiplier.text);
		Assert.True(ScoreSystem.GetAchievement(AchievementID.MULTIPLIER).Unlocked);
		Ship.Damage(1);
		Assert.Equal(4.05f, Ship.ScoreMultiplier, 3);
		for (int i = 0; i < 30; i++) Ship.Damage(1);
		Assert.Equal(1, Ship.ScoreMultiplier);
	}

	[Fact]
	public void PauseAndTheSnappedViewStopTimeAndResumingRestoresIt()
	{
		GameRun.Stage();
		GameGlobals.SetGameState(GameStates.PAUSED);
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		GameGlobals.SetGameState(GameStates.SNAPPED_VIEW);
		Assert.Equal(0, Time.timeScale);
		// Leaving the snapped view goes back to the pause it came from, not to the PLAYING it passed.
		GameGlobals.ResumeOldState();
		Assert.Equal(GameStates.PAUSED, GameGlobals.GameState);
		Assert.Equal(0, Time.timeScale);
		GameGlobals.SetGameState(GameStates.PLAYING);
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void LevelPoolsCycleThroughThePrefabsAndKnowWhenAllAreHome()
	{
		GameRun.InProcess("splash");
		Obstacle[] prefabs = { new GameObject("a").AddComponent<Obstacle>(), new GameObject("b").AddComponent<Obstacle>() };
		foreach (Obstacle o in prefabs) Engine.Prefab(o.gameObject);
		Level level = new Level { allowedObstacles = prefabs };
		level.BuildObstaclePool(7);
		// A pool of seven alternates the two prefabs in order, and its last obstacle sits at z
		// -300.
		Assert.Equal(new[] { "a", "b", "a", "b", "a", "b", "a" }, level.obstaclePool.ConvertAll(o => o.name));
		Assert.Equal(-300, level.obstaclePool[6].transform.position.z);
		Assert.True(level.FullObstaclesPool());
		Obstacle out1 = level.obstaclePool[0];
		level.obstaclePool.RemoveAt(0);
		Assert.False(level.FullObstaclesPool());
		level.obstaclePool.Add(out1);
		level.DestroyObstaclePool();
		Engine.Frame();
		Assert.Null(level.obstaclePool);
		// out1 is a local reference that cannot itself become null, so it is the == comparison,
		// not Assert.Null, that reports the destroyed object.
		Assert.True(out1 == null);
	}

	[Fact]
	public void WhenNotATrialTheBestScoreAndAchievementsAreSavedAndReadAtTheNextStart()
	{
		GameRun.InProcess("splash");
		// Loads first, because InsertRecord refuses scores before loading.
		GameGlobals.LoadAllData();
		int placement;
		ScoreSystem.InsertRecord(777, out placement);
		ScoreSystem.UnlockAchievement(AchievementID.BOOST);
		try
		{
			// Saving with isTrial off stores the best score and the achievements, and the finally
			// restores the trial for the tests that follow.
			W8_Handler.isTrial = false;
			GameGlobals.SaveAllData();
		}
		finally { W8_Handler.isTrial = true; }
		GameRun.Reset(typeof(ScoreSystem), "highscores", "achievements", "highscoresLoaded", "achievementsLoaded");
		ScoreSystem.LoadHighscores();
		ScoreSystem.LoadAchievements();
		Assert.Equal(777, ScoreSystem.GetTopScore());
		Assert.True(ScoreSystem.GetAchievement(AchievementID.BOOST).Unlocked);
		Assert.False(ScoreSystem.GetAchievement(AchievementID.FOOL).Unlocked);
	}
}
