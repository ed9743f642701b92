/*
 * Runs the login screen: it restores a remembered account name from PlayerPrefs, draws the name
 * and password fields scaled from a 1024×768 layout, and on submit hashes the password and logs in
 * to the SmartFox server. If no connection exists, it connects first and sends the login from
 * OnConnection. Server replies set function_controller's error and tip fields or a success flag.
 * Update acts on that flag by removing the static event handlers and loading the menu scene. Most
 * state sits in static fields that function_controller and the GUI read and write.
 */
using UnityEngine;
using System.Xml;
using System.Net;
using System.Security.Cryptography;
using System.Collections;
using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;
public class login_controller : MonoBehaviour
{
    //---temp vars : begin
    public static bool showLoginEdit;
    /// <summary>
    /// Checkbox state for remembering the account. Awake sets it from PlayerPrefs, and OnLoginPress
    /// uses it to decide whether "account" is saved or cleared.
    /// </summary>
    public static bool firstLogin = true;
    public static bool rememberAccount = false;
    public static bool isKWAccount = false;
    private bool showTip = false;
    /// <summary>
    /// Set by a "300" reply and consumed once in Update.
    /// </summary>
    private bool loginSuccess = false;
    /// <summary>
    /// "0:0:" followed by the password hash. It is kept in a field because, when a connect is
    /// needed first, OnConnection sends the login later.
    /// </summary>
    private string loginKey;
    //---temp vars : end
    public static GameObject checkbox_right;
    public static GameObject KWcheckbox_right;
    public static UIButton UIB_login;
    public static GUIStyle guistyle;
    public static GUIStyle guistyle1;
    public Font f;
    public Font f1;
    //---config file
    public static int counter = 0;
    public static string configLevel;
    public static string serverName;
    public static string serverPort;
    public static string registerURL;
    public static string chargeURL;
    public static string siteURL;
    public static string safeURL;
    public static string loginName;
    public static string lastLoginName = null;
    public static string loginPwd;
    public static string totalScore;
    public static string errorCause;
    public static string adminMessage;
    //---config file

    // Use this for initialization
    void Awake()
    {
        Screen.SetResolution(1024, 768, false);
        checkbox_right = GameObject.Find("checkbox_right");
        KWcheckbox_right = GameObject.Find("checkbox_rightKwUser");
        UIB_login = GameObject.Find("button_login").GetComponent<UIButton>();
        if (SmartFox.Connection == null)
        {
            SmartFox.Connection = new SmartFoxClient(true);
        }
        // GetInt returns 0 for a missing key, so on first run the mode becomes 1 and the branch
        // below runs in the same call.
        if (PlayerPrefs.GetInt("changeAccountLogin") == 0)//the first time login or not change account
        {
            PlayerPrefs.SetInt("changeAccountLogin", 1);
        }
        if (PlayerPrefs.GetInt("changeAccountLogin") == 1)
        {
            // Mode 1 restores the saved account name, if any, and ticks the checkbox. Mode 2
            // always starts empty. Any other value leaves the static loginName as it was.
            if (PlayerPrefs.GetString("account") != string.Empty)
            {
                rememberAccount = true;
                checkbox_right.renderer.enabled = true;
                loginName = PlayerPrefs.GetString("account");

            }
            else
            {
                rememberAccount = false;
                checkbox_right.renderer.enabled = false;
                loginName = string.Empty;


            }


        }
        else if (PlayerPrefs.GetInt("changeAccountLogin") == 2)
        {
            rememberAccount = false;
            checkbox_right.renderer.enabled = false;
            loginName = string.Empty;
        }

        isKWAccount = false;
        KWcheckbox_right.renderer.enabled = false;
        // The password is never restored, and the account-type checkbox always starts unticked.
        loginPwd = string.Empty;
    }

