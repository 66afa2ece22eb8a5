using UnityEngine;
using System;
using System.Collections.Generic;	//enable Lists in the program
using Random = UnityEngine.Random;

public class MazeGenerator : MonoBehaviour {
	
	//size of maze
	public bool convertMaze;
	public static int height = 25;
	public static int width = 25;
	public int mazeHeight;
	public int mazeWidth;
	public static int[,] maze;

	//wall scales to keep them all in line
	public static int scaleOffsetY = 3;
	public static int scaleOffsetX = 3;
	public static int scaleOffsetZ = 3;
	/// <summary>
	/// Sized from the static defaults when the class loads, and again from the maze's own size
	/// each time GenerateMaze runs.
	/// </summary>
	public static int[,] mazePrefabMap = new int[height,width];
	//wall, floor and player references
	public GameObject wallPrefab;
	public GameObject floorPrefab;
	public GameObject playerPrefab;
	public GameObject roofPrefab;
	public GameObject mushroomPrefab;
	public GameObject coinPrefab;
	public GameObject gouliePrefab;
	public GameObject jarPrefab;
	public GameObject northPrefab;
	public GameObject southPrefab;
	public GameObject eastPrefab;
	public GameObject westPrefab;
	

	private static System.Random _random = new System.Random();
	public static List<Vector2> objLocations =  new List<Vector2>();
	private int startCellx;
	private int startCelly;
	
	public bool doAllGoulieSpawn ;
	private int totalRecurCount = 800;
	private int curNumGhoulies;
	public int numGhoulies = 1;
	
	void Awake()
	{
		// The inspector sizes overwrite the static defaults of 25 before Start builds the maze.
		height = mazeHeight;
		width = mazeWidth;
	}
	
