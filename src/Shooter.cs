/*
 * Fires a red, green or blue projectile from this object's position and facing when R, G or B is
 * pressed, unless a Shift key is held. Firing is limited to one shot per fireRate seconds. Each
 * projectile ignores collisions with the Player's colliders.
 */
using UnityEngine;

public class Shooter : MonoBehaviour {
	public GameObject	rProjectile;
	public GameObject	gProjectile;
	public GameObject	bProjectile;
	public int			speed;
	public float		fireRate = 0.75f;
	private Vector3		vel;
	private Vector3		lastPos;
	
	private GameObject		player;
	
	private float nextFire;
	

	void Start () {
		lastPos = GameObject.FindGameObjectWithTag("Player").transform.position;
		if(GameObject.FindGameObjectWithTag("Player"))
		{
			player = GameObject.FindGameObjectWithTag("Player");
		}
	}
	
	void Update () {
		// Updated every frame, not only when firing, so the velocity is current when a shot is
		// made.
		Vector3 curMove = player.transform.position - lastPos;
		// This is the player's velocity, with its direction, so a shot fired on the move keeps pace.
		vel = curMove / Time.deltaTime;
		lastPos = player.transform.position;
		
		if(!(Input.GetKey(KeyCode.RightShift)) && !(Input.GetKey(KeyCode.LeftShift)) && Time.time > nextFire){
			// GetKeyDown fires once per press, so holding the key does not repeat the shot.
			if(Input.GetKeyDown(KeyCode.R)) {
				GameObject o = Instantiate( rProjectile, transform.position, transform.rotation ) as GameObject;
				// This keeps the new projectile from hitting the Player object as it spawns.
				foreach(Collider c in GameObject.FindGameObjectWithTag("Player").GetComponents<Collider>())
				{
					Physics.IgnoreCollision(c, o.collider);
				}
			// Red shots get only the forward force, while green and blue shots also add the
			// player's velocity.
			o.rigidbody.AddForce(o.transform.forward * speed);
			// With fireRate 0.75, a shot at time 10 blocks further shots until just after time
			// 10.75.
			nextFire = Time.time + fireRate;
			Debug.Log("Shooting Red...");
			}
			else if(Input.GetKeyDown(KeyCode.G)) {
				GameObject o = Instantiate( gProjectile, transform.position, transform.rotation ) as GameObject;
				foreach(Collider c in GameObject.FindGameObjectWithTag("Player").GetComponents<Collider>())
				{
					Physics.IgnoreCollision(c, o.collider);
				}
			o.rigidbody.AddForce(o.transform.forward * speed + vel);
			nextFire = Time.time + fireRate;
			Debug.Log("Shooting Green...");
			}
			else if(Input.GetKeyDown(KeyCode.B)) {
				GameObject o = Instantiate( bProjectile, transform.position, transform.rotation ) as GameObject;
				foreach(Collider c in GameObject.FindGameObjectWithTag("Player").GetComponents<Collider>())
				{
					Physics.IgnoreCollision(c, o.collider);
				}
			o.rigidbody.AddForce(o.transform.forward * speed + vel);
			nextFire = Time.time + fireRate;
			Debug.Log("Shooting Blue...");
			}
		}
	}
}
