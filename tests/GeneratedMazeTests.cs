/*
 * Checks the generated 25 by 25 maze of level 2 against the scene it builds. MazeGenerator.maze
 * holds 1 for a wall and 0 for an open cell, and each cell is 3 world units wide. The tests match
 * each spawned wall, floor, roof, item and player to that grid, and also cover larger sizes, the
 * convertMaze switch and the mushroom's reactions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneratedMazeTests
{
	/// <summary>
	/// Maps a world coordinate to a grid index by dividing by the 3-unit cell size and rounding, so
	/// 7.4 gives 2.47 and then index 2.
	/// </summary>
	static int Cell(float at) { return (int)System.Math.Round(at / 3); }
	static bool Open(Vector3 at) { return MazeGenerator.maze[Cell(at.x), Cell(at.z)] == 0; }

	[Fact]
	public void StartBuildsTheMazeAndPlacesThePlayerAndItemsInOpenCells()
	{
		Game.Start(2);
		int walls = MazeGenerator.maze.Cast<int>().Count(c => c == 1);
		Assert.Equal(walls, Game.Named("Wall(Clone)").Length);
		// The grid has 25 x 25 = 625 cells, and every cell that is not a wall gets one floor and
		// one roof.
		Assert.Equal(625 - walls, Game.Named("Floor(Clone)").Length);
		Assert.Equal(625 - walls, Game.Named("Roof(Clone)").Length);
		Assert.All(Game.Named("Wall(Clone)"), w => Assert.False(Open(w.transform.position)));

		Vector3 player = Game.One("Player(Clone)").transform.position;
		Assert.True(Open(player));
		// The player is only placed on odd row and column indices.
		Assert.Equal(1, Cell(player.x) % 2);
		Assert.Equal(1, Cell(player.z) % 2);
		foreach (string item in new[] { "Mushroom(Clone)", "Coin(Clone)", "Canoptic(Clone)" })
		{
			Assert.NotEmpty(Game.Named(item));
			Assert.All(Game.Named(item), o => Assert.True(Open(o.transform.position)));
		}
		Game.One("Ghoulie(Clone)");
		Game.Run("wait 0.5");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMazeLargerThanTheDefaultBuildsWhole()
	{
		// Load without Start runs no frame yet, so the size set next is in place before the maze
		// is built.
		Game.Load(2);
		// What Awake does with inspector sizes of 31.
		MazeGenerator.height = MazeGenerator.width = 31;
		Game.Run("wait 0.02");
		Assert.Empty(Engine.Errors);
		Assert.Equal(31 * 31, Game.Named("Wall(Clone)").Length + Game.Named("Floor(Clone)").Length);
		Game.One("Player(Clone)");
	}

	[Fact]
	public void ConvertMazeLaysTheWalkersPiecesInstead()
	{
		Game.Load(2);
		// Set before the first frame, so that frame builds the walker's North, East, South and
		// West pieces and no walls or player.
		Object.FindObjectsOfType(typeof(MazeGenerator)).Cast<MazeGenerator>().Single().convertMaze = true;
		Game.Run("wait 0.02");
		int[] pieces = new[] { "North", "East", "South", "West" }.Select(p => Game.Named(p + "(Clone)").Length).ToArray();
		Assert.Equal(800, pieces.Sum());
		Assert.All(pieces, n => Assert.True(n > 0));
		Assert.Empty(Game.Named("Wall(Clone)"));
		Assert.Empty(Game.Named("Player(Clone)"));
	}

	[Fact]
	public void MushroomTurnsToThePlayerGlowsNearAndIsPickedWithP()
	{
		Game.Start(2);
		// Coins and the ghoul are cleared away so neither one changes the coin count or the
		// player's state during the test.
		foreach (GameObject coin in Game.Named("Coin(Clone)")) Object.Destroy(coin);
		Game.One("Ghoulie(Clone)").transform.position = new Vector3(1000, 0, 1000);
		GameObject shroom = Game.Named("Mushroom(Clone)")[0];
		Renderer cap = shroom.GetComponentsInChildren<Renderer>()[0];
		Color colour = cap.material.color;
		Vector3 at = shroom.transform.position;

		Game.Move(at - new Vector3(0, 0, 2));
		Game.Look(at);
		Game.Run("wait 0.02");
		Vector3 toPlayer = (Game.Player.transform.position - at).normalized;
		Assert.True(Vector3.Dot(shroom.transform.forward, toPlayer) > 0.99f);
		// A red channel above 10 is well past the usual 0 to 1 range, which shows the cap glowing
		// while the player stands 2 units away.
		Assert.True(cap.material.color.r > 10);
		Game.Move(at - new Vector3(0, 0, 5));
		Game.Run("wait 0.02");
		Assert.Equal(colour, cap.material.color);

		Game.Move(at - new Vector3(0, 0, 2));
		int coins = PlayerControl.coins;
		Game.Run("press P");
		Assert.True(shroom == null);
		Game.Run("wait 0.02");
		// Picking the mushroom either adds coins or sets the ghoul chasing and draws its warning
		// label.
		Assert.True(PlayerControl.coins > coins || (GoulieAI.doChase && Engine.Drawn.Contains("label: Ghoulie is chasing you! RUN!")));
	}
}