	void Start () 
	{
		// When set, the walker in findNextCell lays out the level and no grid is generated.
		if(convertMaze)
		{
		findNextCell(Vector3.zero, 1, 0, 0);
			
		}
		else
		{
			maze = GenerateMaze( height, width );
			//place prefabs in corresponding positions
			for(int i = 0; i < height; i++)
			{
				for(int j = 0; j < width; j++)
				{
					//the multiplying is just to space out the cubes to be the same size as the prefabs.
					if(maze[i,j] == 1)
					{
						// The row index maps to x and the column to z. Walls sit at height 0,
						// floors at -3 and roofs at +3 with the default offsets.
						Vector3 spawnVector = new Vector3(i * scaleOffsetX, 0 * scaleOffsetY, j * scaleOffsetZ);
						GameObject o = Instantiate(wallPrefab) as GameObject;
						if(o != null)
						{
							o.transform.position = spawnVector;
						}
					}
					else
					{
						Vector3 spawnVector = new Vector3(i * scaleOffsetX, -1 * scaleOffsetY, j * scaleOffsetZ);
						GameObject o = Instantiate(floorPrefab) as GameObject;
						if(o != null)
						{
							o.transform.position = spawnVector;
						}
						spawnVector = new Vector3(i * scaleOffsetX, 1 * scaleOffsetY, j * scaleOffsetZ);
						GameObject x = Instantiate(roofPrefab) as GameObject;
						if(x != null)
						{
							x.transform.position = spawnVector;
						}
					}
				}
			}
			
			// The player is placed in the odd cell where carving began, which is always open.
			spawnObjectInCell(startCellx, startCelly, playerPrefab, 0);
			
			placeObjects();
		}
	}
	
	
	 private int[,] GenerateMaze( int height, int width )
	 {
		//create a matrix to work with
		int[,] maze = new int[height,width];
	
		//build the matrix with walls so we can hollow out a maze
		for(int i = 0; i < height; i++)
		{
			for(int j = 0; j < width; j++)
			{
				maze[i,j] = 1;
			}
		}
		 
		 //build a matrix for the prefabs to use
		 mazePrefabMap = new int[height,width];
		System.Random generator = new System.Random();
		
		//pick a point w/o walls
		int randomRow = generator.Next(height);
		//make sure it is in a valid cell
		while(randomRow % 2 == 0)
		{
			randomRow = generator.Next(height);
		}
		int randomCol = generator.Next(width);
		//make sure it is in a valid cell
		while(randomCol % 2 == 0)
		{
			randomCol = generator.Next(width);
		}
		maze[randomRow, randomCol] = 0;
		startCellx = randomRow;
		startCelly = randomCol;
		//build the rest of the maze around the chosen point
		MazeExtractor(maze, randomRow, randomCol);

		return maze;
	 }
	
	
	private void MazeExtractor( int[,] maze, int r, int c )
	 {

		int[] dir = new int[4];
		dir[0] = 1;
		dir[1] = 2;
		dir[2] = 3;
		dir[3] = 4;
		// The directions are shuffled on each call, so the depth-first carve follows a different
		// path each run.
		Shuffle( dir );
		for (int i = 0; i < dir.Length; i++)
		{
			switch( dir[i] ) 
			{
				case 1: // Up
					// A neighbour is only opened while it is still a wall, so each cell is carved
					// once and the passages form a tree with no loops. "r > 2" also keeps row 1
					// from ever stepping to row -1.
					if ( r > 2 && maze [r - 2, c] != 0 )	
					{
							maze [r - 2, c] = 0;
							maze [r - 1, c] = 0;
							// This records which direction opened each cell: 1 up, 2 down, 3
							// right, 4 left.
							mazePrefabMap [r - 2, c] = 1 ;
							mazePrefabMap [r - 1, c] = 1 ;
						
							// Recursion depth grows with the number of cells, about
							// (height/2)*(width/2) in the worst case, so very large mazes can
							// overflow the stack.
							MazeExtractor( maze, r - 2, c );
					}
					break;
				case 2: // Right
					// With width 25 and c = 21, c + 2 = 23 is not below 24, so column 23 is never
					// carved and the outer ring stays solid.
					if ( c + 2 < width - 1 && maze [r, c + 2] != 0 )	// Check whether wall is valid and cell has wall
					{		
							maze [r, c + 2] = 0; 						// Cut wall
							maze [r, c + 1] = 0;  					// Cut Cell
							mazePrefabMap [r, c + 2] = 3 ;
							mazePrefabMap [r, c + 1] = 3 ; 	
							MazeExtractor( maze, r, c + 2 );			// Recursion step – Run Algorithm in Neighbouring Cell to Right
					}
					break;
				case 3: // Down
					if ( r + 2 < height - 1 && maze [r + 2, c] != 0 )	// Check whether wall is valid and cell has wall
					{			
							maze [r + 2, c] = 0; 						// Cut Wall
							maze [r + 1, c] = 0; 						// Cut Cell
							mazePrefabMap [r + 2, c] = 2 ;
							mazePrefabMap [r + 1, c] = 2 ; 
							MazeExtractor( maze, r + 2, c  );		// Recursion step – Run Algorithm in Neighbouring Cell to Bottom
					}
					break;
				case 4: // Left
					if ( c > 2 && maze[r, c - 2] != 0)	// Check whether wall is valid and cell has wall
					{			
							maze [r, c - 2] = 0; 						// Cut Wall
							maze [r, c - 1] = 0;  					// Cut Cell
							mazePrefabMap [r, c - 2] = 4;
							mazePrefabMap [r, c - 1] = 4;
							MazeExtractor( maze, r, c - 2 );			// Recursion step – Run Algorithm in Neighbouring Cell to Left
					}
					break;
			}
		 }
	 }
	
