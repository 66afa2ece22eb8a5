using UnityEngine;

public class PlayerControl : MonoBehaviour 
{
	
    public Transform PlayerPrefab;
    public Grid grid;
    public static int coins = 0;
    public static bool isMazeDone = false, doSpawnBossRoom;
    public static bool didSpawnBossRoom;
    public static int bossPillerHitCount;
    public static bool isMultiplayer;
    public static bool showMazeGenerationGUI = false;
    public static int numGhouliesBeforeBoss = 1;
    public static bool isMainMenuGUIDisplay = true;
    public static int mazeWidth, mazeHeight;
    public static bool hasCreatedBossRoom;
    public static bool Loaded = false;

    void Awake() {
        DontDestroyOnLoad(this);
        // Loaded is static, so only the first Awake shows the main menu.
        if (!Loaded)
        {
            isMainMenuGUIDisplay = true;
            showMazeGenerationGUI = false;
            Loaded = true;
        }
        else
        {
            isMainMenuGUIDisplay = false;
            showMazeGenerationGUI = true;
        }
        // This runs after both branches, so the maze generation GUI is always shown after Awake.
        showMazeGenerationGUI = true;
        // Each new maze starts a new round: no pillar hit, no boss room built and no fight yet.
        bossPillerHitCount = 0;
        didSpawnBossRoom = false;
        Boss.doFight = false;
    }


    void Update ()
	{
		
		if(PlayerControl.isMazeDone)
		{
			// The flag is cleared before spawning, so each completed maze spawns exactly one
			// player.
			PlayerControl.isMazeDone = false;
			SpawnPlayer();
		}
		
		//change if we are multiplayer or single player
		if(Network.peerType == NetworkPeerType.Disconnected)
		{
			isMultiplayer = false;
		}
		else
		{
			if(Network.peerType == NetworkPeerType.Client ||
			   Network.peerType == NetworkPeerType.Server)
			{
				isMultiplayer = true;
			}
		}
	}
	
	void SpawnPlayer()
	{
		// x and z are drawn from the grid size in world units and truncated. In multiplayer, each
		// peer picks its own spot.
		int randX = (int)Random.Range(0, grid.GridSize.x);
		int randZ = (int)Random.Range(0, grid.GridSize.z);

		if(isMultiplayer)
		{
			//spawn random position for multiplayer
			Network.Instantiate(PlayerPrefab, new Vector3(randX,3f,randZ),Quaternion.identity, 0);
		}
		else
		{
			//spawn default position for single player
			Instantiate(PlayerPrefab, new Vector3(randX,3f,randZ), Quaternion.identity);
		}
	}
}
