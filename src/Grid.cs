/*
 * Builds a square-cell maze in a Unity scene and fills it with objects, either locally or through
 * Unity's legacy networking. The OnGUI menu sets GridSize, CreateGrid spawns the cells into the
 * static GridArr and schedules FindNext, and SetStart then seeds Set with cell (0,0). FindNext
 * carves a depth-first path one step per call by raycasting away the walls between neighbours.
 * When Set empties, FindNext trims overlapping posts, spawns jars, ankhs, coins and a ghoulie, and
 * raises PlayerControl.isMazeDone. Update later builds a boss room off the grid's edge, and every
 * spawn and destroy branches on PlayerControl.isMultiplayer between Network and local calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour {
    public Transform CellPrefab;
    public Transform CanopticPrefab;
    public Transform CoinPrefab;
    public Transform PlayerPrefab;
    public Transform GhouliePrefab;
    public Transform BossPrefab;
	/// <summary>
	/// Count of coins CreateStaticObjects scatters on random cells; zero or less spawns none.
	/// </summary>
	public int CoinNumber;
	public Transform BossTrigger;
	public Transform AnkhPrefab;
	public Transform redPPrefab;
	public Transform greenPPrefab;
	public Transform bluePPrefab;
	public GUISkin guiskin;

	public GUITexture crosshair;
    /// <summary>
    /// Cell counts, x across and z deep; the y component is ignored and the menu sets it to 0,
    /// while x and z are truncated to int wherever they size or bound the grid.
    /// </summary>
    public Vector3 GridSize;
    /// <summary>
    /// World distance between neighbouring cell centres, and also the ray length in ClearWalls, so
    /// a ray from one cell centre just reaches the next.
    /// </summary>
    public float Buffer;

	/// <summary>
	/// Written only by getWidth and getHeight; nothing else in this class reads them.
	/// </summary>
	private int Width;
	private int Height;

    /// <summary>
    /// Static, so every Grid shares one array, replaced on each CreateGrid; indexed [x, z] by cell
    /// index, not by world position.
    /// </summary>
    public static Transform[,] GridArr;
    /// <summary>
    /// Cells on the carving frontier, newest at index 0; FindNext always extends from Set[0], and
    /// the maze counts as finished once the list is empty.
    /// </summary>
    public List<Transform> Set = new List<Transform>();
    /// <summary>
    /// Cells with no unopened neighbour left, appended as FindNext backs out of them; this class
    /// only writes it.
    /// </summary>
    public List<Transform> CompletedSet = new List<Transform>();

	//GUI and gridsize code
	private	string userW = "10"; //default user input value for gridsize
	private string userH = "10";

	/// <summary>
	/// While true, OnGUI draws the size menu; choosing a size or receiving hideGUI clears it.
	/// </summary>
	public bool start = true;
	
	/// <summary>
	/// Step offsets tried by FindNext; it indexes them modulo 4, so the list needs at least four
	/// entries, and only their x and z are used, truncated to int.
	/// </summary>
	public List<Vector3> Directions;
	
	/// <summary>
	/// Spawns the full grid into GridArr, then schedules FindNext to repeat every 0.001 seconds;
	/// callers follow it with SetStart, because FindNext ends generation as soon as it finds Set
	/// empty.
	/// </summary>
	public void CreateGrid() {
		// Cells go at index times Buffer, so with Buffer 3 the cell at index (2,4) sits at world
		// (6,0,12), is named "(2,0,4)" and keeps (2,0,4) as its Position, which FindNext reads
		// back as the grid index.
		int x = (int)GridSize.x, y = (int)GridSize.z;
		GridArr = new Transform[x,y];
		for (int i = 0; i < x; i++) {
			for (int j = 0; j < y; j++) {
				Transform cell;

				if(PlayerControl.isMultiplayer)
				{
					cell = (Transform)Network.Instantiate (CellPrefab, new Vector3(i, 0, j) * Buffer, Quaternion.identity, 0);
				}
				else
				{
					cell = (Transform)Instantiate (CellPrefab, new Vector3(i, 0, j) * Buffer, Quaternion.identity);
				}
				cell.name = string.Format("({0},0,{1})", i, j);
				cell.parent = this.transform;
				cell.GetComponent<Cell>().Position = new Vector3(i, 0, j);
				GridArr[i, j] = cell;
			}
		}
		
		// start finding where to go
		InvokeRepeating("FindNext", 0, 0.001f);
	}

	/// <summary>
	/// Builds a three-cell corridor leading out of grid cell [width-1, 0] toward negative z and a 5
	/// by 5 room below it that reaches past the grid's edge toward positive x, opens every wall
	/// along the corridor and inside the room, then fills the room with coins, the boss, a trigger
	/// and three coloured prefabs.
	/// </summary>
	public void CreateBossRoom() 
	{
		int[] exitColumns = {0, (int)GridSize.x - 1};
		int pathLength = 3;
		int roomWidth = 5, roomLength = 5;
		Transform[] bossRoomPath = new Transform[pathLength];
		Transform[,] bossRoom = new Transform[roomWidth, roomLength];
    	
		// Random.Range with int arguments excludes the upper bound, so Range(1, 2) always returns
		// 1 and the corridor always starts at the last column, row 0.
		Transform randomOut = GridArr[exitColumns[Random.Range(1,exitColumns.Length)],0];
		// With a grid one cell wide that cell sits at x = 0, so nothing is built; the z test holds
		// for any row-0 cell, whose world z is 0.
		if (randomOut.transform.position.x > 0) 
		{
			if (randomOut.transform.position.z == 0) 
			{
				for (int i = 1; i <= pathLength; i++) 
				{
					Transform pathCell;

					if(PlayerControl.isMultiplayer)
					{
						// Corridor cell i sits i * Buffer below the exit cell in z; with Buffer 3
						// and the exit at world z 0, the three cells land at z -3, -6 and -9.
						pathCell = (Transform)Network.Instantiate (CellPrefab, new Vector3 (randomOut.transform.position.x, 0, randomOut.position.z + (-i)*Buffer), Quaternion.identity, 0);
					}
					else
					{
						pathCell = (Transform)Instantiate (CellPrefab, new Vector3 (randomOut.transform.position.x, 0, randomOut.position.z + (-i)*Buffer), Quaternion.identity);
					}

					// The name's first number is the x index (world x divided by Buffer) and the
					// second is the step along the corridor, 1 to 3.
					pathCell.name = string.Format ("BOSS PATH ({0},0,{1})", randomOut.transform.position.x / Buffer, i);
					pathCell.parent = this.transform;
					bossRoomPath[i - 1] = pathCell; 
				}
				
				// Walls are cleared pairwise along the chain exit, corridor 0, 1, 2, so each ray
				// only crosses the wall between two adjacent cells.
				ClearWalls (randomOut, bossRoomPath [0]);
				for (int i = 0; i < pathLength - 1; i++)
				{
					ClearWalls (bossRoomPath [i], bossRoomPath [i + 1]);
				}
			
				// The one-dimensional overload handles the corridor array; the room gets its own
				// pass once its cells exist.
				CheckForZFightPosts (bossRoomPath);
				
				for (int i = 0; i < roomWidth; i++) 
				{
					for (int j = 0; j < roomLength; j++) 
					{
						Transform roomCell;

						if(PlayerControl.isMultiplayer)
						{
							// Room cell [i, j] is i cells right of the corridor end and j + 1
							// cells below it, so [0,0] sits directly under the corridor's last
							// cell and the room spans that column and the four beyond it.
							roomCell = (Transform)Network.Instantiate (CellPrefab, new Vector3 (bossRoomPath [pathLength - 1].position.x + i * Buffer, 0, bossRoomPath[pathLength - 1].position.z - (1 + j) * Buffer), Quaternion.identity, 0);
						}
						else
						{
							roomCell = (Transform)Instantiate (CellPrefab, new Vector3 (bossRoomPath [pathLength - 1].position.x + i * Buffer, 0, bossRoomPath [pathLength - 1].position.z - (1 + j) * Buffer), Quaternion.identity);
						}
						roomCell.name = string.Format ("BOSS ROOM ({0},0,{1})", roomCell.transform.position.x / Buffer, j);
						roomCell.parent = this.transform;
						bossRoom [i, j] = roomCell;
					}
				}
				CheckForZFightPosts (bossRoom);
				// The corridor end joins only room [0,0]; the two loops after it open every wall
				// between neighbours along j, then along i, leaving the room one open 5 by 5
				// space.
				ClearWalls (bossRoomPath[pathLength - 1], bossRoom[0,0]);
				for (int i = 0; i < roomWidth; i++) 
				{
					for (int j = 0; j < roomLength - 1; j++) 
					{
						ClearWalls (bossRoom [i, j], bossRoom [i, j + 1]);
					}
				}
				for (int i = 0; i < roomWidth - 1; i++) 
				{
					for (int j = 0; j < roomLength; j++) 
					{
						ClearWalls (bossRoom [i, j], bossRoom [i + 1, j]);
					}
				}
			
				// Coins go only on the half of the room from column roomWidth/2 onward, which is
				// columns 2 to 4 for a width of 5.
				for (int i = roomWidth / 2; i < roomWidth; i++)
				{
					for (int j = 0; j < roomLength; j++)
					{
						if(PlayerControl.isMultiplayer)
						{
							Network.Instantiate (CoinPrefab, new Vector3 (bossRoom[i,j].position.x, 1, bossRoom[i,j].position.z), Quaternion.identity, 0);
						}
						else
						{
							Instantiate (CoinPrefab, new Vector3 (bossRoom[i,j].position.x, 1, bossRoom[i,j].position.z), Quaternion.identity);
						}
					}
				}

				if(PlayerControl.isMultiplayer)
				{
					// The boss stands on room cell [3,3] and the trigger floats 1.8 units over
					// [0,0], the cell the corridor enters; the coloured prefabs take x from [1,0],
					// [2,1] and [3,2] and, in this branch, z from [0,0], putting all three in the
					// room's first row.
					Network.Instantiate (BossPrefab, new Vector3 (bossRoom [3, 3].position.x, 0.1f, bossRoom [3, 3].position.z), Quaternion.identity, 0);
					Network.Instantiate (BossTrigger, new Vector3 (bossRoom [0, 0].position.x, 1.8f, bossRoom [0, 0].position.z), Quaternion.identity, 0);
					Network.Instantiate (redPPrefab, new Vector3 (bossRoom [1,0].position.x, 0.1783061f, bossRoom [0,0].position.z), Quaternion.identity, 0);
					Network.Instantiate (greenPPrefab, new Vector3 (bossRoom [2,1].position.x, 0.1783061f, bossRoom [0,0].position.z), Quaternion.identity, 0);
					Network.Instantiate (bluePPrefab, new Vector3 (bossRoom [3,2].position.x, 0.1783061f, bossRoom [0,0].position.z), Quaternion.identity, 0);
				}
				else
				{
					Instantiate (BossPrefab, new Vector3 (bossRoom [3, 3].position.x, 0.1f, bossRoom [3, 3].position.z), Quaternion.identity);
					Instantiate (BossTrigger, new Vector3 (bossRoom [0, 0].position.x, 1.8f, bossRoom [0, 0].position.z), Quaternion.identity);
					// In this branch the z values come from [1,1], [2,2] and [1,1], so the three
					// prefabs land in rows 1, 2 and 1.
					Instantiate (redPPrefab, new Vector3 (bossRoom [1,0].position.x, 0.1783061f, bossRoom [1,1].position.z), Quaternion.identity);
					Instantiate (greenPPrefab, new Vector3 (bossRoom [2,1].position.x, 0.1783061f, bossRoom [2,2].position.z), Quaternion.identity);
					Instantiate (bluePPrefab, new Vector3 (bossRoom [3,2].position.x, 0.1783061f, bossRoom [1,1].position.z), Quaternion.identity);

				}

			}
		}

		// Set outside both ifs, so it reads true even when the width check skipped the build.
		PlayerControl.hasCreatedBossRoom = true;
	}

	/// <summary>
	/// Drops the player 3 units up at a random cell index; float Random.Range can return its upper
	/// bound, so after truncation randX runs 0 to GridSize.x inclusive, and the indices serve as
	/// world coordinates without the Buffer scaling CreateGrid applies.
	/// </summary>
	public void CreatePlayerObject() {
	
		int randX = (int)Random.Range (0, GridSize.x);
		int randZ = (int)Random.Range (0, GridSize.z);

		if(PlayerControl.isMultiplayer)
		{
			Network.Instantiate(PlayerPrefab, new Vector3(randX,3,randZ), Quaternion.identity, 0);
		}
		else
		{
			Instantiate(PlayerPrefab, new Vector3(randX,3,randZ), Quaternion.identity);
		}
	}

    /// <summary>
    /// Scatters objects over the finished maze in three passes over GridArr, jars first, then
    /// ankhs, then coins; FindNext calls it once carving is done.
    /// </summary>
    [RPC]
    public void CreateStaticObjects()
    {
        int i = 0;
        Transform g;

        int[] plusMinusOne = new int[] { -1, 1 };

       
		foreach (Transform item in GridArr)
		{
			// Random.Range(0,7) yields 0 to 6, so each cell gets a jar with chance 1 in 7, offset
			// by 1 or -1 world unit on x and on z, picked independently, scaled to 0.05 and
			// parented to the cell.
			int jarRoll = Random.Range(0,7);
			if ( jarRoll == 1)
			{
				if(PlayerControl.isMultiplayer)
				{
					g = (Transform)Network.Instantiate(CanopticPrefab, new Vector3(item.position.x + plusMinusOne[Random.Range(0, plusMinusOne.Length)], .11f, item.position.z + plusMinusOne[Random.Range(0, plusMinusOne.Length)]), Quaternion.identity, 0);
				}
				else
				{
					g = (Transform)Instantiate (CanopticPrefab, new Vector3 (item.position.x + plusMinusOne [Random.Range (0, plusMinusOne.Length)], .11f, item.position.z + plusMinusOne [Random.Range (0, plusMinusOne.Length)]), Quaternion.identity);
				}
				g.transform.localScale = new Vector3(.05f,.05f,.05f);
				g.parent = item;
			}
			
		}
		
		foreach (Transform item in GridArr)
		{
			// Each cell has a 1 in 5 chance of an ankh at its centre, 0.4 up; unlike jars and
			// coins, ankhs are not parented to the cell.
			int ankhRoll = Random.Range(0,5);
			if ( ankhRoll == 1)
			{
				if(PlayerControl.isMultiplayer)
				{
					g = (Transform)Network.Instantiate(AnkhPrefab, new Vector3(item.position.x, .4f, item.position.z), Quaternion.identity, 0);
				}
				else
				{
					g = (Transform)Instantiate (AnkhPrefab, new Vector3 (item.position.x, .4f, item.position.z), Quaternion.identity);
				}
			}
			
		}

		// Cells are drawn independently, so several coins can share one cell; each coin floats 1
		// unit up and is parented to its cell.
		while (i < CoinNumber) {
			Transform randomCell = GridArr [Random.Range (0, (int)GridSize.x), Random.Range (0, (int)GridSize.z)];

			if(PlayerControl.isMultiplayer)
			{
				g = (Transform)Network.Instantiate (CoinPrefab, new Vector3 (randomCell.position.x, 1, randomCell.position.z), Quaternion.identity, 0);
			}
			else
			{
				g = (Transform)Instantiate (CoinPrefab, new Vector3 (randomCell.position.x, 1, randomCell.position.z), Quaternion.identity);
			}
			
			g.parent = randomCell;
			i++;
		}
	}
	
	[RPC]
	public void CreateGhoulieObjects() 
	{
        // The cell is picked once before the loop, so raising this count would put every ghoulie
        // on that same cell, 2 units up.
        int NumberOfGhouls = 1;
		int i = 0;
		
		Transform randomCell = GridArr [Random.Range (0, (int)GridSize.x), Random.Range (0, (int)GridSize.z)];
		
		while (i < NumberOfGhouls) 
		{
			if(PlayerControl.isMultiplayer)
			{
				Network.Instantiate (GhouliePrefab, new Vector3 (randomCell.position.x, 2, randomCell.position.z), Quaternion.identity, 0);
			}
			else
			{
				Instantiate (GhouliePrefab, new Vector3 (randomCell.position.x, 2, randomCell.position.z), Quaternion.identity);
			}
			
			i++;
		}
	}
	
	/// <summary>
	/// Seeds the frontier with the cell at index (x, z); the menu always passes (0,0).
	/// </summary>
	private void SetStart(int x, int z) {
		AddToSet(GridArr[x,z]);
	}
	
	/// <summary>
	/// Inserting at the front makes n the cell FindNext extends next, which gives a depth-first
	/// walk; IsOpened marks it so no later step enters it again.
	/// </summary>
	private void AddToSet(Transform n) {
		Set.Insert(0, n);
		Cell c = n.GetComponent<Cell>();
		c.IsOpened = true;
	}
	
	/// <summary>
	/// One carving step per call: takes the newest frontier cell, tries its four neighbours from a
	/// random starting direction, opens the wall to the first in-bounds unopened one and pushes it;
	/// with none left the cell is retired, so the next call resumes from the cell pushed before it.
	/// </summary>
	private void FindNext() {
		if (Set.Count == 0) {
			Debug.Log ("We're done! Took " + Time.timeSinceLevelLoad + " seconds for a " + GridSize.x + " by " + GridSize.z + " grid." );
			CancelInvoke("FindNext");

			// Post trimming and spawning run once, after the last wall is cleared, so they see
			// only the walls that remain.
			CheckForZFightPosts(GridArr);

			// In multiplayer only the server carves, and the Network.Instantiate calls in these
			// already reach every peer, late joiners as well, so the server runs them once, here.
			CreateStaticObjects();
			CreateGhoulieObjects();

			Screen.lockCursor = true;
			crosshair.enabled = true;
			
			PlayerControl.isMazeDone = true;
            PlayerControl.mazeWidth = (int)GridSize.x * 3;
            PlayerControl.mazeHeight = (int)GridSize.z * 3;

			return;
		}
		
		// random next point
		Transform n = Set[0];
		Cell nc = Set[0].GetComponent<Cell>();
		
		Transform g;
		Cell gc;
		
		int x = (int)nc.Position.x;
		int z = (int)nc.Position.z;
		
		// tries counts directions across both loops, whether they fail the bounds check or hit an
		// opened cell; after the fourth, tries is 4, and the fifth draw, a repeat of the first,
		// makes it 5 and retires the cell, so each direction is checked exactly once, e.g. from
		// dirIdx 2 the order is 2, 3, 0, 1.
		int dirIdx = Random.Range(0, 4);
		int tries = 0;
		
		do {
			int nx, nz;
			do {
				Vector3 dir = Directions[dirIdx];
				nx = x + (int)dir.x;
				nz = z + (int)dir.z;
				
				dirIdx = (dirIdx + 1) % 4;
				tries++;
				// luck wasn't in my favours
				
				if (tries > 4) {
					AddToCompletedSet(n);
					return;
				}
				
			} while (nx < 0 || nz < 0 || nx >= GridSize.x || nz >= GridSize.z);
			
			
			// Reached only for an in-bounds neighbour; if it is already opened, the outer loop
			// moves on to the next direction.
			g = GridArr[nx,nz];
			gc = g.GetComponent<Cell>();
		} while (gc.IsOpened);
		
		// The wall goes first, then g becomes Set[0], so the next call continues from it.
		ClearWalls(n, g);
		AddToSet(g);
	}
	
	/// <summary>
	/// n is Set[0], so removing it makes the previous cell the newest again; CompletedSet only
	/// collects retired cells.
	/// </summary>
	private void AddToCompletedSet(Transform toAdd) {
		Set.Remove(toAdd);
		CompletedSet.Add(toAdd);
	}
	
	/// <summary>
	/// Casts from one unit above prev's origin toward next, Buffer long, and destroys the game
	/// object of each hit; with adjacent cells the ray ends at next's centre, so only the wall
	/// between them lies in its path.
	/// </summary>
	private void ClearWalls(Transform prev, Transform next) {
		RaycastHit[] hits = Physics.RaycastAll(prev.position + Vector3.up, next.position - prev.position, Buffer);
		
		foreach (RaycastHit hit in hits) {
			if(PlayerControl.isMultiplayer)
			{
				Network.Destroy(hit.transform.gameObject);
			}
			else
			{
				Destroy(hit.transform.gameObject);
			}
		}
	}


	//function for when x-large maze is played  - one of the posts spawns through a wall
    private void CheckForZFightPosts(Transform[,] cells)
    {
        // For each cell, every wall still present is compared with the two posts at its ends:
        // Wall1 with Post3 and Post4, Wall2 with Post1 and Post2, Wall3 with Post1 and Post3,
        // Wall4 with Post2 and Post4. A post whose renderer bounds overlap the wall's is
        // destroyed, and each named post must still be a child whenever its wall is present.
        foreach (Transform Current in cells)
        {
            if (Current.transform.FindChild("Wall1") != null)
            {
                if (Current.transform.FindChild("Post3").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall1").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post3").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post3").gameObject);
					}
					Debug.Log("Wall1 Post3 Removed"); 
                }
                if (Current.transform.FindChild("Post4").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall1").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post4").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post4").gameObject);
					}
						
					Debug.Log("Wall1 Post4 Removed"); 
                }
            }

            if (Current.transform.FindChild("Wall2") != null)
            {
                if (Current.transform.FindChild("Post1").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall2").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post1").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post1").gameObject);
					}
						
					Debug.Log("Wall2 Post1 Removed");
                }
                if (Current.transform.FindChild("Post2").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall2").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post2").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post2").gameObject);
					}
						
					Debug.Log("Wall2 Post2 Removed"); 
                }
            }

            if (Current.transform.FindChild("Wall3") != null)
            {
                if (Current.transform.FindChild("Post1").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall3").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post1").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post1").gameObject);
					}
						
					Debug.Log("Wall3 Post1 Removed"); 
                }

                if (Current.transform.FindChild("Post3").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall3").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post3").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post3").gameObject);
					}
						
					Debug.Log("Wall3 Post3 Removed"); 
                }
            }

            if (Current.transform.FindChild("Wall4") != null)
            {
                if (Current.transform.FindChild("Post2").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall4").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post2").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post2").gameObject);
					}
						
					Debug.Log("Wall4 Post2 Removed");
                }

                if (Current.transform.FindChild("Post4").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall4").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post4").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post4").gameObject);
					}
						
					Debug.Log("Wall4 Post4 Removed"); 
                }
            }
        }
    }

    /// <summary>
    /// Same wall and post pairs as the overload above, for a one-dimensional array such as the boss
    /// corridor.
    /// </summary>
    private void CheckForZFightPosts(Transform[] cells)
    {
        foreach (Transform Current in cells)
        {
            if (Current.transform.FindChild("Wall1") != null)
            {
                if (Current.transform.FindChild("Post3").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall1").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post3").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post3").gameObject);
					}
						
					Debug.Log("Wall1 Post3 Removed"); 
                }

                if (Current.transform.FindChild("Post4").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall1").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post4").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post4").gameObject);
					}
						
					Debug.Log("Wall1 Post4 Removed");
                }
            }

            if (Current.transform.FindChild("Wall2") != null)
            {
                if (Current.transform.FindChild("Post1").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall2").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post1").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post1").gameObject);
					}
						
					Debug.Log("Wall2 Post1 Removed"); 
                }

                if (Current.transform.FindChild("Post2").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall2").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post2").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post2").gameObject);
					}
						
					Debug.Log("Wall2 Post2 Removed");
                }
            }

            if (Current.transform.FindChild("Wall3") != null)
            {
                if (Current.transform.FindChild("Post1").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall3").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post1").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post1").gameObject);
					}
						
					Debug.Log("Wall3 Post1 Removed");
                }

                if (Current.transform.FindChild("Post3").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall3").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post3").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post3").gameObject);
					}
						
					Debug.Log("Wall3 Post3 Removed");
                }
            }

            if (Current.transform.FindChild("Wall4") != null)
            {
                if (Current.transform.FindChild("Post2").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall4").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post2").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post2").gameObject);
					}
						
					Debug.Log("Wall4 Post2 Removed"); 
                }

                if (Current.transform.FindChild("Post4").gameObject.renderer.bounds.Intersects(Current.transform.FindChild("Wall4").gameObject.renderer.bounds))
                {
					if(PlayerControl.isMultiplayer)
					{
						Network.Destroy(Current.transform.FindChild("Post4").gameObject);
					}
					else
					{
						Destroy(Current.transform.FindChild("Post4").gameObject);
					}
						
					Debug.Log("Wall4 Post4 Removed"); 
                }
            }
        }
    }

	void Update ()
	{
		// When the spawn flag is set while didSpawnBossRoom is still false, both flags are flipped
		// in the same frame.
		if (PlayerControl.doSpawnBossRoom == true)
		{
			if(PlayerControl.didSpawnBossRoom == false)
			{
				PlayerControl.doSpawnBossRoom = false;
				PlayerControl.didSpawnBossRoom = true;
				// Nothing here resets didSpawnBossRoom, so later doSpawnBossRoom requests are not
				// acted on while it stays true.
				CreateBossRoom();
			}
		}

		// The K key calls CreateBossRoom directly, reading and setting neither flag, so each press
		// builds another corridor and room at the same position.
		if(Input.GetKeyDown (KeyCode.K))
		{
			CreateBossRoom();
		}
	}

	/// <summary>
	/// Draws the size menu centred on screen while start and PlayerControl.showMazeGenerationGUI
	/// both hold; in multiplayer only the server gets the controls. Each choice sets GridSize,
	/// clears start so the menu is gone on the next pass, then runs CreateGrid and SetStart(0,0) in
	/// that order.
	/// </summary>
	void OnGUI ()
	{
		GUI.skin = guiskin;
		if(start) {
			if(PlayerControl.showMazeGenerationGUI)
			{
				GUILayout.BeginArea (new Rect (10, 10, Screen.width-20, Screen.height-20));
				GUILayout.BeginHorizontal ();
				GUILayout.FlexibleSpace (); 
				GUILayout.BeginVertical ();
				GUILayout.FlexibleSpace ();
				
				if(PlayerControl.isMultiplayer) {
					if(Network.isServer) {
						GUILayout.Label("Choose a maze size:");
						
						if(GUILayout.Button("10 x 3", GUILayout.Width(100), GUILayout.Height(30))) {
							// Labels give depth first: "10 x 3" means 3 cells across in x and 10
							// deep in z.
							GridSize = new Vector3(3,0,10);
							start = false;
							CreateGrid();
							SetStart(0,0);
							
						}
						if(GUILayout.Button(" 9 x 4", GUILayout.Width(100), GUILayout.Height(30))) {
							GridSize = new Vector3(4,0,9);
							start = false;
							CreateGrid();
							SetStart(0,0);
							
						}
						if(GUILayout.Button("10 x 10", GUILayout.Width(100), GUILayout.Height(30))) {
							GridSize = new Vector3(10,0,10);
							start = false;
							CreateGrid();
							SetStart(0,0);
							
						}
						if(GUILayout.Button("25 x 25", GUILayout.Width(100), GUILayout.Height(30))) {
							GridSize = new Vector3(25,0,25);
							start = false;
							CreateGrid();
							SetStart(0,0);
							
						}
						GUILayout.Space(50);
						GUILayout.Label("Or enter your own:");
						GUILayout.BeginHorizontal ();
						// The second argument caps each field at 25 characters.
						userW = GUILayout.TextField (userW, 25);	//returns userW as a string.and not an integer value
						GUILayout.Label("X");
						userH = GUILayout.TextField (userH, 25);
						GUILayout.EndHorizontal ();
						int parsedW, parsedH;
						// TryParse runs only after the button is pressed. On unparseable input,
						// or a size below one, nothing happens and the menu stays up.
						if(GUILayout.Button("GO", GUILayout.Width(100), GUILayout.Height(30)) && int.TryParse(userW, out parsedW) && int.TryParse(userH, out parsedH) && parsedW > 0 && parsedH > 0) {
							GridSize = new Vector3(parsedW,0,parsedH);
							
							start = false;
							CreateGrid();
							SetStart(0, 0);
							
							// Only this GO path sends hideGUI to all peers; the preset buttons
							// above clear start on the server alone.
							if(PlayerControl.isMultiplayer)
							{
								networkView.RPC("hideGUI", RPCMode.All);
							}
							
						} //end userDefinedMaze
					} //end networkIsServer
				} //end multiplayer Bool
				else if(!PlayerControl.isMultiplayer) {
					GUILayout.Label("Choose a maze size:");
					
					if(GUILayout.Button("10 x 3", GUILayout.Width(100), GUILayout.Height(30))) {
						GridSize = new Vector3(3,0,10);
						start = false;
						CreateGrid();
						SetStart(0,0);
					}
					
					if(GUILayout.Button(" 9 x 4", GUILayout.Width(100), GUILayout.Height(30))) {
						GridSize = new Vector3(4,0,9);
						start = false;
						CreateGrid();
						SetStart(0,0);
					}
					
					if(GUILayout.Button("10 x 10", GUILayout.Width(100), GUILayout.Height(30))) {
						GridSize = new Vector3(10,0,10);
						start = false;
						CreateGrid();
						SetStart(0,0);
					}
					
					if(GUILayout.Button("25 x 25", GUILayout.Width(100), GUILayout.Height(30))) {
						GridSize = new Vector3(25,0,25);
						start = false;
						CreateGrid();
						SetStart(0,0);
					}
					GUILayout.Space(50);
					GUILayout.Label("Or enter your own:");
					GUILayout.BeginHorizontal ();
					userW = GUILayout.TextField (userW, 25);	//returns userW as a string.and not an integer value
					GUILayout.Label("X");
					userH = GUILayout.TextField (userH, 25);
					GUILayout.EndHorizontal ();
					int parsedW, parsedH;
					if(GUILayout.Button("GO", GUILayout.Width(100), GUILayout.Height(30)) && int.TryParse(userW, out parsedW) && int.TryParse(userH, out parsedH) && parsedW > 0 && parsedH > 0) {
						GridSize = new Vector3(parsedW,0,parsedH);
						
						start = false;
						CreateGrid();
						SetStart(0, 0);
						
						if(PlayerControl.isMultiplayer)
						{
							networkView.RPC("hideGUI", RPCMode.All);
						}
						
						
					} //end userDefinedMaze
				} //end 
				GUILayout.FlexibleSpace ();
				GUILayout.EndVertical ();
				GUILayout.FlexibleSpace ();
				GUILayout.EndHorizontal ();
				GUILayout.EndArea();
			} //end showMaze
		} //end bool startCheck
	} //end function
	
	/// <summary>
	/// Called on every peer by the server's GO button; clearing start stops OnGUI from drawing the
	/// menu.
	/// </summary>
	[RPC]
	public void hideGUI()
	{
		start = false; 
	}

	//Functions for accessing Grid data from playerObject
	public int getHeight() {
		// Truncates GridSize.z and stores it in Height, reflecting whichever size the menu last
		// set.
		return Height = (int)GridSize.z;
	}
	
	/// <summary>
	/// Same as getHeight, for GridSize.x, stored in Width.
	/// </summary>
	public int getWidth() {
		return Width = (int)GridSize.x;
	}

	/// <summary>
	/// Returns the shared static array itself, so callers see and can change the same cells Grid
	/// uses.
	/// </summary>
	public Transform[,] getGridArr() {
		return GridArr;
	}
}
