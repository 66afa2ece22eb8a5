using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoulieAI : MonoBehaviour {

	public struct Node
	{
		
		public Vector2 currentPos;
		public Vector2 parentPos;
		public int F;
		public int G;
		public int H;
		
	}

	public Vector3 cellToMoveTo;
	public Vector3 startPos;


	

	public float speed = 5;

	public List <Node> mazeNodes = new List<Node>();
	public List<Vector2> unavailable = new List<Vector2>();
	public Grid grid;
	public GUISkin guiSkin;

	public GameObject player;



	


	private int[] colors = new int[3]; // 0 = red, 1 = green, 2 = blue
	private int[] hitColors = new int[3]; // 0 = not set, 1 = correct color, -1 = incorrect color
	private int hitCount;

	private bool didStealCoins;
	public int stealCoinAmt = 5;

	private bool didHit;


	public GameObject coinPrefab;

	private bool showCoinStealText;
	private bool showBossText;


	public static bool doChase = false;



	/// <summary>
	/// Static, so it is shared by every Ghoulie. Each Start resets it for all of them.
	/// </summary>
	void Start () {

		startPos = transform.position;

		if (GameObject.FindGameObjectWithTag ("Player")) {
			player = GameObject.FindGameObjectWithTag ("Player");
		}

		doChase = false;

		hitColors[0] = -1;
		hitColors[1] = -1; 
		hitColors[2] = -1;
		
		// COLORS: 
		// 0 = red
		// 1 = green
		// 2 = blue
		colors[0] = Random.Range (0, 3); // first color ghoulie is weak to
		colors[1] = Random.Range (0, 3); // second color ghoulie is weak to
		colors[2] = Random.Range (0, 3); // third color ghoulie is weak to
		
		
		// Picks the first wander target before Update reads cellToMoveTo.
		lookForNewDest ();
		
	
		List<Node> path = findPath (new Vector2(transform.position.x, transform.position.y), new Vector2(0,0));
		Debug.Log ("The number of nodes between startPos and 0,0: " + path.Count);
	}
	
	void OnGUI(){
		GUI.skin = guiSkin;
		string colorText1 = string.Empty;
		string colorText2 = string.Empty;
		string colorText3 = string.Empty;


		if (colors[0] == 0) { // red
			colorText1 = "Red";
		} else if (colors[0] == 1) { // green
			colorText1 = "Green";
		} else if (colors[0] == 2) { // blue
			colorText1 = "Blue";
		}
		
		if (colors[1] == 0) { // red
			colorText2 = "Red";
		} else if (colors[1] == 1) { // green
			colorText2 = "Green";
		} else if (colors[1] == 2) { // blue
			colorText2 = "Blue";
		}
		
		if (colors[2] == 0) { // red
			colorText3 = "Red";
		} else if (colors[2] == 1) { // green
			colorText3 = "Green";
		} else if (colors[2] == 2) { // blue
			colorText3 = "Blue";
		}

		GUI.Label (new Rect (20, 20, 200, 50), "Ghoulie Weakness: ");

		// One style is reused for all three labels, so each branch below must set its colour
		// before its label is drawn.
		GUIStyle colorText = new GUIStyle();

		if (colorText1 == "Green") {
			colorText.normal.textColor = Color.green;
		} else if (colorText1 == "Blue") {
			colorText.normal.textColor = Color.blue;
		} else if (colorText1 == "Red") {
			colorText.normal.textColor = Color.red;
		}

		GUI.Label (new Rect (30, 80, 50, 50), colorText1, colorText);





		if (colorText2 == "Green") {
			colorText.normal.textColor = Color.green;
		} else if (colorText2 == "Blue") {
			colorText.normal.textColor = Color.blue;
		} else if (colorText2 == "Red") {
			colorText.normal.textColor = Color.red;
		}
		
		GUI.Label (new Rect (90, 80, 50, 50), colorText2, colorText);




		
		if (colorText3 == "Green") {
			colorText.normal.textColor = Color.green;
		} else if (colorText3 == "Blue") {
			colorText.normal.textColor = Color.blue;
		} else if (colorText3 == "Red") {
			colorText.normal.textColor = Color.red;
		}
		
		GUI.Label (new Rect (160, 80, 50, 50), colorText3, colorText);

		string hitText = string.Empty;
		// Only the states that hits in order can reach get a label. A wrong shot stores 0, which
		// the checks below handle.
		if (hitColors[0] == -1) {
			hitText = "___ ___ ___";
		} else if (hitColors[0] == 1 && hitColors[1] == -1) {
			hitText = "YES ___ ___";
		} else if (hitColors[0] == 1 && hitColors[1] == 1 && hitColors[2] == -1) {
			hitText = "YES YES ___";
		} else if (hitColors[0] == 1 && hitColors[1] == 1 && hitColors[2] == 1) {
			hitText = "YES YES YES";
		}

		if (hitColors[0] == 0 && hitColors[1] == 1 && hitColors[2] == -1) {
			hitText = "NO YES ___";
		}

		if (hitColors[0] == 1 && hitColors[1] == 0 && hitColors[2] == -1) {
			hitText = "YES NO ___";
		}

		if (hitColors[0] == 0 && hitColors[1] == -1) {
			hitText = "NO ___ ___";
		}

		if (hitColors[0] == 0 && hitColors[1] == 0 && hitColors[2] == -1) {
			hitText = "NO NO ___";
		}

		if (hitColors[0] == 0 && hitColors[1] == 0 && hitColors[2] == 0) {
			hitText = "NO NO NO";
		}

		if (hitColors[0] == 0 && hitColors[1] == 1 && hitColors[2] == 1) {
			hitText = "NO YES YES";
		}

		if (hitColors[0] == 1 && hitColors[1] == 0 && hitColors[2] == 1) {
			hitText = "YES NO YES";
		}

		if (hitColors[0] == 1 && hitColors[1] == 1 && hitColors[2] == 0) {
			hitText = "YES YES NO";
		}

		if (hitColors[0] == 1 && hitColors[1] == 0 && hitColors[2] == 0) {
			hitText = "YES NO NO";
		}

		if (hitColors[0] == 0 && hitColors[1] == 1 && hitColors[2] == 0) {
			hitText = "NO YES NO";
		}

		if (hitColors[0] == 0 && hitColors[1] == 0 && hitColors[2] == 1) {
			hitText = "NO NO YES";
		}

		GUI.Label (new Rect (20, 100, 200, 50), "You hit: " + hitText);




		string chaseText = string.Empty;

		// Chasing only ever turns off here, through the coroutine after a coin steal.
		if (doChase == false) {
			chaseText = string.Empty;
		} else {
			chaseText = "Ghoulie is chasing you! RUN!";
			GUI.Label (new Rect (20, 150, 200, 50), chaseText);
		}
		
		



		if (showCoinStealText) {
			GUI.Label (new Rect (Screen.width/2 - 125, Screen.height/2 - 50, 250, 100), "The Ghoulie just stole some of your coins!");         
		}

		if (showBossText && PlayerControl.numGhouliesBeforeBoss <= 0) {
			GUI.Label (new Rect (20, 270, 250, 100), "The last Ghoulie has dissapeared! The Boss room is available now!");
		}

	}




	// determines if ghoulie needs to search for new destination
	// every frame it moves forward by certain speed allowing for fluid movement
	void Update () {

		// Faces the player every frame, whether wandering or chasing.
		if (player) {
			transform.LookAt (player.transform.position);
		}


		/*
		   COLORS: 
	      0 = red
		  1 = green
		  2 = blue

		  hit cache array: each index corresponds to same index in colors
		  only consider if hit all colors in hit cache: 
		  if hit cache matches color array order, destroy ghoulie
		*/

		if (Vector3.Distance (transform.position, cellToMoveTo) <= 0.15f) {
			lookForNewDest ();
		}



		// if hit ghoulie with correct colors in order; once, as ShowBossMessage keeps showBossText
		// set until the Ghoulie goes
		if (hitColors[0] == 1 && hitColors[1] == 1 && hitColors[2] == 1 && !showBossText) {
			Debug.Log ("Player used correct color order...");
			// hide model
			Renderer[] renderers = GetComponentsInChildren<Renderer> ();
			foreach (Renderer ren in renderers) {
				ren.enabled = false;
			}

			PlayerControl.numGhouliesBeforeBoss--;
			if (PlayerControl.numGhouliesBeforeBoss <= 0) {
				// make boss room visible
				PlayerControl.doSpawnBossRoom = true;
			}
			StartCoroutine (ShowBossMessage(4));

		}


		if (player) {
			// if ghoulie is not close to player, ghoulie can move towards player
			if (Vector3.Distance (transform.position, player.transform.position) > 1) {
				// if not chasing, move slowly
				if (doChase == false) {
					float distance = Vector3.Distance(transform.position, cellToMoveTo);
					// move ghoulie forward towards randomly generated cell to move to
					transform.position = Vector3.Lerp (transform.position, cellToMoveTo, Time.deltaTime * speed / distance);
				} else {
					// if is chasing, speed up
					float distance = Vector3.Distance (transform.position, player.transform.position);
					// move towards player, when playerhit, debounce
					transform.position = Vector3.Lerp(transform.position, player.transform.position, Time.deltaTime * speed / distance);
				}

				if (Vector3.Distance (transform.position, player.transform.position) < 10) {
					// ad hoc fix for ghoulies only chasing once...do it here by colliding with them multiple times... 
					
					didHit = false;
				}
				// This sits inside the distance > 1 check, so coins are taken when the player is
				// between 1 and 1.15 units away, and again only once the steal message has ended.
				if (Vector3.Distance (transform.position, player.transform.position) < 1.15 && !didStealCoins) {
					
					didHit = true;
					if (didHit) {
						playerHit();

					}
					
				}
			}
		} else if (GameObject.FindGameObjectWithTag ("Player")) {
			player = GameObject.FindGameObjectWithTag ("Player");
		}
	}
	void playerHit() {
		Debug.Log ("Ghoulie hit player...");
		didStealCoins = true;
		// Clamps to zero. With 3 coins and stealCoinAmt 5, coins become 0 rather than -2.
		if ((PlayerControl.coins - stealCoinAmt) <= 0) {
			PlayerControl.coins = 0;
		} else {
			// player can get hit multiple times - 0 coins wont be stolen instantly
			PlayerControl.coins = PlayerControl.coins - stealCoinAmt;
		}
		// Each steal starts its own 4-second message, which also ends any chase.
		StartCoroutine (ShowMessage (4));
	}


	/// <summary>
	/// A coloured shot counts towards the hit order; a collision with the player steals coins.
	/// </summary>
	void OnCollisionEnter (Collision other) {

		if (other.gameObject.tag == "red" || other.gameObject.tag == "green" || other.gameObject.tag == "blue") {


			// clear hit cache array if checking for new hit point
			Invoke ("ClearHitCache", 6 );

			// Once the third slot is filled, more shots are ignored until the cache clears.
			if (hitColors[2] == -1) {
				// cannot hit the same ghoulie multiple times

				if (hitCount > 2) {
					hitCount = 2;
				}

				// The shot must match the colour at the current position in the order. Only
				// matching shots are destroyed; wrong ones remain.
				if (other.gameObject.tag == "red" && colors[hitCount] == 0) {
					hitColors[hitCount] = 1;
					hitCount++;
					Destroy (other.gameObject);
					
				} else if (other.gameObject.tag == "green" && colors[hitCount] == 1) {
					hitColors[hitCount] = 1;
					hitCount++;
					Destroy (other.gameObject);
					
				} else if (other.gameObject.tag == "blue" && colors[hitCount] == 2) {
					hitColors[hitCount] = 1;
					hitCount++;
					Destroy (other.gameObject);
				} else {
					// A wrong shot still uses up its slot, so the sequence cannot be completed
					// until the cache clears.
					hitColors[hitCount] = 0;
					hitCount++;
				}

			}
		} else if (other.gameObject.tag == "Player") {
			Debug.Log ("Ghoulie Hit! Other name: " + other.gameObject.name + ",   other tag:" + other.gameObject.tag);
			playerHit ();
		}
		
	}



	/*
	 * Ghoulie movement functions 
	 */
	void ClearHitCache() {
		hitColors[0] = -1; 
		hitColors[1] = -1; 
		hitColors[2] = -1; 
		hitCount = 0;
		Debug.Log ("Clearing hit cache...");
	}

	void lookForNewDest() {
		// The int overload of Random.Range excludes the max, so x is in 0..mazeWidth-1 and z in
		// 0..mazeHeight-1. y stays 0, so movement is on the ground plane.
		cellToMoveTo = new Vector3 (Random.Range (0, PlayerControl.mazeWidth), 0, Random.Range (0, PlayerControl.mazeHeight));
		startPos = transform.position;
		Debug.Log ("Ghoulie looking for new dest: (" + cellToMoveTo.x + ", " + cellToMoveTo.z + ")");
	}


	
	




	#region pathfinding

	// initialize maze nodes 
	// creates node at [width, height] for every grid space in maze, for use in pathfinding, removes unavailable nodes (set with probability)
	void initializeMazeNodes(int[,] maze) {
		Node cell;
		cell = new Node ();
		for (int x = 0; x < grid.getWidth (); x++) {
			for (int z = 0; z < grid.getHeight (); z++) {

				// Nodes are spaced 3 units apart, so cell (2,1) sits at (6,3).
				cell.currentPos = new Vector2 (x*3, z*3);
				mazeNodes.Add (cell);

			}
		}

		System.Random rng = new System.Random();
		for (int x = 0; x < grid.getWidth (); x++) {
			for (int z = 0; z < grid.getHeight (); z++) {
				if (grid.getGridArr ()[x, z] != null) {
					// Next(1, 10) returns 1..9, so each non-null cell is marked unavailable with
					// probability 5/9.
					if(rng.Next(1, 10) <= 5) {
						unavailable.Add (new Vector2(x*3, z*3));
					}
				}
			}
		}

		Debug.Log ("Total Maze Nodes: " + mazeNodes.Count);

		List <Node> removeMazeNodes = new List <Node>();

		// Candidates are collected first and removed afterwards, because removing from mazeNodes
		// while enumerating it would throw.
		foreach (Node node in mazeNodes) {
			if (unavailable.Contains (node.currentPos)) {
				removeMazeNodes.Add (node);
			}
		}
		Debug.Log ("Maze Nodes to be Removed Count:" + removeMazeNodes.Count);

		foreach (Node removeNode in removeMazeNodes) {
			mazeNodes.Remove (removeNode);
		}
		Debug.Log ("Size of mazeNodes: " + mazeNodes.Count);
	}


	bool pStop = false;
		
	
	/// <summary>
	/// A FIFO queue, so nodes are expanded in the order found, breadth first, and F is not used for
	/// ordering.
	/// </summary>
	Queue openNodes = new Queue ();
	List <Node> closedNodes = new List <Node>();

	
	int hEstimate = 2;
	bool found = false;

	// find path
	List <Node> findPath(Vector2 start, Vector2 end) {

		pStop = false;

		openNodes.Clear ();
		closedNodes.Clear ();

		// Four-way moves: down, right, up, left, one unit each.
		int[,] directions = new int[4, 2] { {0, -1}, {1, 0}, {0, 1}, {-1, 0}};

		Debug.Log("The Length of directions is " +  directions.Length);
		
		
		Node node;
		
		node.G = 0;
		node.H = hEstimate;
		node.F = node.G + node.H;
		node.currentPos = start;
		node.parentPos = node.currentPos;
		
		
		// add start node to queue
		openNodes.Enqueue(node);
		
		// go through queue until queue is empty and pathfinding is stopped
		while (openNodes.Count > 0 && !pStop) {
			
			// dequeue front item in queue
			node = (Node) openNodes.Dequeue ();
			
			// Positions are compared as Vector2, so end must lie exactly on the unit lattice
			// reached from start.
			if (node.currentPos == end) {
				// add node to closed nodes
				closedNodes.Add (node);
				
				pStop = true;
				found = true;
				
				break;
			}

			for (int i = 0; i < 4; i++) {
				
				Node neighbor;
				neighbor = new Node ();
				
				neighbor.currentPos.x = node.currentPos.x + directions [i, 0];
				neighbor.currentPos.y = node.currentPos.y + directions [i, 1];
				
				// if is out of grid, skip iteration
				if (neighbor.currentPos.x < 0 || neighbor.currentPos.y < 0 || neighbor.currentPos.x > grid.getWidth() * 3 || neighbor.currentPos.y > grid.getHeight() * 3) {
					continue;
				}

				print(node.G);

				if (closedNodes.Exists (n => n.currentPos == neighbor.currentPos) || System.Array.Exists (openNodes.ToArray (), n => ((Node)n).currentPos == neighbor.currentPos)) {
					continue;
				}

				neighbor.parentPos = node.currentPos;
				neighbor.G = node.G + 1;
				// Chebyshev distance times hEstimate. From (0,0) to (3,5) this gives 2*5 = 10.
				neighbor.H = hEstimate * (int)Mathf.Max (Mathf.Abs (neighbor.currentPos.x - end.x), Mathf.Abs (neighbor.currentPos.y - end.y));
				neighbor.F = neighbor.G + neighbor.H;
				
				openNodes.Enqueue(neighbor); 
			}

			print("Added parent Node");
			closedNodes.Add (node);
		}
		
		print ("Is it null?");
		// Returns the nodes in the order they were expanded, ending with end when it is found.
		return closedNodes;
	}
	#endregion


	IEnumerator ShowMessage (float delay)
	{
		showCoinStealText = true;
		// Wait for delay specified in our function
		yield return new WaitForSeconds (delay);
		showCoinStealText = false;
		didStealCoins = false;

		// stop player chase after 4 seconds
		doChase = false;
	}

	IEnumerator ShowBossMessage (float delay)
	{
		// Hides any coin-steal text so the two messages do not overlap.
		showCoinStealText = false;
		showBossText = true;
		// Wait for delay specified in our function
		yield return new WaitForSeconds (delay);
		showBossText = false;
		// The beaten Ghoulie goes once its message has been shown.
		Destroy(gameObject);
	}
}
