/*
 * Spawns a red, green or blue projectile at this object's position and rotation when Shift plus R,
 * G or B is pressed, and names the copy after its colour.
 */
using UnityEngine;

public class Dropper : MonoBehaviour {
	public GameObject rProjectile;
	public GameObject gProjectile;
	public GameObject bProjectile;
	
	void Update () {
		// Shift is read as held while the letter uses GetKeyDown, so each press drops one item,
		// and the else-if chain drops at most one per frame.
		if (Input.GetKey(KeyCode.LeftShift) || (Input.GetKey(KeyCode.RightShift))) {
			if (Input.GetKeyDown(KeyCode.R)) {
				GameObject projectile = Instantiate(rProjectile, transform.position, transform.rotation) as GameObject;
				projectile.gameObject.name = "Red Gummy";
                Debug.Log("Dropping Red...");
			} else if (Input.GetKeyDown(KeyCode.G)) {
				GameObject projectile = Instantiate(gProjectile, transform.position, transform.rotation) as GameObject;
				projectile.gameObject.name = "Green Gummy";
                Debug.Log("Dropping Green...");
			} else if (Input.GetKeyDown(KeyCode.B)) {
				GameObject projectile = Instantiate(bProjectile, transform.position, transform.rotation) as GameObject;
				projectile.gameObject.name = "Blue Gummy";
                Debug.Log("Dropping Blue...");
			}
		}
	}
}
