/*
 * Runs the main menu scene. Awake sets up the two text styles, finds scene objects, asks the
 * server for the total score and subscribes OnExtensionResponse to SmartFox extension replies. The
 * handler only stores the '%'-split reply and raises flags. Update acts on those flags in the next
 * frame: it copies reply fields into static fields of game_controller or search_controller,
 * unsubscribes the handler and loads another scene. Button handlers send requests or open links,
 * and OnGUI draws a login-name field scaled from a 1024x768 layout.
 */
using UnityEngine;
using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;

public class menu_controller : MonoBehaviour {

	/// <summary>
	/// Raised by the 113 reply and cleared by Update once the sprite text shows totalScore.
	/// </summary>
	private bool setCurrentTotalScore = false;//设置玩家当前积分
	
	//加载游戏
	private bool loadStone=false;
	/// <summary>
	/// OnExtensionResponse raises each load flag and Update clears it after acting, so one reply
	/// triggers one scene load.
	/// </summary>
	private bool loadGame = false;
	private bool loadSearch = false;
	private bool loadFreshMan=false;

	public static bool showGUI;//是否允许显示
	
	/// <summary>
	/// Holds the last 100 or 101 reply so that Update can read its fields.
	/// </summary>
	string[] strArray;
	
	public Texture2D tex1;//登录状态tex
	public Texture2D tex2;//离线状态tex
	float publicTime;
	
	public static string loginName;//用户名
	
	public static string totalScore;//玩家总积分
	
	public static GUIStyle guistyle;//积分css style
	
	public static GUIStyle guistyle1;//累计积分css style
	
	public Font f;
	public Font f1;
	
	public static SpriteText ST_totalScore;

	public GameObject quit_panel;//返回主页
	
	void Awake(){
		function_controller.desLoading=true;
		
		loginName = string.Empty;
		totalScore = "0";
		
		guistyle = new GUIStyle();
		guistyle.font = f;
		guistyle.normal.textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		
		ST_totalScore=GameObject.Find("spritetext_mainscore").GetComponent<SpriteText>();
		
		quit_panel=GameObject.Find("quit_panel");
		
		// Request 113 asks for the total score, and case "113" handles the reply.
		SmartFox.Connection.SendXtMessage("roomext", "113", null, "str", function_controller.RoomID);
		
		menu_controller.showGUI = true;
		
		setCurrentTotalScore=false;

		loadStone = false;
		loadGame = false;
		loadSearch = false;
		loadFreshMan=false;

		guistyle1 = new GUIStyle();
		guistyle1.font = f1;
		guistyle1.fontSize=22;
		guistyle1.normal.textColor = new Color(1f, 0.843f, 0f, 1.0f);
		
		UIButton btn_other=GameObject.Find("button_mainhelp").GetComponent<UIButton>();
		btn_other.scriptWithMethodToInvoke=GameObject.Find("function_panel").GetComponent<function_controller>();
		
		// Each load path in Update, and LoadLogin, removes this handler before it leaves the
		// scene.
		SmartFoxClientAPI.SFSEvent.onExtensionResponse+=new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);

