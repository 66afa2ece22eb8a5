/*
 * Draws the main menu while PlayerControl.isMainMenuGUIDisplay is set: a centred logo above two
 * buttons that set PlayerControl's static flags and then load a scene by build index.
 */
using UnityEngine;

public class MainMenuGUI : MonoBehaviour {

	public GUISkin guiSkin;
	public GUITexture crosshair;
	public Texture2D logo;
	void Start () 
	{
		Screen.lockCursor = false;
	}
	
	void OnGUI () 
	{
		if(PlayerControl.isMainMenuGUIDisplay)
		{
			GUI.skin = guiSkin;
			
			// Flexible spaces on each side centre the logo and the button row both across and down
			// this area, which is inset 10 pixels from every edge.
			GUILayout.BeginArea (new Rect (10, 10, Screen.width-20, Screen.height-20));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
				
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace();
				
				GUILayout.Box (logo, "GTexture");
			GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal ();
			
			GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal ();
			
				GUILayout.FlexibleSpace();
				if (GUILayout.Button ("Single Player"))
				{
				PlayerControl.isMultiplayer = false;
				PlayerControl.isMainMenuGUIDisplay = false;
				PlayerControl.showMazeGenerationGUI = true;
				Application.LoadLevel( 1 );
				}
			
				GUILayout.FlexibleSpace();
				if (GUILayout.Button ("Multi Player"))
			{
				// isMultiplayer is left unchanged here, because PlayerControl.Update sets it from
				// the network peer type.
				PlayerControl.isMainMenuGUIDisplay = false;
				PlayerControl.showMazeGenerationGUI = false;
				Application.LoadLevel( 3 );
			}
			
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.EndArea ();
		}
		
	}
}
