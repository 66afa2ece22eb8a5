/*
 * When the Player enters this trigger, the Dropper and Shooter objects are deactivated and
 * Boss.doFight is set.
 */
using UnityEngine;

public class StartBossEncounter : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			if(GameObject.Find("Dropper")){
				GameObject.Find("Dropper").SetActive(false);
			}
			if(GameObject.Find("Shooter")){
				GameObject.Find("Shooter").SetActive(false);
			}
			Boss.doFight = true;
		}
		
	}
}
