/*
 * Covers the lobby on level 3, with its IP and port fields, hosting a server, loading the maze
 * level over the network, carving the maze there, and connecting as a client and disconnecting.
 */
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
	[Fact]
	public void MultiPlayerOpensTheLobbyAndABadPortKeepsTheLastOne()
	{
		Game.Start(0);
		Game.Run("click Multi Player");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(new[] { "button: Connect", "button: Start Server", "field 0: 127.0.0.1", "field 1: 25000" }, Engine.Drawn);
		// "port" is not a number, so the field keeps 26000, the last valid port typed.
		Game.Run("type 1 26000", "type 1 port", "wait 0.02");
		Assert.Contains("field 1: 26000", Engine.Drawn);
	}

	[Fact]
	public void ServerLoadLevelLoadsTheMazeAndHoldsTheNetworkTwoSecondsMore()
	{
		Game.Start(3);
		Game.Run("click Start Server", "wait 0.02");
		Assert.True(Network.isServer);
		Assert.Equal(new[] { "label: IP Address: 127.0.0.1:25000", "button: LoadLevel", "button: Disconnect" }, Engine.Drawn);

		// Loading goes through the network with level prefix 1. Message queue and sending stay
		// paused for 2 seconds after that, so they are still off at 1.9 seconds and on again at
		// 2.0.
		Game.Run("click LoadLevel");
		Assert.Contains("Loading level Maze with prefix 1", Engine.Logs);
		Assert.Equal("Maze", Application.loadedLevelName);
		Assert.Equal(1, Network.levelPrefix);
		Game.Run("wait 1.9");
		Assert.False(Network.isMessageQueueRunning);
		Assert.False(Network.sendingEnabled);
		Game.Run("wait 0.1");
		Assert.True(Network.isMessageQueueRunning);
		Assert.True(Network.sendingEnabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ServerCarvesTheMazeThroughTheNetworkAndGoHidesTheMenu()
	{
		Game.Start(3);
		// The 2 second wait lets the network pause end before the size menu is used.
		Game.Run("click Start Server", "click LoadLevel", "wait 2");
		Assert.Contains("label: Choose a maze size:", Engine.Drawn);
		Game.Run("type 0 4", "type 1 2", "click GO");
		// As a server the carving goes through the network path: Grid.start stays false and the
		// player is marked as multiplayer.
		Assert.False(GameObject.Find("Grid").GetComponent<Grid>().start);
		Assert.True(PlayerControl.isMultiplayer);
		Game.Run("wait 0.5");
		Assert.Empty(Engine.Errors);
		Assert.Equal(8, Game.Named(",0,").Length);
		Assert.Contains(Engine.Logs, l => l.StartsWith("We're done!") && l.EndsWith("for a 4 by 2 grid."));
		Assert.Equal(10, Game.Named("Coin(Clone)").Length);
		Game.One("Ghoulie(Clone)");
		Game.One("Player(Clone)");
	}

	[Fact]
	public void ConnectJoinsTheFieldsServerAndDisconnectGoesToTheMenu()
	{
		Game.Start(3);
		// The client connects to the port typed into field 1, and the label then shows that port.
		Game.Run("type 1 26000", "click Connect", "wait 0.02");
		Assert.True(Network.isClient);
		Assert.Equal(new[] { "label: IP Address: 127.0.0.1:26000", "button: Disconnect" }, Engine.Drawn);
		Game.Run("click Disconnect");
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.Equal(0, Application.loadedLevel);

		Game.Run("click Start Server", "click LoadLevel", "wait 2", "type 0 4", "type 1 2", "click GO", "wait 0.5");
		Assert.NotEmpty(Game.Named(",0,"));
		// Disconnecting from a built maze must load level 0 exactly once, and that clears the grid
		// and its cells.
		int loads = Engine.Loads;
		Game.Run("click Disconnect");
		Assert.Equal(loads + 1, Engine.Loads);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Contains("button: Start Server", Engine.Drawn);
		Assert.Empty(Game.Named("Grid"));
		Assert.Empty(Game.Named(",0,"));
		Game.Run("wait 0.1");
		Assert.Empty(Engine.Errors);
	}
}
