/*
 * Registers four level builders with Engine; each builder makes placeholder prefabs through Box,
 * then adds scripts and writes their fields directly. Box hands a parentless object to
 * Engine.Prefab and otherwise parents a plain GameObject, so the children of a prefab stay out of
 * the scene with it. Engine.LoadLevel runs a builder with Engine.building set and wakes the
 * scripts only after it returns, so every field written here is in place before any Awake. Prefabs
 * made once are shared: in Maze the three shots go to both the player's Shooter and the Boss, and
 * one coin goes to the grid and the Ghoulie.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the engine's part of loading a level: builds its objects, puts the scripts on them and fills
/// their inspector fields. Prefabs are blank placeholders: boxes with the right names, tags, colliders
/// and renderers, and no art.
/// </summary>
public static class Levels
{
	/// <summary>
	/// The order of these calls fixes the indices: MainMenu is 0, Maze 1, Generated Maze 2 and
	/// Lobby 3, which Program's numeric argument relies on. A second call would append the same
	/// four at 4 to 7, and LevelIndex would still find the first.
	/// </summary>
	public static void Register()
	{
		Engine.AddLevel("MainMenu", MainMenu);
		Engine.AddLevel("Maze", Maze);
		Engine.AddLevel("Generated Maze", GeneratedMaze);
		Engine.AddLevel("Lobby", Lobby);
	}

	// A box with a renderer, and a collider unless told not to: a prefab of its own, or a child of the parent given.
	static GameObject Box(string name, Transform parent, Vector3 position, Vector3 scale, Color color, bool collider = true)
	{
		GameObject o = parent == null ? Engine.Prefab(name) : new GameObject(name);
		if (parent != null) o.transform.parent = parent;
		// Position and scale are set after parenting, so they are local to the parent; for a
		// parentless prefab they are world values, and every prefab here starts at the origin.
		o.transform.localPosition = position;
		o.transform.localScale = scale;
		// Every box has a Renderer, and its colour is what Program's objects command prints for
		// the object or its first rendered child.
		o.AddComponent<Renderer>().material.color = color;
		if (collider) o.AddComponent<Collider>();
		return o;
	}

	/// <summary>
	/// A 0.3-unit projectile prefab with a collider and a Rigidbody, tagged red, green or blue; the
	/// pillars use the separate tags redp, greenp and bluep.
	/// </summary>
	static GameObject Shot(string name, string tag, Color color)
	{
		GameObject o = Box(name, null, Vector3.zero, Vector3.one * 0.3f, color);
		o.tag = tag;
		o.AddComponent<Rigidbody>();
		return o;
	}

	static GameObject Gummy(string name, Color color)
	{
		GameObject o = Box(name, null, Vector3.zero, Vector3.one * 0.3f, color, false);
		o.AddComponent<EatGummy>();
		return o;
	}

	static GameObject Coin()
	{
		GameObject o = Box("Coin", null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.1f), new Color(1, 0.8f, 0), false);
		o.AddComponent<Coin>();
		return o;
	}

	static GameObject Jar()
	{
		GameObject o = Box("Canoptic", null, Vector3.zero, Vector3.one, new Color(0.7f, 0.6f, 0.4f), false);
		o.AddComponent<CanopticJar>();
		return o;
	}

	// The player, in the place of the first-person controller, which the start moves.
	static GameObject Player(GameObject[] shots)
	{
		GameObject player = Box("Player", null, Vector3.zero, new Vector3(1, 2, 1), Color.white);
		player.tag = "Player";
		// Kinematic, so physics leaves the player where it is put; Program's move and look
		// commands find it by the Player tag and set its transform directly.
		player.AddComponent<Rigidbody>().isKinematic = true;
		GameObject eye = new GameObject("Main Camera") { tag = "MainCamera" };
		eye.transform.parent = player.transform;
		eye.transform.localPosition = new Vector3(0, 0.5f, 0);
		eye.AddComponent<Camera>();
		Shooter shooter = new GameObject("Shooter").AddComponent<Shooter>();
		shooter.transform.parent = player.transform;
		// shots must hold at least three prefabs in red, green, blue order, as Shots returns;
		// fewer throws IndexOutOfRangeException.
		shooter.rProjectile = shots[0];
		shooter.gProjectile = shots[1];
		shooter.bProjectile = shots[2];
		shooter.speed = 1000;
		Dropper dropper = new GameObject("Dropper").AddComponent<Dropper>();
		dropper.transform.parent = player.transform;
		dropper.rProjectile = Gummy("RedGummy", Color.red);
		dropper.gProjectile = Gummy("GreenGummy", Color.green);
		dropper.bProjectile = Gummy("BlueGummy", Color.blue);
		return player;
	}

	static GameObject[] Shots()
	{
		// Index 0 is red, 1 green and 2 blue, matching the r, g and b fields of Shooter and Boss.
		return new[] { Shot("Red Shot", "red", Color.red), Shot("Green Shot", "green", Color.green), Shot("Blue Shot", "blue", Color.blue) };
	}

	static GameObject Ghoulie(Grid grid, GameObject coin)
	{
		GameObject o = Box("Ghoulie", null, Vector3.zero, Vector3.one, new Color(0.5f, 0.5f, 0.5f));
		// Kinematic like the player; in Maze its grid is the scene Grid, and in the generated maze
		// it is a Grid prefab made only for it.
		o.AddComponent<Rigidbody>().isKinematic = true;
		GoulieAI ai = o.AddComponent<GoulieAI>();
		ai.coinPrefab = coin;
		ai.grid = grid;
		ai.guiSkin = new GUISkin();
		return o;
	}

	static void MainMenu()
	{
		MainMenuGUI menu = new GameObject("Main Menu").AddComponent<MainMenuGUI>();
		menu.guiSkin = new GUISkin();
		menu.logo = new Texture2D();
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
	}

	// Level 1: cells 2 units apart, each with a wall on every side and a post at every corner.
	static void Maze()
	{
		// buffer is both the wall length and the Grid's Buffer; edge 0.95 sets walls and posts
		// 0.05 in from the cell's half-width of 1. With cells at x 0 and 2, the first cell's east
		// wall spans 0.9 to 1.0 and the second's west wall spans 1.0 to 1.1, so neighbouring walls
		// meet without overlapping.
		const float buffer = 2, edge = 0.95f;
		// The cell is a prefab, so the posts and walls parented to it below stay out of the scene
		// with it.
		GameObject cell = Engine.Prefab("Cell");
		cell.AddComponent<Cell>();
		Color stone = new Color(0.8f, 0.7f, 0.5f);
		Box("Post1", cell.transform, new Vector3(-edge, 1, -edge), new Vector3(0.2f, 2, 0.2f), stone);
		Box("Post2", cell.transform, new Vector3(edge, 1, -edge), new Vector3(0.2f, 2, 0.2f), stone);
		Box("Post3", cell.transform, new Vector3(-edge, 1, edge), new Vector3(0.2f, 2, 0.2f), stone);
		Box("Post4", cell.transform, new Vector3(edge, 1, edge), new Vector3(0.2f, 2, 0.2f), stone);
		Box("Wall1", cell.transform, new Vector3(0, 1, edge), new Vector3(buffer, 2, 0.1f), stone);
		Box("Wall2", cell.transform, new Vector3(0, 1, -edge), new Vector3(buffer, 2, 0.1f), stone);
		Box("Wall3", cell.transform, new Vector3(-edge, 1, 0), new Vector3(0.1f, 2, buffer), stone);
		Box("Wall4", cell.transform, new Vector3(edge, 1, 0), new Vector3(0.1f, 2, buffer), stone);

		GameObject gridObject = new GameObject("Grid");
		Grid grid = gridObject.AddComponent<Grid>();
		gridObject.AddComponent<HUD>().guiSkin = new GUISkin();
		gridObject.AddComponent<NetworkView>();

		GameObject[] shots = Shots();
		GameObject coin = Coin();
		GameObject player = Player(shots);
		// The boss reuses the three shot prefabs made for the player, so both fire the same
		// projectiles.
		GameObject boss = Box("Boss", null, Vector3.zero, new Vector3(1, 2, 1), new Color(0.6f, 0.2f, 0.6f));
		boss.tag = "Boss";
		boss.AddComponent<Animator>();
		GameObject firePoint = new GameObject("FirePoint");
		firePoint.transform.parent = boss.transform;
		// In the boss's local space this is 0.6 forward, just past the box's front face at 0.5,
		// and 0.25 up.
		firePoint.transform.localPosition = new Vector3(0, 0.25f, 0.6f);
		Boss b = boss.AddComponent<Boss>();
		b.rProjectile = shots[0];
		b.gProjectile = shots[1];
		b.bProjectile = shots[2];
		b.firePoint = firePoint;
		// The trigger is made directly rather than through Box, so it has no renderer: only a
		// trigger collider and StartBossEncounter.
		GameObject trigger = Engine.Prefab("Boss Trigger");
		trigger.transform.localScale = new Vector3(2, 2, 2);
		trigger.AddComponent<Collider>().isTrigger = true;
		trigger.AddComponent<StartBossEncounter>();

		grid.CellPrefab = cell.transform;
		grid.CanopticPrefab = Jar().transform;
		grid.CoinPrefab = coin.transform;
		grid.AnkhPrefab = Box("Ankh", null, Vector3.zero, Vector3.one, new Color(1, 0.8f, 0), false).transform;
		grid.PlayerPrefab = player.transform;
		grid.GhouliePrefab = Ghoulie(grid, coin).transform;
		grid.BossPrefab = boss.transform;
		grid.BossTrigger = trigger.transform;
		grid.redPPrefab = Pillar("RPiller", "redp", Color.red);
		grid.greenPPrefab = Pillar("GPiller", "greenp", Color.green);
		grid.bluePPrefab = Pillar("BPiller", "bluep", Color.blue);
		grid.Buffer = buffer;
		grid.CoinNumber = 10;
		grid.guiskin = new GUISkin();
		grid.Directions = new List<Vector3> { Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward };
		PlayerControl control = new GameObject("PlayerControl").AddComponent<PlayerControl>();
		control.PlayerPrefab = player.transform;
		control.grid = grid;

		GameObject sky = new GameObject("Sky Camera");
		sky.transform.position = new Vector3(0, 60, 0);
		sky.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera skyCam = sky.AddComponent<Camera>();
		skyCam.enabled = false;
		sky.AddComponent<CameraControl>().skyCam = skyCam;

		GameObject crosshair = new GameObject("Crosshair");
		GUITexture texture = crosshair.AddComponent<GUITexture>();
		crosshair.AddComponent<HandleCrosshair>().crosshair = texture;
		crosshair.AddComponent<DontDestroyOnLoad>();
		grid.crosshair = texture;
	}

	static Transform Pillar(string name, string tag, Color color)
	{
		GameObject o = Box(name, null, Vector3.zero, new Vector3(1, 3, 1), color);
		o.tag = tag;
		o.AddComponent<BossPiller>();
		return o.transform;
	}

	// Level 2: wall, floor and roof boxes 3 units wide, as MazeGenerator's scale offsets expect.
	static void GeneratedMaze()
	{
		GameObject level = new GameObject("Maze Generator");
		MazeGenerator maze = level.AddComponent<MazeGenerator>();
		level.AddComponent<HUD>().guiSkin = new GUISkin();
		maze.convertMaze = false;
		// A 25 by 25 maze with one ghoulie; the Grid prefab below is given the same 25, so the two
		// sizes must change together.
		maze.mazeWidth = maze.mazeHeight = 25;
		maze.numGhoulies = 1;
		Vector3 cube = Vector3.one * 3;
		maze.wallPrefab = Box("Wall", null, Vector3.zero, cube, new Color(0.8f, 0.7f, 0.5f));
		maze.floorPrefab = Box("Floor", null, Vector3.zero, cube, new Color(0.4f, 0.3f, 0.2f));
		maze.roofPrefab = Box("Roof", null, Vector3.zero, cube, new Color(0.3f, 0.3f, 0.3f));
		maze.northPrefab = Box("North", null, Vector3.zero, cube, Color.white);
		maze.southPrefab = Box("South", null, Vector3.zero, cube, Color.white);
		maze.eastPrefab = Box("East", null, Vector3.zero, cube, Color.white);
		maze.westPrefab = Box("West", null, Vector3.zero, cube, Color.white);
		maze.playerPrefab = Player(Shots());
		maze.coinPrefab = Coin();
		maze.jarPrefab = Jar();

		GameObject shroom = Engine.Prefab("Mushroom");
		shroom.AddComponent<PickupShroom>();
		Box("Cap", shroom.transform, new Vector3(0, 0.2f, 0), new Vector3(0.5f, 0.2f, 0.5f), new Color(0.8f, 0.1f, 0.1f), false);
		Box("Stem", shroom.transform, Vector3.zero, new Vector3(0.15f, 0.3f, 0.15f), new Color(0.9f, 0.9f, 0.8f), false);
		maze.mushroomPrefab = shroom;

		// This Grid sits on a prefab, out of the scene, and serves only as the Ghoulie's grid,
		// sized like the maze.
		Grid grid = Engine.Prefab("Grid").AddComponent<Grid>();
		grid.GridSize = new Vector3(25, 0, 25);
		maze.gouliePrefab = Ghoulie(grid, maze.coinPrefab);
	}

	static void Lobby()
	{
		GameObject manager = new GameObject("Network Manager");
		manager.AddComponent<NetworkManager>().guiskin = new GUISkin();
		manager.AddComponent<NetworkView>();
	}
}
