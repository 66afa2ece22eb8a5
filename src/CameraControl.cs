/*
 * Switches between a player camera and an overhead sky camera. The sky camera follows the player's
 * x and z at its own fixed height, and holding Tab shows it while releasing Tab returns to the
 * player camera.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
	public bool isSkyView = false;
	public Camera skyCam;
	public Camera playerCam;
	
	void Start () {
		if (playerCam)
		{
			playerCam.enabled = true;
			skyCam.enabled = false;
		}
	}
	void Update () 
	{
		if (GameObject.FindGameObjectWithTag("Player"))
		{
			Transform player = GameObject.FindGameObjectWithTag("Player").transform;
			// Keeps skyCam's own y, so only its horizontal position follows the player.
			Vector3 pos = new Vector3(player.position.x, skyCam.transform.position.y, player.position.z);
			skyCam.transform.position = pos;
		}
		
	
		if(Input.GetKeyDown(KeyCode.Escape))
		    Screen.lockCursor = false;
		
		// playerCam is fetched again each frame by the MainCamera tag, so the inspector value
		// matters only in Start.
		if (GameObject.FindWithTag("MainCamera"))
			playerCam = GameObject.FindWithTag("MainCamera").camera;
		
		if (playerCam) {
			if (Input.GetKeyDown (KeyCode.Tab)) {
				isSkyView = true;
				playerCam.enabled = false;
				skyCam.enabled = true;
			}
			if (Input.GetKeyUp (KeyCode.Tab)) {
				isSkyView = false;
				skyCam.enabled = false;
				playerCam.enabled = true;
			}
		}
	}
}
