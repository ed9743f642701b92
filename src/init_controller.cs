/*
 * Reads startup settings from Config.xml beside the game data, connects to the SmartFox server and
 * logs in with the version string as the user name, then acts on the server's reply. The network
 * callbacks record most outcomes in flags (loginSuccess, loadLogin, loginFail), and Update acts on
 * them, removing the static event handlers before switching to the "menu" or "login" scene. A
 * status "9" reply instead starts update.exe with an argument string built in Start from the
 * config values and the command line, then quits.
 */
using UnityEngine;
using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;

public class init_controller : MonoBehaviour 
{

	/// <summary>
	/// Set by a "300" extension reply. Update consumes it once and loads the menu scene.
	/// </summary>
	private bool loginSuccess;
	private bool loginFail;
	/// <summary>
	/// Set by a status "8" reply. Update logs out, disconnects and loads the login scene.
	/// </summary>
	private bool loadLogin;
	private string sessionId;
	private string userId;
	private string version;
	/// <summary>
	/// Built at the end of Start and handed to update.exe on a status "9" reply.
	/// </summary>
	private string argStr;
    //---------config file--------
    public static string configLevel;
    public static string serverName;
    public static string serverPort;
    public static string registerURL;
    public static string chargeURL;
    public static string updateURL;
    public static string exepath;
    public static string gameName;
    /// <summary>
    /// Every command-line argument, including the executable path at index 0, joined by single
    /// spaces. Because it is static and built with +=, running Start again appends to the old
    /// value.
    /// </summary>
    public static string cmdStr;
    //-----counter for test--------
    private int counter = 0;

	// Use this for initialization
	void Start () 
	{
        version = "1.1";
        string[] arg = System.Environment.GetCommandLineArgs();
        for (int i = 0; i < arg.Length;i++ )
        {
			print("index"+i+":  "+arg[i]);
            cmdStr += (i > 0 ? " " : "") + arg[i];
        }
		loginSuccess = false;
		loginFail = false;
		if(SmartFox.Connection == null)
		{
			// Reuses an existing client, so returning to this scene does not create a second
			// connection object.
			SmartFox.Connection = new SmartFoxClient(true);
		}
		//add event handlers
		SFSEvent.onConnection+=OnConnection;
		SFSEvent.onJoinRoom+=OnJoinRoom;
		SFSEvent.onExtensionResponse+=OnExtensionResponse;

        //read register URL info
        System.Xml.XmlDocument xmlconf = new System.Xml.XmlDocument();
        string p = Application.dataPath;
        // SelectSingleNode returns null for a missing element, so each element read below must
        // exist or InnerText throws a NullReferenceException.
        xmlconf.Load(p + "/Config.xml");

        gameName  = xmlconf.SelectSingleNode("/Config/GameName").InnerText;
        // Cuts gameName plus six characters off the end of dataPath. For example,
        // "C:/Games/Foo_Data" (17 chars) with gameName "Foo" keeps the first 17-3-6=8 chars,
        // "C:/Games", which the next line turns into "C:\Games".
        exepath = p.Remove(p.Length - gameName.Length - 6);
        exepath = exepath.Replace("/", "\\");
        updateURL = xmlconf.SelectSingleNode("/Config/updateURL").InnerText;
        configLevel = xmlconf.SelectSingleNode("/Config/GameLevel").InnerText;
        serverPort = xmlconf.SelectSingleNode("/Config/ServerPort").InnerText;
        registerURL = xmlconf.SelectSingleNode("/Config/registerURL").InnerText;
        chargeURL = xmlconf.SelectSingleNode("/Config/chargeURL").InnerText;
        serverName = xmlconf.SelectSingleNode("/Config/ServerIP").InnerText;
        System.Net.IPHostEntry e = System.Net.Dns.GetHostEntry(serverName);
        // Replaces the configured host name with the first resolved address. GetHostEntry throws
        // if the name cannot be resolved.
        serverName = e.AddressList[0].ToString();
		// A quoted option string with name, path, version and updateURL (passed for both -ul and
		// -uv), then "@", then the original command line.
		argStr = "\"-n "+gameName+" -s "+exepath+" -v "+version+" -ul "+updateURL+" -uv "+updateURL+" -sm 1\"@"+cmdStr;
        // int.Parse throws on a non-numeric port. The outcome of the connect arrives in
        // OnConnection.
        SmartFox.Connection.Connect(serverName, int.Parse(serverPort));
	
		
	}
	

