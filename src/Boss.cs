/*
 * Drives a boss fight. Every frame it checks whether any pillar clone remains and loads level 1 if
 * none do. Once the static doFight flag is set, the boss faces the player and, every
 * bossSwitchRate seconds, picks at random between a melee run and ranged throwing. The melee run
 * is a small state machine kept in canMoveToPlayer, isMovingBackToStart and justDidMoveAttack:
 * walk from the start point to the player, play a timed throw animation in a coroutine, then walk
 * back, and reaching the start point arms the next run. Ranged mode fires randomly coloured
 * projectiles, gated by nextFire.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour {
	public GameObject rProjectile;
	public GameObject gProjectile;
	public GameObject bProjectile;
	public GameObject firePoint;
	/// <summary>
	/// Arrival radius in world units, used both for reaching the player and for reaching startPos.
	/// </summary>
	public int moveToPlayerDistance = 1;
	public int BossProjectileSpeed = 300;
	public float bossMoveSpeed = 3;
	public float fireRate = 0.75f;
	
	/// <summary>
	/// Bounds for the random pick in Start; the chosen value then stays fixed as this boss's mode
	/// interval.
	/// </summary>
	public float minBossSwitchRate = 5;
	public float maxBossSwitchRate = 15;
	public float bossSwitchRate = 7.5f;
	public float bossMeleeAttackTimeout = 5;
	/// <summary>
	/// Static so other scripts can start the fight; while it is false, Update does nothing beyond
	/// the pillar check.
	/// </summary>
	public static bool doFight = false;
	
	private GameObject player;
	private Vector3 startPos;
	private bool canMoveToPlayer;
	private bool isMovingBackToStart;
	private float nextFire;
	private float bossNextSwitch;
	/// <summary>
	/// 0 means melee and 1 means ranged; bossNextSwitch starts at 0, so the mode is rolled on the
	/// first fighting frame.
	/// </summary>
	private int bossMode;
	private float bossMeleeTime;
	private bool justDidMoveAttack;
	
	protected Animator ani;
	
	void Start () {
	    ani = GetComponent<Animator>();
		bossSwitchRate = Random.Range(minBossSwitchRate, maxBossSwitchRate);
		
		if (GameObject.FindGameObjectWithTag("Player")) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
		
		startPos = transform.position;
	}
	
	void Update () {
        // Runs even before the fight starts: once all three pillar clones are gone, level 1 loads.
        if (!GameObject.Find("RPiller(Clone)") && !GameObject.Find("GPiller(Clone)") && !GameObject.Find("BPiller(Clone)"))
            Application.LoadLevel(1);
		
		if (doFight) {
	
			if (ani)
			{
                ani.SetBool("Idle",true);
			}

			transform.LookAt(player.transform.position);

			if (Time.time > bossNextSwitch) {
				// Integer Random.Range excludes its max, so this yields 0 or 1.
				bossMode = Random.Range(0,2);
				bossNextSwitch = Time.time + bossSwitchRate;
				// Clearing the flag lets a melee run in the new period attack again.
				justDidMoveAttack = false;
			}
		
			if (bossMode == 0) {
				Debug.Log("Melee Attacking...");
				moveToPlayerAttackAndMoveBack();
			}
			else if (bossMode == 1) {
				Debug.Log("Range Attacking...");
				throwScarab();
			}
		}
	}
	
	void moveTowardsPlayer()
	{
		// Stopping beyond moveToPlayerDistance keeps distance above it, so the divide below never
		// sees zero while moveToPlayerDistance is at least zero.
		if (player && Vector3.Distance(player.transform.position, transform.position) > moveToPlayerDistance)
		{
			float distance = Vector3.Distance(transform.position, player.transform.position);
			// Lerping by speed*deltaTime/distance moves a fixed speed*deltaTime units per frame
			// whatever the gap: distance 6, speed 3 and deltaTime 0.02 give t 0.01 and a 0.06
			// step, so 3 units per second.
			transform.position = Vector3.Lerp(transform.position, player.transform.position, Time.deltaTime * bossMoveSpeed/distance);
		}
	}
	
	void moveToMainPos()
	{
        ani.SetBool("DoWalk", true);
		Debug.Log("Moving back to start point");
		// Stops at the same radius that isAtStartPoint uses, so the boss halts exactly where the
		// next melee run is armed.
		if (Vector3.Distance(startPos, transform.position) > moveToPlayerDistance)
		{
			float distance = Vector3.Distance(transform.position, startPos);
			transform.position = Vector3.Lerp(transform.position, startPos, Time.deltaTime * bossMoveSpeed/distance);
		}
	}
	
	bool isAtPlayer()
	{
		if (player) {
			if (Vector3.Distance(player.transform.position, transform.position) > moveToPlayerDistance) {
				Debug.Log("Not at Player!");
				return false;
			}
			else {
				Debug.Log("At Player!");
				return true;
			}
		}
		else
			Debug.Log("PLAYER NOT FOUND!");
		return false;
	}
	
	/// <summary>
	/// Also sets the walk and idle animator flags as a side effect, and reports false whenever
	/// Start found no player.
	/// </summary>
	bool isAtStartPoint()
	{
		if (player) {
			if (Vector3.Distance(startPos, transform.position) > moveToPlayerDistance) {
                ani.SetBool("DoWalk", true);
                ani.SetBool("DoIdle", false);
				Debug.Log("Not at Start Point!");
				return false;
			}
			else {
                ani.SetBool("DoWalk", false);
                ani.SetBool("DoIdle", true);
				Debug.Log("At Start Point!");
				return true;
			}
		}
		else
			Debug.Log("Not at Start Point!");
		return false;
	}

	IEnumerator attackPlayerMelee()
	{
		Debug.Log("OW! Don't hurt me!");
        ani.SetBool("DoThrow", true);
        ani.SetBool("DoIdle", false);
        ani.SetBool("DoWalk", false);
		// The half-second pause lets the throw animation play before the flags send the boss back
		// toward startPos.
		yield return new WaitForSeconds(0.5f);
		Debug.Log("Done Attacking.... Moving back...");
		canMoveToPlayer = false;
		isMovingBackToStart = true;
		justDidMoveAttack = false;
		
        ani.SetBool("DoThrow", false);
        ani.SetBool("DoWalk", true);
	}

	void moveToPlayerAttackAndMoveBack()
	{
		// This is the only place canMoveToPlayer becomes true, so the boss never advances again
		// until it has returned to the start.
		if (isAtStartPoint())
		{
			canMoveToPlayer = true;
			isMovingBackToStart = false;
		}

		if (!isAtPlayer())
		{
			if (canMoveToPlayer)
				moveTowardsPlayer();
		}
		else if (!justDidMoveAttack)
		{
			// Set before the coroutine starts so later frames spent at the player during the 0.5
			// second attack do not start it again.
			justDidMoveAttack = true;
			canMoveToPlayer = false;
			Debug.Log("At Player pos...");
			StartCoroutine("attackPlayerMelee");
		}
			
		// Keeps walking back each frame until a later isAtStartPoint check clears the flag.
		if (isMovingBackToStart)
			moveToMainPos();
	}

	IEnumerator followPlayerForTime(float time)
	{
		if (canMoveToPlayer)
			InvokeRepeating("moveTowardsPlayer", 0.5f, 0);
		
		yield return new WaitForSeconds(time);
		CancelInvoke();
	}

	void throwScarab()
	{
        ani.SetBool("DoWalk", false);
        ani.SetBool("DoIdle", false);
		// nextFire limits the rate: with fireRate 0.75, a shot at time 10 blocks the next one
		// until after 10.75.
		if (Time.time > nextFire) {
		
            ani.SetBool("DoThrow", true);
            GameObject projectile;
			// The integer range excludes 3, so each of the three colours has equal odds.
			int randNum = Random.Range(0,3);
			
			if (randNum == 0)
			{
				projectile = Instantiate(rProjectile, firePoint.transform.position, firePoint.transform.rotation) as GameObject;
				// The new projectile ignores every collider on the Boss-tagged object, so it does
				// not hit the boss as it leaves firePoint.
				Collider[] bossColliders = GameObject.FindGameObjectWithTag("Boss").GetComponents<Collider>();
		
				foreach(Collider bossCollider in bossColliders){
					Physics.IgnoreCollision(bossCollider, projectile.collider);
				}
				// Pushes along the projectile's forward axis, which it takes from firePoint's
				// rotation.
				projectile.rigidbody.AddForce (projectile.transform.forward * BossProjectileSpeed);
				nextFire = Time.time + fireRate;
	            Debug.Log("Boss Shooting Red...");
			}
			else if (randNum == 1)
			{
				projectile = Instantiate(gProjectile, firePoint.transform.position, firePoint.transform.rotation) as GameObject;
				Collider[] bossColliders = GameObject.FindGameObjectWithTag("Boss").GetComponents<Collider>();
				foreach(Collider bossCollider in bossColliders){
					Physics.IgnoreCollision(bossCollider, projectile.collider);
				}
				projectile.rigidbody.AddForce (projectile.transform.forward * BossProjectileSpeed);
				nextFire = Time.time + fireRate;
	            Debug.Log("Boss Shooting Green...");
			}
			else if (randNum == 2)
			{
				projectile = Instantiate(bProjectile, firePoint.transform.position, firePoint.transform.rotation) as GameObject;
				Collider[] bossColliders = GameObject.FindGameObjectWithTag("Boss").GetComponents<Collider>();
				foreach(Collider bossCollider in bossColliders){
					Physics.IgnoreCollision(bossCollider, projectile.collider);
				}
				projectile.rigidbody.AddForce (projectile.transform.forward * BossProjectileSpeed);
				nextFire = Time.time + fireRate;
	            Debug.Log("Boss Shooting Blue...");
			}
		
		}
        else
        {
            // Between shots the animator drops back to idle.
            ani.SetBool("DoWalk", false);
            ani.SetBool("DoIdle", true);
            ani.SetBool("DoThrow", false);
        }
	}

    IEnumerator waitForTimeThenAttack(float delay, int numAtks)
    {
			Debug.Log("Waiting to attack...");
            yield return new WaitForSeconds(delay);
	}
	
	IEnumerator changeBossModeRandomly(float timeToChange)
	{
		int mode = Random.Range(0,1);
		if (mode == 0)
		{
			moveToPlayerAttackAndMoveBack();
		}
		else if (mode == 1)
		{
			throwScarab();
		}
		yield return new WaitForSeconds(timeToChange);
		StartCoroutine("changeBossModeRandomly");
	}
}
