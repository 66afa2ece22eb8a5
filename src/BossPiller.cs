/*
 * Makes each pillar break only when hit by a projectile of its matching colour: a red-tagged hit
 * counts only on a redp pillar, and likewise green on greenp and blue on bluep. Each break raises
 * the static PlayerControl.bossPillerHitCount and destroys the pillar.
 */
using UnityEngine;

public class BossPiller : MonoBehaviour {
	bool isHit = false;
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "red" && this.gameObject.tag == "redp") {
			print(this.gameObject.tag + " " + other.gameObject.tag);
			PlayerControl.bossPillerHitCount++;
			isHit = true;
			Destroy(gameObject);
		}
		
		if (other.gameObject.tag == "green" && this.gameObject.tag == "greenp") {
			print(this.gameObject.tag + " " + other.gameObject.tag);
			PlayerControl.bossPillerHitCount++;
			isHit = true;
			Destroy(gameObject);
		}
		
		if (other.gameObject.tag == "blue" && this.gameObject.tag == "bluep") {
			print(this.gameObject.tag + " " + other.gameObject.tag);
			PlayerControl.bossPillerHitCount++;
			isHit = true;
			Destroy(gameObject);
		}
	}
	
	void Update()
	{
		// Any remaining pillar loads level 1 once three hits are counted.
		if (PlayerControl.bossPillerHitCount >= 3) {
		 	Application.LoadLevel(1);
		}
		if (isHit) {
			Destroy(gameObject);
		}
	}
}