    void Start()
    {
		showLoginEdit = true;
		// Signals function_controller to remove the loading display.
		function_controller.desLoading = true;
        guistyle = new GUIStyle();
        guistyle.font = f;
        guistyle.fontSize = 22;
        guistyle.normal.textColor = new Color(0, 0, 0, 1);

        guistyle1 = new GUIStyle();
        guistyle1.font = f1;
        guistyle1.normal.textColor = new Color(1, 0.85f, 0, 1);
        //add event handlers
        SFSEvent.onConnection += OnConnection;
        SFSEvent.onJoinRoom += OnJoinRoom;
        SFSEvent.onJoinRoomError += OnJoinRoomError;
        SFSEvent.onRoomListUpdate += OnRoomList;
        SFSEvent.onExtensionResponse += OnExtensionResponse;
		loginSuccess = false;

		XmlDocument xmlconf = new XmlDocument();
        string p = Application.dataPath; 
        xmlconf.Load(p+"/Config.xml");
        configLevel  = xmlconf.SelectSingleNode("/Config/GameLevel").InnerText;
        serverPort = xmlconf.SelectSingleNode("/Config/ServerPort").InnerText;
        registerURL = xmlconf.SelectSingleNode("/Config/registerURL").InnerText;
        chargeURL = xmlconf.SelectSingleNode("/Config/chargeURL").InnerText;
        siteURL = xmlconf.SelectSingleNode("/Config/siteURL").InnerText;
        safeURL = xmlconf.SelectSingleNode("/Config/safeURL").InnerText;
        serverName = xmlconf.SelectSingleNode("/Config/ServerIP").InnerText;
        System.Net.IPHostEntry e = System.Net.Dns.GetHostEntry(serverName);
        // Uses the first resolved address. This throws if the host cannot be resolved.
        serverName = e.AddressList[0].ToString();
        // Stops one background track and starts the other.
        if (function_controller.music_lztbbg.audio.isPlaying)
        {
            function_controller.music_lztbbg.audio.Stop();
        }
        if (!function_controller.music_lhdbbg.audio.isPlaying)
        {
            function_controller.music_lhdbbg.audio.Play();
        }
    }
    /// <summary>
    /// Returns the MD5 of the password as 32 lowercase hex chars. Each byte is padded to two
    /// digits, so 0x0A becomes "a" and then "0a". Encoding.Default depends on the system code page,
    /// so non-ASCII passwords can hash differently on other machines.
    /// </summary>
    public string Encrypt(string strPwd)
    {

        MD5 md5 = new MD5CryptoServiceProvider();

        byte[] result = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(strPwd));

        md5.Clear();  

        string sOutPut = string.Empty;

        for (int i = 0; i < result.Length; i++)

            sOutPut += result[i].ToString("x").PadLeft(2, '0');