		game_controller.isFreshMan=false;
	}
	
	void Update(){
		
		if(setCurrentTotalScore){
			
			ST_totalScore.Text=totalScore;
			
			setCurrentTotalScore=false;
		}

		if(loadGame)
		{
			function_controller.showLoading = true;
			// A 100 reply holds the total score at index 2, today's score at 3, the level at 4,
			// three comma-separated brick values at 5 and the slot score at 6. For example,
			// "100%x%500%20%3%1.5,2,0.5%40" gives level 3 and brickArray {1.5, 2, 0.5}.
			if(strArray[0] == "100")
			{
				game_controller.lastTotalScore = strArray[2];
				game_controller.lastTodayScore = strArray[3];
				game_controller.level = int.Parse(strArray[4]);
				
				game_controller.lastSlotScore=strArray[6];
				
				string[] bricks = strArray[5].Split(new char[]{',' },  System.StringSplitOptions.RemoveEmptyEntries );
				game_controller.brickArray = new float[3];
				game_controller.brickArray[0] = float.Parse(bricks[0]);
				game_controller.brickArray[1] = float.Parse(bricks[1]);
				game_controller.brickArray[2] = float.Parse(bricks[2]);
			}
			else if(strArray[0] == "101")
			{
				game_controller.lastTotalScore = strArray[4];
				game_controller.lastTodayScore = strArray[5];
				game_controller.level = int.Parse(strArray[6]);
				
				game_controller.lastSlotScore=strArray[8];
				
				string[] bricks = strArray[7].Split(new char[]{',' },  System.StringSplitOptions.RemoveEmptyEntries );
				game_controller.brickArray = new float[3];
				game_controller.brickArray[0] = float.Parse(bricks[0]);
				game_controller.brickArray[1] = float.Parse(bricks[1]);
				game_controller.brickArray[2] = float.Parse(bricks[2]);
			}
			
			showGUI = false;
			// Removing with a new delegate instance works because delegates compare equal by
			// target and method.
			SmartFoxClientAPI.SFSEvent.onExtensionResponse -= new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
			Application.LoadLevel("game");
			loadGame = false;
		}
		
		// This path loads the game scene without reading strArray, because the handler has already
		// stored the bonus.
		if(loadFreshMan){
			
			loadFreshMan=false;
			
			showGUI = false;
			
			function_controller.showLoading = true;
			
			SmartFoxClientAPI.SFSEvent.onExtensionResponse -= new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
			Application.LoadLevel("game");
		}
		
		if(loadSearch)
		{
			function_controller.showLoading = true;

			// Only a 101 reply whose index 2 is "1" reaches here. It reads the dragon options from
			// index 3, the scores from 4 and 5, and the slot score from 8.
			search_controller.dragonOption = strArray[3].Split(new char[]{','},System.StringSplitOptions.RemoveEmptyEntries);
			search_controller.lastTotalScore = strArray[4];
			search_controller.lastTodayScore = strArray[5];
			search_controller.lastSlotScore=strArray[8];
			showGUI = false;
			SmartFoxClientAPI.SFSEvent.onExtensionResponse -= new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
			Application.LoadLevel("search");

			// Swaps the background music once the search load has been requested.
			function_controller.music_lhdbbg.audio.Stop();
			function_controller.music_lztbbg.audio.Play();
			loadSearch = false;
		}

		if(loadStone)
		{
			function_controller.showLoading = true;
			showGUI = false;
			SmartFoxClientAPI.SFSEvent.onExtensionResponse -= new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
			Application.LoadLevel("stone");
			loadStone = false;
		}

	}
	
	private void OnExtensionResponse(object dataObj, string type)
	{
		// The cast assumes that every payload is a string.
		string str = (string)dataObj;
		print("MenuMenuResponse:" + str+" :"+login_controller.counter++);
		// Replies without a '%' are ignored.
		if(str.Contains("%"))
		{
			// RemoveEmptyEntries drops empty fields, so one empty field shifts every later index.
			string[] strArray = str.Split(new char[]{'%' },  System.StringSplitOptions.RemoveEmptyEntries );
			switch(strArray[0])
			{
				case "100":
					this.strArray = strArray;
					loadGame = true;
					break;
				
				case "101":
					this.strArray = strArray;
					// Any value other than "0" or "1" raises no flag, although the array is still
					// stored.
					if(strArray[2]=="0")
					{
						loadGame = true;
					}
					else if(strArray[2]=="1")
					{
						loadSearch = true;
					}
					break;
				
				case "120":
					loadFreshMan = true;
					// int.Parse throws if the bonus field is not an integer.
					game_controller.freshManBonus = int.Parse(strArray[2]);
					game_controller.isFreshMan=true;
					break;
					
				case "113":
					
					totalScore=strArray[2];
					
					setCurrentTotalScore=true;
					
					break;
				
				case "115":

					// "0" allows the stone scene. Any other value shows tip 12 and resets
					// publicTime to zero.
					if(strArray[2]=="0")
					{
						loadStone = true;
					}
					else
					{
						function_controller.errorCause = "12";//已选择过了
						function_controller.showTip = true;
						function_controller.publicTime = 0;
					}
					break;
					
				case "150":
					// A 150 reply lists "id,price" pairs separated by ';' and fills two parallel
					// arrays. For example, "7,30;9,45" gives itemId {7, 9} and itemPrices {30,
					// 45}.
					string[] priceAll = strArray[2].Split(new char[]{';' },  System.StringSplitOptions.RemoveEmptyEntries );
					
					game_controller.itemId = new string[priceAll.Length];
					game_controller.itemPrices = new string[priceAll.Length];
					for(int j=0;j<priceAll.Length;j++)
					{
						string[] newInfo = priceAll[j].Split(new char[]{',' },  System.StringSplitOptions.RemoveEmptyEntries );
						game_controller.itemId[j] = newInfo[0];
						game_controller.itemPrices[j] = newInfo[1];
					}
					break;
				
				case "151":
					string[] amountAll = strArray[2].Split(new char[]{';' },  System.StringSplitOptions.RemoveEmptyEntries );
					// The array is sized from itemId, so a 150 reply must arrive first. Amounts
					// are matched by id, and ids without an amount stay null. For example, with
					// itemId {7, 9}, "9,2" gives itemAmount {null, "2"}.
					game_controller.itemAmount = new string[game_controller.itemId.Length];
					for(int k=0;k<amountAll.Length;k++)
					{
						string[] newInfo = amountAll[k].Split(new char[]{',' },  System.StringSplitOptions.RemoveEmptyEntries );
						for(int m=0;m<game_controller.itemId.Length;m++)
						{
							if(game_controller.itemId[m] == newInfo[0])
							{
								game_controller.itemAmount[m] = newInfo[1];
							}
						}
					}
					break;
			}
		}
	}
	
	private void OnStartPress()
	{
		// Without a connection this shows tip 9 and sends nothing.
		if(false == SmartFox.Connection.IsConnected())
		{
			function_controller.showTip = true;
			function_controller.errorCause = "9";
			function_controller.publicTime = 0;
			return;
		}
		SmartFox.Connection.SendXtMessage("roomext", "100", null, "str", function_controller.RoomID);
	}

	private void OnStonePress()
	{
		if(false == SmartFox.Connection.IsConnected())
		{
			function_controller.showTip = true;
			function_controller.errorCause = "9";
			function_controller.publicTime = 0;
			return;
		}
		SmartFox.Connection.SendXtMessage("roomext", "115", null, "str", function_controller.RoomID);
	}
	
	void OnChargePress(){
			
		Application.OpenURL(login_controller.chargeURL);
	}

	protected void OnSitePress()
	{
		Application.OpenURL(login_controller.siteURL);
	}

	void OnQuitPress(){
		
		// Activates every child of quit_panel and hides this GUI, but stays in the scene with the
		// handler still subscribed.
		for(int i=0;i<quit_panel.transform.GetChildCount();i++){
		
			quit_panel.transform.GetChild(i).gameObject.active=true;
		}
		showGUI=false;
	}

	/// <summary>
	/// Unsubscribes first so that no reply reaches this object while the login scene loads.
	/// </summary>
	public void LoadLogin()
	{
		function_controller.showLoading = true;
		SmartFoxClientAPI.SFSEvent.onExtensionResponse -= new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
		SmartFox.Connection.Logout();
		Application.LoadLevel("login");
	}

	void OnGUI()
	{
		if(menu_controller.showGUI == true)
		{
			// Scale factors against a 1024x768 layout. On a 2048-wide screen sw is 2, so the font
			// size becomes 36 and the field starts at x 1130.
			float sw = Screen.width / 1024.0f;
			float sh = Screen.height/768.0f;
			guistyle.fontSize = Mathf.CeilToInt(18 * sw);
			guistyle1.fontSize = Mathf.CeilToInt(18 * sw);
			// The field shows login_controller.lastLoginName, is limited to 12 characters and
			// stores its returned text in loginName.
			loginName = GUI.TextField(new Rect(565.0f*sw, 650.0f * sh, 250 * sw, 23 * sh), login_controller.lastLoginName, 12, menu_controller.guistyle);
		}
	}
}