	// Update is called once per frame
	void Update () 
	{
		// Each flag is cleared before it is acted on, so the scene load or shutdown happens only
		// once per reply.
		if (loginSuccess)
		{
			loginSuccess = false;
			//remove event handlers
			SFSEvent.onConnection-=OnConnection;
			SFSEvent.onJoinRoom-=OnJoinRoom;
			SFSEvent.onExtensionResponse-=OnExtensionResponse;
			//load gamemenu
			Application.LoadLevel("menu");
		}

		if (loadLogin)
		{
			loadLogin = false;
			//remove event handlers
			SFSEvent.onConnection-=OnConnection;
			SFSEvent.onJoinRoom-=OnJoinRoom;
			SFSEvent.onExtensionResponse-=OnExtensionResponse;
			SmartFox.Connection.Logout();
			SmartFox.Connection.Disconnect();
			Application.LoadLevel("login");
		}
		if(loginFail)
		{
			// ShutDown runs three seconds later, not at once.
			Invoke("ShutDown",3);
          
			loginFail=false;
		}
	}
    void ShutDown()
    {
        SmartFox.Connection.Logout();
        SmartFox.Connection.Disconnect();
        Application.Quit();
    }

    //Event Callbacks
    private  void OnConnection(bool success, string error)
    {
        print("On Connection callback got: " + success + " (error : <" + error + ">)|||" + counter++);
        if (success)
        {
            
            print("Connection success !+ counter++");
            // Logs in to "MyMultiGameRoom2" using the version string as the name and a fixed key.
            // The reply arrives in OnExtensionResponse.
            SmartFox.Connection.Login("MyMultiGameRoom2", version, "100:0:0");
        }
        else
        {
        	print("Connection fail !");
        }
    }
    private  void OnExtensionResponse(object dataObj, string type)
    {
        // The cast throws if the payload is not a string. Replies without '%' are ignored.
        string stuff = (string)dataObj;
        print("loginresponse:" + stuff +" :"+ counter++);
        if (stuff.Contains("%"))
        {
            // Empty fields are dropped, so "10000%x%0%" gives ["10000","x","0"] and field 2 is the
            // status. Doubled '%' shift the indices, and fewer than three fields make the "10000"
            // case throw.
            string[] loginStatus = stuff.Split(new char[] { '%' }, System.StringSplitOptions.RemoveEmptyEntries);
			switch (loginStatus[0])
			{
				case "10000":
					if(loginStatus[2] == "0")
					{
						// Status "0": join a room automatically. OnJoinRoom then sends the "300"
						// extension message.
						SmartFox.Connection.AutoJoin();
					}
                    else
                    {
						if(loginStatus[2] == "1")
						{
							 // Statuses 1–4 pass through unchanged and 5 maps to "7". Any other
							 // non-zero status leaves errorCause as it was.
							 function_controller.errorCause = "1";
						}
						else if(loginStatus[2] == "2")
						{
							 function_controller.errorCause = "2";
						}
						else if(loginStatus[2] == "3")
						{
							 function_controller.errorCause = "3";
						}
						else if(loginStatus[2] == "4")
						{
							 function_controller.errorCause = "4";
						}
                        else if (loginStatus[2] == "5")
                        {
							 function_controller.errorCause = "7";
                        }
                        else if (loginStatus[2] == "8")
                        {
							 loadLogin = true;
                        }
                        else if (loginStatus[2] == "9")
                        {
                            // Starts update.exe with argStr, logs out, asks Unity to quit, then
                            // kills every running process whose name equals gameName.
                            System.Diagnostics.Process.Start("update.exe", argStr);
							SmartFox.Connection.Logout();
							SmartFox.Connection.Disconnect();
                            Application.Quit();
                            System.Diagnostics.Process[] pro = System.Diagnostics.Process.GetProcesses();//获取已开启的所有进程
                            foreach (System.Diagnostics.Process thisproc in pro)//遍历所有查找到的进程
                            {
                                if (thisproc.ProcessName == gameName)
                                {
                                    thisproc.Kill();
                                } //关闭进程     
                            }
                        }
                        // Statuses 8 and 9 show no tip. Every non-zero status still sets
                        // loginFail, which schedules ShutDown from Update.
                        if (loginStatus[2] != "8" && loginStatus[2] != "9")
                        {
                            function_controller.showTip = true;
                            function_controller.publicTime = 0;
                        }
						
						loginFail = true;	
                    }
					break;

				case "300":
					// Update picks this up and loads the menu scene.
					loginSuccess = true;
					print("login success"+counter++);
					break;
			}

            
        }
    }


    private  void OnJoinRoom(Room room)
    {
        print("Join room success!!" + room.GetName()+"|||"+counter++);
        // Stores the room id for other scripts, then sends it to the "roomext" extension with
        // command "300".
        function_controller.RoomID = room.GetId();
		SmartFox.Connection.SendXtMessage("roomext", "300", null, "str", room.GetId());
    }
}
