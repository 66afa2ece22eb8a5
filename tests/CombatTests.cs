/*
 * These tests drive the game through Game helpers: Maze builds a level, Run plays scripted steps
 * such as "press R", "hold LeftShift" or "wait 0.8", and Move and Look place the player and turn
 * its view. Results are read from object names, from Engine.Drawn labels and Engine.Logs, and from
 * static fields of PlayerControl and Boss. They cover the shooter and dropper, gummies, a
 * Ghoulie's fight and coin theft, the boss room, the boss and the pillars that end the round.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
	/// <summary>
	/// Game.Named matches part of a name ("Piller(Clone)" below finds all three pillars), so the
	/// colour keeps shots of other colours out.
	/// </summary>
	static GameObject[] Shots(string colour) { return Game.Named(colour + " Shot(Clone)"); }

	[Fact]
	public void ShooterFiresAlongTheFacingAtMostOncePerFireRateAndNotWithShift()
	{
		Game.Maze();
		Vector3 at = Game.Player.transform.position;
		Game.Look(at + new Vector3(10, 0, 0));
		// Both presses fall within one fire-rate period, so a single Red shot exists; with the
		// target 10 units along +x, its velocity is (20, 0, 0).
		Game.Run("press R", "press R");
		Rigidbody shot = Assert.Single(Shots("Red")).rigidbody;
		Assert.True(Vector3.Distance(new Vector3(20, 0, 0), shot.velocity) < 0.001f);

		// The wait lets the fire rate pass; with LeftShift held, G goes to the dropper rather than
		// the shooter, so no Green shot appears.
		Game.Run("wait 0.8", "hold LeftShift", "press G", "release LeftShift", "wait 0.02");
		Assert.Empty(Shots("Green"));
		// G fires, and B in the same run is held back by the fire rate.
		Game.Run("press G", "press B");
		Assert.Single(Shots("Green"));
		Assert.Empty(Shots("Blue"));

		// Backing away one unit in a frame (-50 a second) takes that from the shot's push.
		Game.Run("wait 0.8");
		Game.Move(at - new Vector3(1, 0, 0));
		Game.Run("press B");
		// The shot's push of 20 along +x, less the 1 unit backed away, leaves (19, 0, 0).
		Assert.True(Vector3.Distance(new Vector3(19, 0, 0), Assert.Single(Shots("Blue")).rigidbody.velocity) < 0.001f);
	}

	[Fact]
	public void DropperDropsAGummyOfEachColourWithShift()
	{
		Game.Maze();
		Vector3 dropper = GameObject.Find("Dropper").transform.position;
		// With LeftShift held, each colour key drops a gummy at the dropper, and no shot is fired.
		Game.Run("hold LeftShift", "press R", "press G", "press B", "release LeftShift");
		foreach (string name in new[] { "Red Gummy", "Green Gummy", "Blue Gummy" })
			Assert.Equal(dropper, Game.One(name).transform.position);
		Assert.Empty(Game.Named("Shot(Clone)"));
	}

	[Fact]
	public void GummyInViewBrightensNearTheEyeAndIsEatenWithE()
	{
		Game.Maze();
		Vector3 spot = new Vector3(0, -2, 0);
		Game.Move(spot);
		Game.Run("hold LeftShift", "press R", "release LeftShift");
		GameObject gummy = Game.One("Red Gummy");

		Game.Move(spot - new Vector3(0, 0, 2));
		Game.Look(spot);
		Game.Run("wait 0.02");
		// Printed as name, position, colour: 2 units from the eye, the red gummy is raised to (11,
		// 10, 10).
		Assert.Equal(new[] { "Red Gummy (0.0, -2.0, 0.0) RGBA(11.000, 10.000, 10.000, 1.000)" }, Game.Print("objects Red Gummy"));
		Game.Move(spot - new Vector3(0, 0, 12));
		Game.Run("wait 0.02");
		// At 12 units it is plain red again, so the brightening depends on nearness.
		Assert.Equal(new[] { "Red Gummy (0.0, -2.0, 0.0) RGBA(1.000, 0.000, 0.000, 1.000)" }, Game.Print("objects Red Gummy"));

		Game.Move(spot - new Vector3(0, 0, 2));
		Game.Look(spot - new Vector3(0, 0, 10));
		// The view is turned away from the gummy, so holding E eats nothing.
		Game.Run("hold E", "wait 0.1");
		Assert.True(gummy != null);
		Game.Look(spot);
		// E is still held, so once the view turns back, the gummy is destroyed within two frames.
		Game.Run("wait 0.04");
		Assert.True(gummy == null);
	}

	static string[] Weakness()
	{
		// The three lines after this label are the colours that beat the Ghoulie, in order;
		// "label: " is cut from each.
		int i = Engine.Drawn.IndexOf("label: Ghoulie Weakness: ");
		return Engine.Drawn.Skip(i + 1).Take(3).Select(l => l.Substring("label: ".Length)).ToArray();
	}

	/// <summary>
	/// With one Ghoulie left before the boss, beating it announces the boss room and spawns a Boss;
	/// with two, the count only drops to one.
	/// </summary>
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void GhoulieFacesThePlayerAndIsBeatenByItsColoursInOrder(int ghoulies)
	{
		Game.Maze();
		Assert.Empty(Engine.Errors);
		// The path search from the Ghoulie's start reaches (0,0), at least two steps away.
		Assert.True(int.Parse(Engine.Logs.Single(l => l.StartsWith("The number of nodes between startPos and 0,0: ")).Split(": ")[1]) > 2);
		PlayerControl.numGhouliesBeforeBoss = ghoulies;
		GameObject ghoulie = Game.One("Ghoulie(Clone)");
		GoulieAI ai = ghoulie.GetComponent<GoulieAI>();
		Game.Move(ghoulie.transform.position + new Vector3(0, 0, 5));
		float before = Vector3.Distance(ghoulie.transform.position, ai.cellToMoveTo);
		Game.Run("wait 0.1");
		// Within 0.1 s the Ghoulie has either moved closer to its target cell or looked for a new
		// one.
		Assert.True(Vector3.Distance(ghoulie.transform.position, ai.cellToMoveTo) < before || Engine.Logs.Count(l => l.StartsWith("Ghoulie looking")) > 1);
		// Stopping the Ghoulie leaves only its turning to test.
		ai.speed = 0;
		Game.Run("wait 0.02");
		Vector3 toPlayer = (Game.Player.transform.position - ghoulie.transform.position).normalized;
		Assert.True(Vector3.Dot(ghoulie.transform.forward, toPlayer) > 0.99f);

		string[] weakness = Weakness();
		Assert.All(weakness, w => Assert.Contains(w, new[] { "Red", "Green", "Blue" }));
		Assert.Contains("label: You hit: ___ ___ ___", Engine.Drawn);
		Vector3 at = ghoulie.transform.position;
		Game.Move(at - new Vector3(0, 0, 3));
		Game.Look(at);
		// The first of R, G and B whose letter differs from the first colour; for example, a list
		// starting with Green gives "R".
		string wrong = new[] { "R", "G", "B" }.First(k => !weakness[0].StartsWith(k));
		Game.Run("wait 0.02", "press " + wrong, "wait 0.3");
		Assert.Contains("label: You hit: NO ___ ___", Engine.Drawn);
		// A correct second colour counts in the second slot even after a miss in the first.
		Game.Run("wait 0.5", "press " + weakness[1][0], "wait 0.3");
		Assert.Contains("label: You hit: NO YES ___", Engine.Drawn);
		// After 6 s the row is reset to blanks.
		Game.Run("wait 6");
		Assert.Contains("label: You hit: ___ ___ ___", Engine.Drawn);

		// The waits of 0.8 s let the fire rate pass between shots.
		Game.Run("press " + weakness[0][0], "wait 0.8");
		Assert.Contains("label: You hit: YES ___ ___", Engine.Drawn);
		Game.Run("press " + weakness[1][0], "wait 0.8", "press " + weakness[2][0], "wait 0.3");
		Assert.Contains("label: You hit: YES YES YES", Engine.Drawn);
		// Once beaten, the Ghoulie is hidden first and destroyed between 3.5 s and 4 s later.
		Assert.All(ghoulie.GetComponentsInChildren<Renderer>(), x => Assert.False(x.enabled));
		Assert.Equal(ghoulies - 1, PlayerControl.numGhouliesBeforeBoss);
		Assert.Equal(ghoulies == 1, Engine.Drawn.Contains("label: The last Ghoulie has dissapeared! The Boss room is available now!"));
		Assert.Equal(ghoulies == 1 ? 1 : 0, Game.Named("Boss(Clone)").Length);
		Game.Run("wait 3.5");
		Assert.True(ghoulie != null);
		Game.Run("wait 0.5");
		Assert.True(ghoulie == null);
	}

	[Fact]
	public void GhoulieStealsCoinsWhenThePlayerIsJustOverAUnitAway()
	{
		Game.Maze();
		GameObject ghoulie = Game.One("Ghoulie(Clone)");
		ghoulie.GetComponent<GoulieAI>().speed = 0;
		// The coins are removed first, so only the Ghoulie changes the count.
		foreach (GameObject coin in Game.Named("Coin(Clone)")) Object.Destroy(coin);
		Game.Run("wait 0.02");
		PlayerControl.coins = 7;
		Game.Move(ghoulie.transform.position + new Vector3(1.1f, 0, 0));
		Game.Run("wait 0.02");
		// 1.1 units away, one steal takes 7 down to 2.
		Assert.Equal(2, PlayerControl.coins);
		Assert.Contains("label: The Ghoulie just stole some of your coins!", Engine.Drawn);
		// One steal for each message: the next comes once it has gone, 4 seconds on.
		Game.Run("wait 3.9");
		Assert.Equal(2, PlayerControl.coins);
		Game.Run("wait 0.2");
		Assert.Equal(0, PlayerControl.coins);

		// At 0.9 units nothing is taken.
		PlayerControl.coins = 7;
		Game.Move(ghoulie.transform.position + new Vector3(0.9f, 0, 0));
		Game.Run("wait 0.1");
		Assert.Equal(7, PlayerControl.coins);

		// A body that is neither a shot nor the player takes nothing.
		GameObject rock = new GameObject("Rock");
		rock.AddComponent<Collider>();
		rock.AddComponent<Rigidbody>();
		rock.transform.position = ghoulie.transform.position;
		Game.Run("wait 0.02");
		Assert.Equal(7, PlayerControl.coins);
	}

	[Fact]
	public void BossRoomIsBuiltByKAndOnceByTheBeatenGhouliesFlag()
	{
		Game.Maze();
		int coins = Game.Named("Coin(Clone)").Length;
		Game.Run("press K");
		// K builds 3 path cells and a 5 x 5 room of 25 cells.
		Assert.Equal(3, Game.Named("BOSS PATH").Length);
		GameObject[] room = Game.Named("BOSS ROOM");
		Assert.Equal(25, room.Length);
		// Open inside: only the room's outer walls stand, less the one to the path.
		Assert.Equal(19, room.Sum(c => Game.Walls(c.transform)));
		// The room also adds 15 coins.
		Assert.Equal(coins + 15, Game.Named("Coin(Clone)").Length);
		foreach (string name in new[] { "Boss(Clone)", "Boss Trigger(Clone)", "RPiller(Clone)", "GPiller(Clone)", "BPiller(Clone)" })
			Game.One(name);

		// The flag builds a second room (50 cells in all), and setting it again adds none.
		PlayerControl.doSpawnBossRoom = true;
		Game.Run("wait 0.1");
		Assert.Equal(50, Game.Named("BOSS ROOM").Length);
		PlayerControl.doSpawnBossRoom = true;
		Game.Run("wait 0.1");
		Assert.Equal(50, Game.Named("BOSS ROOM").Length);
	}

	[Fact]
	public void TriggerStartsTheFightAndTheBossFacesAndAttacksThePlayer()
	{
		Game.Maze();
		Game.Run("press K");
		GameObject boss = Game.One("Boss(Clone)");
		Vector3 start = boss.transform.position;
		// Melee with the player in reach: one hit at a time, each lasting half a second.
		Game.Move(start - new Vector3(0, 0, 0.5f));
		// Twenty calls across 0.4 s with the player in reach give a single "OW!" log.
		for (int i = 0; i < 20; i++)
		{
			boss.SendMessage("moveToPlayerAttackAndMoveBack");
			Game.Run("wait 0.02");
		}
		Assert.Single(Engine.Logs, l => l == "OW! Don't hurt me!");

		// Stepping on the trigger starts the fight and removes the Dropper and the Shooter.
		Game.Move(Game.One("Boss Trigger(Clone)").transform.position);
		Game.Run("wait 0.02");
		Assert.True(Boss.doFight);
		Assert.Null(GameObject.Find("Dropper"));
		Assert.Null(GameObject.Find("Shooter"));

		Game.Run("wait 2");
		Vector3 toPlayer = (Game.Player.transform.position - boss.transform.position).normalized;
		Assert.True(Vector3.Dot(boss.transform.forward, toPlayer) > 0.99f);
		Animator animator = boss.GetComponent<Animator>();
		Assert.True(animator.GetBool("Idle"));
		bool threw = Game.Named("Shot(Clone)").Length > 0, walked = Vector3.Distance(start, boss.transform.position) > 1;
		// After 2 s the boss has either thrown a shot and is throwing or idle, or has walked more
		// than a unit.
		Assert.True(threw ? animator.GetBool("DoThrow") || animator.GetBool("DoIdle") : walked && animator.GetBool("DoWalk"));
	}

	[Fact]
	public void PillarsFallOnlyToTheirColourAndThreeReloadTheMaze()
	{
		Game.Maze();
		Game.Run("press K");
		GameObject sky = GameObject.Find("Sky Camera");
		foreach (string colour in new[] { "R", "G", "B" })
		{
			GameObject pillar = Game.One(colour + "Piller(Clone)");
			Vector3 at = pillar.transform.position;
			Game.Move(at - new Vector3(0, 0, 3));
			Game.Look(at);
			Game.Run("wait 0.02");
			if (colour == "R")
			{
				// A wrong colour leaves the red pillar standing.
				Game.Run("press G", "wait 0.8");
				Assert.True(pillar != null);
			}
			Game.Run("press " + colour, "wait 0.8");
			// Each correct colour raises bossPillerHitCount; the third pillar reloads the maze, so
			// its count is not checked here.
			if (colour != "B") Assert.Equal(colour == "R" ? 1 : 2, PlayerControl.bossPillerHitCount);
		}
		// The third pillar loads level 1, which destroys the sky camera and shows the maze-size
		// menu.
		Assert.True(sky == null);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Game.Named("Piller(Clone)"));
		Assert.Contains("label: Choose a maze size:", Engine.Drawn);
		Game.One("Grid");
		Assert.Empty(Game.Named(",0,"));
		Game.Run("wait 0.1");
		Assert.Empty(Engine.Errors);

		// The next round starts afresh: its boss room stays, and its boss waits for the trigger.
		Game.Run("click 10 x 3", "wait 1.5", "press K", "wait 0.1");
		Assert.Equal(3, Game.Named("Piller(Clone)").Length);
		Assert.False(Boss.doFight);
	}
}
