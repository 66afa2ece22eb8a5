/*
 * Drives the menu level 1 through typed commands: the size buttons and typed fields carve a grid,
 * then the tests check its cells, walls and posts, the items, the HUD, the sky camera toggle,
 * cursor locking, and an object kept across level loads. Objects whose names contain ",0," are the
 * grid cells, one for each cell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuAndMazeTests
{
	[Fact]
	public void MainMenuSinglePlayerOpensTheMazeSizeMenu()
	{
		Game.Start(0);
		Assert.Contains("button: Single Player", Engine.Drawn);
		Assert.Contains("button: Multi Player", Engine.Drawn);
		// Clicking the button loads level 1, so the maze size menu is drawn straight away.
		Game.Run("click Single Player");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("label: Choose a maze size:", Engine.Drawn);
	}

	static bool Has(Transform cell, string child) { return cell.FindChild(child) != null; }

	[Fact]
	public void SizeButtonCarvesTheMazeStepByStepAndFillsIt()
	{
		Game.Start(1);
		Game.Run("click 10 x 3");
		// The grid appears as soon as the button is clicked, 10 x 3 = 30 cells, but carving runs
		// over later frames, so the done log only shows after the wait.
		Assert.Equal(30, Game.Named(",0,").Length);
		Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("We're done!"));
		Game.Run("wait 1.5");
		// The log gives the size in the reverse order of the button.
		Assert.Single(Engine.Logs, l => l.StartsWith("We're done!") && l.EndsWith("for a 3 by 10 grid."));

		Transform[] cells = Grid.GridArr.Cast<Transform>().ToArray();
		Assert.All(cells, c => Assert.True(c.GetComponent<Cell>().IsOpened));
		// A carved tree of 30 cells has 29 passages, each through the two walls between its cells.
		Assert.Equal(4 * 30 - 2 * 29, cells.Sum(Game.Walls));
		// A post stays only where both walls beside it are down.
		Assert.Contains(Engine.Logs, l => l.EndsWith("Removed"));
		foreach (Transform c in cells)
		{
			// Each post is tied to a pair of walls: Post1 to Wall2 and Wall3, Post2 to Wall2 and
			// Wall4, Post3 to Wall1 and Wall3, Post4 to Wall1 and Wall4.
			Assert.Equal(!Has(c, "Wall2") && !Has(c, "Wall3"), Has(c, "Post1"));
			Assert.Equal(!Has(c, "Wall2") && !Has(c, "Wall4"), Has(c, "Post2"));
			Assert.Equal(!Has(c, "Wall1") && !Has(c, "Wall3"), Has(c, "Post3"));
			Assert.Equal(!Has(c, "Wall1") && !Has(c, "Wall4"), Has(c, "Post4"));
		}

		// A w component below 1 shows that each jar has been turned away from its starting
		// rotation.
		Assert.All(Game.Named("Canoptic(Clone)"), j => Assert.True(j.transform.rotation.w < 0.99999f));
		Assert.NotEmpty(Game.Named("Ankh(Clone)"));
		Assert.Equal(10, Game.Named("Coin(Clone)").Length);
		Game.One("Ghoulie(Clone)");
		Game.One("Player(Clone)");
		Assert.True(Screen.lockCursor);
		Assert.True(GameObject.Find("Crosshair").GetComponent<GUITexture>().enabled);
		Assert.DoesNotContain("label: Choose a maze size:", Engine.Drawn);
	}

	[Fact]
	public void GoCarvesTheTypedSizeOnlyWhenBothAreNumbers()
	{
		Game.Start(1);
		// "ten" is not a number, so GO does nothing. Field 1 still holds 2 afterwards, and that is
		// why typing only field 0 below gives a 4 by 2 grid of 8 cells.
		Game.Run("type 0 ten", "type 1 2", "click GO", "wait 0.1");
		Assert.Contains("label: Choose a maze size:", Engine.Drawn);
		Assert.Empty(Game.Named(",0,"));

		Game.Run("type 0 4", "click GO", "wait 0.5");
		Assert.Equal(8, Game.Named(",0,").Length);
		Assert.Contains(Engine.Logs, l => l.StartsWith("We're done!") && l.EndsWith("for a 4 by 2 grid."));
	}

	[Fact]
	public void HudCountsTheCoinsThePlayerTakes()
	{
		Game.Maze();
		Game.One("Ghoulie(Clone)").transform.position = new Vector3(1000, 0, 1000);
		Assert.Contains("label: Coins: 0", Engine.Drawn);
		// The coin must be more than 3 units from the player, so it is not taken before its motion
		// has been sampled.
		GameObject coin = Game.Named("Coin(Clone)").First(c => Vector3.Distance(c.transform.position, Game.Player.transform.position) > 3);
		float top = float.MinValue, bottom = float.MaxValue;
		// 100 waits of 0.02 make 2 seconds, during which the coin has to bob somewhere between 0.9
		// and 1.1 in height.
		for (int i = 0; i < 100; i++)
		{
			Game.Run("wait 0.02");
			top = Mathf.Max(top, coin.transform.position.y);
			bottom = Mathf.Min(bottom, coin.transform.position.y);
		}
		Assert.InRange(bottom, 0.899f, 1.101f);
		Assert.InRange(top, 0.899f, 1.101f);
		Assert.True(top - bottom > 0.05f);

		Game.Move(coin.transform.position);
		Game.Run("wait 0.02");
		Assert.True(coin == null);
		Assert.True(PlayerControl.coins > 0);
		// The HUD label only shows the new count after one more frame.
		Game.Run("wait 0.02");
		Assert.Contains("label: Coins: " + PlayerControl.coins, Engine.Drawn);
	}

	[Fact]
	public void TabShowsTheSkyCameraAndEscapeUnlocksTheCursor()
	{
		Game.Start(1);
		Assert.DoesNotContain("texture: Crosshair", Game.Print("screen"));
		Game.Run("click 10 x 3", "wait 1.5");
		Assert.Same(Game.Player.transform, Camera.main.transform.parent);
		string[] shown = Game.Print("screen");
		Assert.Equal(new[] { "camera: Main Camera", "texture: Crosshair", "cursor locked" }, shown.Skip(shown.Length - 3));

		Game.Run("move 5 3 7", "hold Tab", "wait 0.1");
		shown = Game.Print("screen");
		Assert.Contains("camera: Sky Camera", shown);
		Assert.DoesNotContain("camera: Main Camera", shown);
		// The sky camera hovers 60 units above the player's x and z.
		Assert.Equal(new Vector3(5, 60, 7), GameObject.Find("Sky Camera").transform.position);
		Game.Run("release Tab", "wait 0.1");
		shown = Game.Print("screen");
		Assert.Contains("camera: Main Camera", shown);
		Assert.DoesNotContain("camera: Sky Camera", shown);

		Game.Run("press Escape");
		Assert.DoesNotContain("cursor locked", Game.Print("screen"));
	}

	[Fact]
	public void DontDestroyOnLoadKeepsItsObjectAcrossALevelLoad()
	{
		Game.Start(1);
		GameObject crosshair = GameObject.Find("Crosshair"), sky = GameObject.Find("Sky Camera");
		// The new level takes effect after a frame. The sky camera is removed with the old level,
		// while the same crosshair object stays.
		Application.LoadLevel(0);
		Game.Run("wait 0.02");
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(sky == null);
		Assert.True(crosshair != null);
		Assert.Same(crosshair, GameObject.Find("Crosshair"));
	}
}
