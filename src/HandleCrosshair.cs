/*
 * Shows the crosshair texture only while an object tagged Player exists.
 */
using UnityEngine;

public class HandleCrosshair : MonoBehaviour {

	public GUITexture crosshair;
	void Update () 
	{
		if(!GameObject.FindGameObjectWithTag("Player")) crosshair.enabled = false;
		else crosshair.enabled = true;
	}
}