	public static void spawnObjectInCell(int x, int y, GameObject obj, float yOffset)
	{
		// Only the cell where i equals x and j equals y spawns; coordinates outside the grid spawn
		// nothing and are not recorded.
		for( int i = 0; i < height; i++ )
		{
			for( int j = 0; j < width; j++ )
			{
				if(i == x && j == y)
				{
					Vector3 spawnVector3 = new Vector3(i * scaleOffsetX, yOffset, j * scaleOffsetZ);
					GameObject o = Instantiate( obj ) as GameObject;
					if(o != null )
					{
						o.transform.position = spawnVector3;
					}
					objLocations.Add(new Vector2(x,y));
				}
			}
		}
	}
		public static void spawnObjectInCell(int x, int y, GameObject obj, Vector3 v3Offset)
	{
		for( int i = 0; i < height; i++ )
		{
			for( int j = 0; j < width; j++ )
			{
				if(i == x && j == y)
				{
					int[] multiplier =  { -1, 1};
					// Each of the x and z offsets gets a random sign. With an offset of 1.3 and a
					// scale of 3, cell (5,7) lands at x 13.7 or 16.3 and z 19.7 or 22.3.
					Vector3 spawnVector3 = new Vector3((x * scaleOffsetX + v3Offset.x*multiplier[Random.Range(0,multiplier.Length)]), v3Offset.y, (y * scaleOffsetZ + v3Offset.z*multiplier[Random.Range(0,multiplier.Length)]));
					GameObject o = Instantiate( obj ) as GameObject;
					if(o != null )
					{
						o.transform.position = spawnVector3;
					}
					objLocations.Add(new Vector2(x,y));
				}
			}
		}
	}
	
	void placeObjects()
	{
		for( int i = 0; i < height; i++ )
		{
			for( int j = 0; j < width; j++ )
			{
				// Next(1,10) returns 1 to 9, so each item has a 1 in 9 chance per open cell, drawn
				// on its own. One cell can get several items.
				if(_random.Next(1,10) == 1 && maze[i,j] == 0)
				{
					spawnObjectInCell(i, j, mushroomPrefab, -1.267f);
				}
				if(_random.Next(1,10) == 1 && maze[i,j] == 0)
				{
					spawnObjectInCell(i, j, coinPrefab, -1.48f);
				}
				if(_random.Next(1,10) == 1 && maze[i,j] == 0)
				{
					spawnObjectInCell(i, j, jarPrefab, new Vector3(1.3f, -1.5f, 1.3f));
				}
			}
		}
		
		if(doAllGoulieSpawn)
		{
			// When doAllGoulieSpawn is set, numGhoulies spawn attempts are made. The counter in
			// spawnGhoulieRandomLocation caps the total.
			for(int i = 0; i < numGhoulies; i++)
			{
			spawnGhoulieRandomLocation();
			}
		}
		else
		{
			spawnGhoulieRandomLocation();
		}

	}
	
	public void spawnGhoulieRandomLocation()
	{
		if(curNumGhoulies < numGhoulies)
		{
			// The spawn cell is not checked against the maze, so a ghoulie can land inside a wall.
			// x is a row, below height, and y a column, below width, as spawnObjectInCell reads them.
			int randomX =Random.Range(2, height - 2);
			int randomY =Random.Range(2, width - 2);
			spawnObjectInCell(randomX, randomY, gouliePrefab, 0);
			curNumGhoulies++;
		}
	}
	
	private void spawnGhoulie(int x, int y)
	{
		if(curNumGhoulies < numGhoulies)
		{
			spawnObjectInCell(x, y, gouliePrefab, 0);
			curNumGhoulies++;
		}
	}
	
	
	//### Unused ###
	bool objectInCell(int x, int y)
	{
		bool isFree = false;
		for( int i = 0; i < height; i++ )
		{
			for( int j = 0; j < width; j++ )
			{
				if(j == x && i == y)
				{
					foreach(Vector2 v2 in objLocations)
					{
						if(v2.x == x && v2.y == y)
						{
							isFree = true;
						}
					}
				}
				else
				{
					isFree = true;
				}
			}
		}
		return isFree;
	}
	
