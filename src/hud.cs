/*
 * Draws PlayerControl.coins at the top right, where flexible space pushes the label within an area
 * inset 20 pixels.
 */
using UnityEngine;

public class HUD : MonoBehaviour 
{
	public GUISkin guiSkin;
	
	void OnGUI () 
	{
		GUI.skin = guiSkin;
		
		GUILayout.BeginArea (new Rect (20, 20, Screen.width-40, Screen.height-40));
	
		GUILayout.BeginHorizontal ();

		GUILayout.FlexibleSpace ();

		GUILayout.Label ("Coins: " + PlayerControl.coins);

		GUILayout.EndHorizontal ();

		GUILayout.EndArea ();
	}
	

}