        return sOutPut;

    }
    // Update is called once per frame
    void Update()
    {
        // Runs once per success. It clears the tip, detaches the handlers before the scene change,
        // and re-enables the login button for the next visit.
        if (loginSuccess)
        {
            loginSuccess = false;
			function_controller.showTip = false;
			function_controller.publicTime = 0;
			function_controller.clearPanel = true;
			removeCallback();
			UIB_login.controlIsEnabled = true;
            function_controller.showLoading = true;
            Application.LoadLevel("menu");
        }
    }
    void OnRememberCheckBoxPress()
    {
        if (rememberAccount == true)
        {
            rememberAccount = false;
            checkbox_right.renderer.enabled = false;
            
        }
        else
        {//select 
            rememberAccount = true;
            checkbox_right.renderer.enabled = true;
        }
    }
    void OnCheckBoxKWPress()
    {
        if (isKWAccount == true)
        {
            isKWAccount = false;
            KWcheckbox_right.renderer.enabled = false;

        }
        else
        {//select 
            isKWAccount = true;
            KWcheckbox_right.renderer.enabled = true;
        }
    }
    void OnRegisterPress()
    {
        Application.OpenURL(registerURL);
    }
    /// <summary>
    /// Only logs out and disconnects; the scene stays loaded.
    /// </summary>
    void OnClosePress()
    {
        
        SmartFox.Connection.Logout();
        SmartFox.Connection.Disconnect();
         print("disconnect");

    }
    void OnLoginPress()
    {
        // Empty fields show tip "15" and disable the button without contacting the server.
        if (loginName == string.Empty || loginPwd == string.Empty)
        {
            function_controller.errorCause = "15";
            function_controller.showTip = true;
            function_controller.publicTime = 0;
            showLoginEdit = false;
            UIB_login.controlIsEnabled = false;

        }
        else
        {
            try
            {
                loginKey = "0:0:" + Encrypt(loginPwd);
                // When not connected, the login is deferred to OnConnection, which uses the
                // loginKey set just above.
                if (!SmartFox.Connection.IsConnected())
                {
                    SmartFox.Connection.Connect(serverName, int.Parse(serverPort));
        
                }
                else
                {
                    SmartFox.Connection.Login("MyMultiGameRoom2", loginName, loginKey);
                }
                lastLoginName = loginName;
                PlayerPrefs.SetString("loginName", loginName);
                // The name is always saved under "loginName", but under "account" only when
                // remembering; otherwise "account" is cleared, so the next Awake starts empty.
                if (rememberAccount == true)
                {
                    PlayerPrefs.SetString("account", loginName);
                    
                }
                else
                {
                    PlayerPrefs.SetString("account", string.Empty);
                   
                }

                showLoginEdit = false;

                UIB_login.controlIsEnabled = false;
                function_controller.showTip = true;
                function_controller.publicTime = 0;
                // Shows tip "5" while waiting for the server reply, which overwrites errorCause.
                function_controller.errorCause = "5";
            }
            catch (System.Exception)
            {
            }


        }
    }

    //Event Callbacks

    void OnConnection(bool success, string error)
    {
        print("On Connection callback got: " + success + " (error : <" + error + ">)|||" + counter++);
        if (success)
        {
            print("Connection success !+ counter++");
            // Completes the login that OnLoginPress started before a connection existed.
            SmartFox.Connection.Login("MyMultiGameRoom2", loginName, loginKey);

        }
        else
        {
            print("Connection fail !");
        }
    }
    void OnRoomList(System.Collections.Hashtable roomList)
    {
        print("(RoomList)Login Successs !!!!!!!!!!" + counter++);
    }
    void OnJoinRoom(Room room)
    {
        print("Join room success!!" + room.GetName() + "|||" + counter++);
        function_controller.RoomID = room.GetId();
        // Saves the room id, then sends it to the "roomext" extension with command "300", which
        // leads to the success reply handled below.
        SmartFox.Connection.SendXtMessage("roomext", "300", null, "str", room.GetId());
    }
    void OnJoinRoomError(string error)
    {
        print("Join room Error:" + error);
    }
    void OnExtensionResponse(object dataObj, string type)
    {
        string stuff = (string)dataObj;
        print("loginresponse:" + stuff + " :" + counter++);

        if (stuff.Contains("%"))
        {
            // Same format as the init scene: the fields are split on '%' with empty ones dropped,
            // field 0 is the reply type and field 2 the status, so a "10000" reply with fewer than
            // three fields throws.
            string[] loginStatus = stuff.Split(new char[] { '%' }, System.StringSplitOptions.RemoveEmptyEntries);
            switch (loginStatus[0])
            {
                case "10000":
                    if (loginStatus[2] == "0")
                    {
                        SmartFox.Connection.AutoJoin();
                    }
                    else
                    {
                        // Maps 1–4 unchanged, 5→"7", 6→"15", 7→"16". Other non-zero statuses keep
                        // the previous errorCause, but every non-zero status shows the tip.
                        if (loginStatus[2] == "1")
                        {
                            function_controller.errorCause = "1";
                        }
                        else if (loginStatus[2] == "2")
                        {
                            function_controller.errorCause = "2";
                        }
                        else if (loginStatus[2] == "3")
                        {
                            function_controller.errorCause = "3";
                        }
                        else if (loginStatus[2] == "4")
                        {
                            function_controller.errorCause = "4";
                        }
                        else if (loginStatus[2] == "5")
                        {
                            function_controller.errorCause = "7";
                        }
                        else if (loginStatus[2] == "6")
                        {
                            function_controller.errorCause = "15";
                            
                        }
                        else if (loginStatus[2] == "7")
                        {
                            function_controller.errorCause = "16";
                           
                        }

                        function_controller.showTip = true;
                        function_controller.publicTime = 0;
                       
                    }
                    break;

                case "300":
                    // Hides the input fields at once; Update loads the menu.
                    showLoginEdit = false;
                    loginSuccess = true;
                    print("login success" + counter++);
                    break;
            }

        }
    }
    /// <summary>
    /// Must mirror the subscriptions in Start exactly, since the events are static and outlive this
    /// scene.
    /// </summary>
    void removeCallback()
    {
        SFSEvent.onConnection -= OnConnection;
        SFSEvent.onJoinRoom -= OnJoinRoom;
        SFSEvent.onJoinRoomError -= OnJoinRoomError;
        SFSEvent.onRoomListUpdate -= OnRoomList;
        SFSEvent.onExtensionResponse -= OnExtensionResponse;
    }
    void OnGUI()
    {
        if (showLoginEdit)
        {


            // Scales against the 1024×768 layout. At 1280 wide the factor is 1.25, so the main
            // font becomes ceil(22×1.25)=28.
            float scaleBasisX = Screen.width / 1024.0f;
            float scaleBasisY = Screen.height / 768.0f;
            guistyle.fontSize = Mathf.CeilToInt(18 * scaleBasisX);
            guistyle1.fontSize = Mathf.CeilToInt(18 * scaleBasisX);
            guistyle.fontSize = Mathf.CeilToInt(22 * scaleBasisX);

            // The name is capped at 15 characters and written straight into the static field that
            // OnLoginPress reads.
            loginName = GUI.TextField(new Rect(440 * scaleBasisX, 370 * scaleBasisY, 250 * scaleBasisX, 26 * scaleBasisY), loginName, 15, guistyle);
            // Make a password box that displays stars '*'
            loginPwd = GUI.PasswordField(new Rect(438 * scaleBasisX, 411 * scaleBasisY, 250 * scaleBasisX, 26 * scaleBasisY), loginPwd, '*', guistyle);
            Event evt = Event.current;
            // Pressing Return while the fields are shown submits the same way as the login button.
            if (evt.keyCode == KeyCode.Return)
            {
                OnLoginPress();
            }
        }
    }
}