	public int[,] convertMatrix(int[,] maze)
	{
		int[,] betterMaze = new int[25,25];
		
		for(int i = 0; i < width; i+=2 )
		{
			for(int j = 0; j < height; j+=2)
			{
				betterMaze[i,j] = maze[i,j];
			}
		}
		return betterMaze;
	}

	
	private void findNextCell(Vector3 curCell, int prefabType, int lastDirection, int count)
	{
		// totalRecurCount (800) caps both the number of pieces placed and the recursion depth.
		if(count < totalRecurCount)
		{
		switch (prefabType)
		{
			case 1:
				GameObject o = Instantiate( northPrefab ) as GameObject;
					if(o != null )
					{
					switch (lastDirection)
					{
						case 1: o.transform.Rotate(new Vector3(0, 0, 0));
							break;
						case 2: o.transform.Rotate(new Vector3(0, 0, 90));
							break;
						case 3: o.transform.Rotate(new Vector3(0, 0, 180));
							break;
						case 4: o.transform.Rotate(new Vector3(0, 0, 270));
							break;
					}
						o.transform.position = curCell;
					}
				break;
			case 2:
				GameObject a = Instantiate( eastPrefab ) as GameObject;
					if(a != null )
					{
					switch (lastDirection)
					{
						case 1: a.transform.Rotate(new Vector3(0, 0, 0));
							break;
						case 2: a.transform.Rotate(new Vector3(0, 0, 90));
							break;
						case 3: a.transform.Rotate(new Vector3(0, 0, 180));
							break;
						case 4: a.transform.Rotate(new Vector3(0, 0, 270));
							break;
					}
						a.transform.position = curCell;
					}
				break;
			case 3:
				GameObject f = Instantiate( southPrefab ) as GameObject;
					if(f != null )
					{
					switch (lastDirection)
					{
						case 1: f.transform.Rotate(new Vector3(0, 0, 0));
							break;
						case 2: f.transform.Rotate(new Vector3(0, 0, 90));
							break;
						case 3: f.transform.Rotate(new Vector3(0, 0, 180));
							break;
						case 4: f.transform.Rotate(new Vector3(0, 0, 270));
							break;
					}
						f.transform.position = curCell;
					}
				break;
			case 4:
				GameObject g = Instantiate( westPrefab ) as GameObject;
					if(g != null )
					{
					switch (lastDirection)
					{
						case 1: g.transform.Rotate(new Vector3(0, 0, 0));
							break;
						case 2: g.transform.Rotate(new Vector3(0, 0, 90));
							break;
						case 3: g.transform.Rotate(new Vector3(0, 0, 180));
							break;
						case 4: g.transform.Rotate(new Vector3(0, 0, 270));
							break;
					}
						g.transform.position = curCell;
					}
				break;
		}
			int[] dir = new int[4];
			dir[0] = 1;
			dir[1] = 2;
			dir[2] = 3;
			dir[3] = 4;
			Shuffle( dir );
			// The new step never repeats the previous direction; the loop reshuffles until the
			// first entry differs.
			while(dir[0] == lastDirection)
			{
				Shuffle( dir );
			}
			switch(dir[0])
			{
				case 1: //north
					// Each step moves 3 units, one cell pitch. North and east move along z, south
					// and west along x.
					findNextCell(new Vector3(curCell.x, curCell.y, curCell.z - 3), 1, dir[0], count + 1);
					break;
				case 2: //east
					findNextCell(new Vector3(curCell.x, curCell.y, curCell.z + 3), 2, dir[0], count + 1);
					break;
				case 3: //south
					findNextCell(new Vector3(curCell.x - 3, curCell.y, curCell.z), 3, dir[0], count + 1);
					break;
				case 4: //west
					findNextCell(new Vector3(curCell.x + 3, curCell.y, curCell.z), 4, dir[0], count + 1);
					break;
			}
		}
	}
	
	public static void Shuffle<T>(T[] array) 
	{
    		// This is a Fisher-Yates shuffle: each slot from the end swaps with a random index at
    		// or before it.
    		for (int i = array.Length; i > 1; i--) 
			{
        		// Pick random element to swap.
        		int j = _random.Next(i); // 0 <= j <= i-1
        		// Swap.
        
				T tmp = array[j];
        		array[j] = array[i - 1];
        		array[i - 1] = tmp;
    		}
	}
}
