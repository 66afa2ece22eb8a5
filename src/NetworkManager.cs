using UnityEngine;
using System.Collections;

public class NetworkManager : MonoBehaviour {
	// Purpose: controls what happens on the GUI when trying to establish a connection on the main menu
	
	bool useNAT = false;
	string remoteIP = "127.0.0.1";
	int remotePort = 25000;
	int listenPort = 25000;
	string yourIP = string.Empty;
	string yourPort = string.Empty;
	
	public GUISkin guiskin;
	
	PlayerControl playerControl= new PlayerControl();
	
	void Awake()
	{
		// The manager survives scene loads so the LoadLevel coroutine and the disconnect handler
		// keep running in the loaded scene.
		DontDestroyOnLoad(this);
	}
	
	void OnGUI () 
	{
		GUI.skin = guiskin;
		if(Network.peerType == NetworkPeerType.Disconnected)
		{
        //Connect Button
        if(GUI.Button(new Rect(10,10,150,50),"Connect"))
        {
			Network.useNat = useNAT;
			//Connect to this IP & Port
            Network.Connect(remoteIP, remotePort);
        }
		
		//Start Server Button
        if(GUI.Button(new Rect(10,70,150,50),"Start Server"))
        {
			Network.useNat = useNAT;
			//Initialize Server with maximum of 32 connections and with specific Listen Port
			Network.InitializeServer(32, listenPort);
        }
		//Connect IP Text Field
		remoteIP = GUI.TextField(new Rect(170,10,110,35), remoteIP);
		//Connect Port Text Field
		int parsedPort;
		// Text that does not parse leaves the last valid port in place.
		if(int.TryParse(GUI.TextField(new Rect(280,10,100,35), "" + remotePort), out parsedPort))
		{
			remotePort = parsedPort;
		}
		}
		else
		{
			string user_ip = Network.player.ipAddress;
			string user_port = Network.player.port.ToString();
			
			//Displays User IP & Port
			GUI.Label(new Rect(Screen.width-260, Screen.height-65, 250, 55), "IP Address: " + user_ip + ":" + user_port);
			
			//LoadLevel Button
			if(Network.isServer)
			{
				if(GUI.Button(new Rect(10,Screen.height-120,130,50),"LoadLevel"))
				{
					// AllBuffered stores the call, so clients that join later also run LoadLevel
					// with the same level and prefix.
					networkView.RPC ("LoadLevel",RPCMode.AllBuffered, "Maze", 1);
				}
			}
			
			//Disconnect Button
			if(GUI.Button(new Rect(10,Screen.height-60,130,50),"Disconnect"))
			{
				// The argument is a timeout in milliseconds for notifying the connection.
				Network.Disconnect(200);
			}
		}
	}
	
	void OnServerInitialized()
	{
	}
	
	void OnConnectedToServer() {
	}
	
	
	//use this to load your level
	
	[RPC]
	public IEnumerator LoadLevel(string level, int levelPrefix){
		Debug.Log("Loading level " + level + " with prefix "+levelPrefix);
		
		// Sending on group 0 and message handling stay paused while the level loads and for two
		// seconds after, so that no network messages are handled or sent during the transition.
		Network.SetSendingEnabled(0,false);
		Network.isMessageQueueRunning = false;
		
		// The prefix is set before loading so that network view IDs from the new level do not
		// collide with the old one.
		Network.SetLevelPrefix(levelPrefix);
		Application.LoadLevel(level);
		
		yield return new WaitForSeconds(2.0f);
		
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0,true);
		
		foreach(Transform go in FindObjectsOfType(typeof (Transform))){
			// Every object of the loaded level receives OnNetworkLoadedLevel; objects
			// without a receiver are skipped silently.
			go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnDisconnectedFromServer()
	{
		// Losing the server connection always returns to scene 0.
		Application.LoadLevel( 0 );
	}
	
}
