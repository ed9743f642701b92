/*
 * Plays one round in which a ball falls through a grid of colliders into one of five slots. The
 * round opens the doors, enables the start button, sends command 103 to the server and waits for
 * the reply. That reply sets the scores and targetPos and raises searchBegin. Update then builds a
 * random path ending at targetPos and wakes the ball. NextFloor steers the ball sideways at each
 * collider named in colliderName. On reaching a slot it shows the win effects and, two seconds
 * later, the balance panel.
 */
using UnityEngine;
using System;
using SmartFoxClientAPI.Data;

public class search_controller : MonoBehaviour
{
	/// <summary>
	/// beginListen gates the Return-key shortcut; it is cleared once a round starts. isDoorOpen
	/// stays true only while the doors slide apart.
	/// </summary>
	private bool beginListen;
	private bool isDoorOpen;
	private SpriteText             ST_slotscore;                      
	private SpriteText             ST_totalscore;                      
	private SpriteText             ST_todayscore;
	private SpriteText             ST_winscore0;                      
	private SpriteText             ST_winscore1;
	private SpriteText             ST_winscore2;
	private SpriteText             ST_winscore3;
	private SpriteText             ST_winscore4;
	private SpriteText             ST_ballancetotalscore;
	private SpriteText             ST_ballancetodayscore;
	public static GameObject    fireBall;
	public static GameObject    ballance_panel;
	public static GameObject    zhongjiang;
	public static GameObject    cube0;
	public static GameObject    cube1;
	public static GameObject    cube2;
	public static GameObject    cube3;
	public static GameObject    cube4;
	public static GameObject    fuoguang;
	public static GameObject    startButton;
	public GameObject    objs;
	private UIButton            UIB_help;
    private UIButton            UIB_exit;

	/// <summary>
	/// Prize labels for the five slots, shuffled in Awake; the index of the one matching the
	/// server's score becomes targetPos.
	/// </summary>
	public static string[]         dragonOption;
	public static bool             isDragon;
	public static bool             isLeft;
	public static bool             searchBegin=false;
	public static string colliderName=string.Empty;
	/// <summary>
	/// The last* values are shown when the scene loads; the current* values come from the server
	/// reply. On landing, last* takes the current* values, and because these fields are static they
	/// carry into the next load.
	/// </summary>
	public  static string lastSlotScore;
	public  static string lastTotalScore;
	public  static string lastTodayScore;
	public  static string currentSlotScore;
	public  static string currentTotalScore;
	public  static string currentTodayScore;
	/// <summary>
	/// Indexed [slot][row][choice]; getPath reads only row 2, the collider entries a ball can pass
	/// on its way into that slot.
	/// </summary>
	public static string[][][]    available;
	public static string[]        path;
	/// <summary>
	/// Slot index 0 to 4, set from the server reply and used both to pick the path and to steer at
	/// the Cube3x colliders.
	/// </summary>
	public static int             targetPos;
	public  static UIButton       UIB_searchbegin;

	public GameObject    down_Radio;
	public GameObject    DragonBallTo_Radio;

	/// <summary>
	/// Seed for each random draw in getPath, raised after every draw, so the choices depend only on
	/// how many draws this instance has made.
	/// </summary>
	private int counter = 10;

	// Use this for initialization
	void Awake ()
	{
		function_controller.desLoading=true;
		// The doors start near the centre and slide apart; Update stops them once door1 reaches x
		// = -8.
		function_controller.door1.transform.position=new Vector3(-2.5f,0,0);
		function_controller.door2.transform.position=new Vector3(2.5f,0,0);
		function_controller.door1.rigidbody.velocity=new Vector3(-1,0,0);
		function_controller.door2.rigidbody.velocity=new Vector3(1,0,0);
		isDoorOpen=true;

		fireBall = GameObject.Find("fireball");
		// The ball is parked asleep at a fixed start point so it stays still until Update wakes it
		// for a round.
		fireBall.rigidbody.Sleep();
	    zhongjiang=GameObject.Find("zhongjiang");
		zhongjiang.renderer.enabled=false;
		fuoguang=GameObject.Find("longzhu");
		// The win-effect children stay hidden until NextFloor reaches a slot.
		for (int i = 0; i < fuoguang.transform.GetChildCount(); i++)
		{
			fuoguang.transform.GetChild (i).gameObject.active=false;
		}

		cube0 = GameObject.Find("Cube0");
		cube1 = GameObject.Find("Cube1");
		cube2 = GameObject.Find("Cube2");
		cube3 = GameObject.Find("Cube3");
		cube4 = GameObject.Find("Cube4");

		ST_slotscore = 	GameObject.Find("search_num_13X22_addupscore").GetComponent<SpriteText>();
		ST_totalscore = 	GameObject.Find("search_num_13X22_totalscore").GetComponent<SpriteText>();
		ST_todayscore = 	GameObject.Find("search_num_13X22_playscore").GetComponent<SpriteText>();
		ST_winscore0  = 	GameObject.Find("winScore0").GetComponent<SpriteText>();
		ST_winscore1  = 	GameObject.Find("winScore1").GetComponent<SpriteText>();
		ST_winscore2  = 	GameObject.Find("winScore2").GetComponent<SpriteText>();
		ST_winscore3  = 	GameObject.Find("winScore3").GetComponent<SpriteText>();
		ST_winscore4  = 	GameObject.Find("winScore4").GetComponent<SpriteText>();
		
		startButton= GameObject.Find("button_searchbegin");
		startButton.active=true;
		UIB_searchbegin = GameObject.Find("button_searchbegin").GetComponent<UIButton>();
		// Kept disabled until the doors finish opening, so a round cannot start mid-animation.
		UIB_searchbegin.controlIsEnabled=false;

		available = new string[5][][]{
				new string[][]{new string[]{"10"},
							   new string[]{"20"},
							   new string[]{"30"}},
				new string[][]{new string[]{"10","11"},
							   new string[]{"20","21"},
							   new string[]{"30","31"}},
				new string[][]{new string[]{"10","11"},
							   new string[]{"20","21","22"},
							   new string[]{"31","32"}},
				new string[][]{new string[]{"10","11"},
							   new string[]{"21","22"},
							   new string[]{"32","33"}},
				new string[][]{new string[]{"11"},
							   new string[]{"22"},
							   new string[]{"33"}}
		};

		colliderName=string.Empty;
		searchBegin=false;

		// The handler is removed again in LoadLogin and LoadMenu before the scene changes.
		SmartFoxClientAPI.SFSEvent.onExtensionResponse+=new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);

		fireBall.rigidbody.velocity=new Vector3(0f,0f,0f);
		fireBall.transform.position=new Vector3(1.5f,2.7f,1.8f);
		fireBall.rigidbody.Sleep();

		System.Random random = new System.Random();  
		byte[] buff = new byte[5];
		random.NextBytes(buff);  
		// Sorting the five random bytes as keys reorders dragonOption along with them, shuffling
		// its first five entries.
		Array.Sort(buff,dragonOption);

		UIB_help       = GameObject.Find("button_help").GetComponent<UIButton>();
		UIB_exit       = GameObject.Find("button_exit").GetComponent<UIButton>();
		MonoBehaviour function_panel = GameObject.Find("function_panel").GetComponent<function_controller>();
		UIB_help.scriptWithMethodToInvoke       = function_panel;
		UIB_exit.scriptWithMethodToInvoke       = function_panel; 	

		ST_slotscore.Text =lastSlotScore;
		ST_totalscore.Text=lastTotalScore;
		ST_todayscore.Text=lastTodayScore;
		ST_winscore0.Text=dragonOption[0];
		ST_winscore1.Text=dragonOption[1];
		ST_winscore2.Text=dragonOption[2];
		ST_winscore3.Text=dragonOption[3];
		ST_winscore4.Text=dragonOption[4];
		
		beginListen=true;
	}
	
	// Update is called once per frame
	void Update ()
	{

		// Set by OnExtensionResponse and consumed here once, so the path is built and the ball
		// woken a single time per reply.
		if(searchBegin)
		{

			print("searchBegin!");
			getPath();
			foreach (string s in path) 
			{
				print(s);
			}
			fireBall.rigidbody.WakeUp();
			beginListen=false;
			searchBegin=false;
		}
 
		if (beginListen)
		{
			// Return works like the start button only while the button is enabled, so a round
			// cannot be sent twice.
			if(Input.GetKeyDown(KeyCode.Return)&&UIB_searchbegin.controlIsEnabled)
			{
				OnBeginPress();
			}
		}
		if (isDoorOpen) 
		{
			// Stopping the doors is the point where the start button first becomes usable.
			if (function_controller.door1.transform.position.x <= -8f) 
			{
				function_controller.StopTheDoor();
				UIB_searchbegin.controlIsEnabled=true;
				isDoorOpen=false;
			}
		}
	}

	private void OnBeginPress() 
	{
		// When offline, the error tip is shown with cause 9 and nothing is sent.
		if (!SmartFox.Connection.IsConnected()) 
		{
			function_controller.showTip = true;
			function_controller.errorCause = "9";
			function_controller.publicTime = 0;
			return;
		}    
		// The button is hidden and disabled before sending, so repeated presses while the reply is
		// pending send nothing more.
		startButton.active=false;
		UIB_searchbegin.controlIsEnabled=false;
		SmartFox.Connection.SendXtMessage("roomext","103",null,"str",function_controller.RoomID) ;//开始扣分
	}

	private void getPath() 
	{
		// The path is built from the bottom row upward. Index 2 comes from the target slot, and
		// each upper level is limited to entries whose last digit equals, or is one less than, the
		// level below. For targetPos 2, row 2 gives "31" or "32". "31" gives "20" or "21", and
		// "21" gives "10" or "11".
		path = new string[3];
		if(available[targetPos][2].Length == 1)
		{
			path[2]=available[targetPos][2][0];
		}
		else
		{
			// A draw of 0.5 or less takes the first choice, otherwise the second.
			UnityEngine.Random.seed = counter;
			counter++;
			float randomNumber3 = UnityEngine.Random.value;
			if(randomNumber3 <= 0.5f)
			{
				path[2]=available[targetPos][2][0];
			}
			else
			{
				path[2]=available[targetPos][2][1];
			}
		}
		
		if(path[2] =="30")
		{
			path[1]="20";
		}
		
		else if(path[2] =="33")
		{
			path[1]="22";
		}
		
		else if(path[2] =="31")
		{
			UnityEngine.Random.seed = counter;
			counter++;
			float randomNumber1 = UnityEngine.Random.value;
			if(randomNumber1 <= 0.5f)
			{
				path[1]="20";
			}
			else
			{
				path[1]="21";
			}
		}
		
		else if(path[2] =="32")
		{
			UnityEngine.Random.seed = counter;
			counter++;
			float randomNumber1 = UnityEngine.Random.value;
			if(randomNumber1 <= 0.5f)
			{
				path[1]="21";
			}
			else
			{
				path[1]="22";
			}
		}
		
		// "20" and "22" have one parent each; only "21" needs a draw.
		if(path[1] =="20")
		{
			path[0]="10";
		}
		
		else if(path[1] =="22")
		{
			path[0]="11";
		}
		
		else if(path[1] =="21")
		{
			UnityEngine.Random.seed = counter;
			counter++;
			float randomNumber0 = UnityEngine.Random.value;
			if(randomNumber0 <= 0.5f)
			{
				path[0]="10";
			}
			else
			{
				path[0]="11";
			}
		}
	}

	public void NextFloor()
	{ 
		print("colliderName:"+colliderName);
		float v=0.8f;
		// At each row collider the ball gets a sideways speed of v; negative x is left. When no
		// branch matches, the current velocity is kept. Rows Cube0x to Cube2x follow path, and row
		// Cube3x follows targetPos.
		switch (colliderName)
		{
			case "Cube00":
				if(path[0]=="10")
				{
					fireBall.rigidbody.velocity=new Vector3(-v,0,0);
   		    	}
				else if(path[0]=="11")
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
 			    }
				break;
			case "Cube10":
				if(path[1]=="21")
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
				}
				break;
			case "Cube11":
				if(path[1]=="21")
				{
					fireBall.rigidbody.velocity=new Vector3(-v,0,0);
				}
				break;
			case "Cube20":
				if(path[2]=="31")
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
				}
				break;
			case "Cube21":
				if(path[2]=="31")
				{
					fireBall.rigidbody.velocity=new Vector3(-v,0,0);
				}
				else if(path[2]=="32")
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
				}
				break;
			case "Cube22":
				if(path[2]=="32")
				{
					fireBall.rigidbody.velocity=new Vector3(-v,0,0);
				}
				else if(path[2]=="33")
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
				}
				break;
			case "Cube30":
				if(targetPos==1)
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
				}
				break;
			case "Cube31":
				if(targetPos==1)
				{
					fireBall.rigidbody.velocity=new Vector3(-v,0,0);
				}
				else if(targetPos==2)
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
				}
				break;
			case "Cube32":
				if(targetPos==2)
				{
					fireBall.rigidbody.velocity=new Vector3(-v,0,0);
				}
				else if(targetPos==3)
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
				}
				break;
			case "Cube33":
				if(targetPos==3)
				{
					fireBall.rigidbody.velocity=new Vector3(-v,0,0);
				}
				else if(targetPos==4)
				{
					fireBall.rigidbody.velocity=new Vector3(v,0,0);
				} 
				break;
			// Any other name, such as Cube0 to Cube4, means the ball has landed in a slot.
			default:
			DragonBallTo_Radio.audio.Play();
			zhongjiang.renderer.enabled=true;
			for (int i = 0; i < fuoguang.transform.GetChildCount(); i++)
			{
				fuoguang.transform.GetChild (i).gameObject.active=true;
			}

			ST_todayscore.Text=currentTodayScore;
			lastTotalScore=currentTotalScore;
			lastTodayScore=currentTodayScore;
			if(colliderName=="Cube0")
			{
				// The win sprite and the effect group are moved to the x of the slot that was hit,
				// with fixed y and z.
				zhongjiang.transform.position=new Vector3(cube0.transform.position.x,-3f,-2f);
				fuoguang.transform.position=new Vector3(cube0.transform.position.x,-2.16f,0f);
				fuoguang.animation.Play();
			}
			else if(colliderName=="Cube1")
			{
				zhongjiang.transform.position=new Vector3(cube1.transform.position.x,-3f,-2f);
				fuoguang.transform.position=new Vector3(cube1.transform.position.x,-2.16f,0f);
				fuoguang.animation.Play();
			}
			else if(colliderName=="Cube2")
			{
				zhongjiang.transform.position=new Vector3(cube2.transform.position.x,-3f,-2f);
				fuoguang.transform.position=new Vector3(cube2.transform.position.x,-2.16f,0f);
				fuoguang.animation.Play();
			}
			else if(colliderName=="Cube3")
			{
				zhongjiang.transform.position=new Vector3(cube3.transform.position.x,-3f,-2f);
				fuoguang.transform.position=new Vector3(cube3.transform.position.x,-2.16f,0f);
				fuoguang.animation.Play();
			}
			else if(colliderName=="Cube4")
			{
				zhongjiang.transform.position=new Vector3(cube4.transform.position.x,-3f,-2f);
				fuoguang.transform.position=new Vector3(cube4.transform.position.x,-2.16f,0f);
				fuoguang.animation.Play();
			}
			// Delays the balance panel by two seconds so the win effects are seen first.
			Invoke("Ballance",2f);
			break;
		}
	}

	private void Ballance()
	{
		// The panel is found again here and each of its direct children is activated.
		ballance_panel= GameObject.Find("ballance_panel");
		foreach (Transform tr in ballance_panel.transform) 		
		{
			tr.gameObject.active=true;
		}
		ST_ballancetotalscore=GameObject.Find("ballance_totalscore").GetComponent<SpriteText>();
		ST_ballancetodayscore=GameObject.Find("ballance_todayscore").GetComponent<SpriteText>();
		ST_ballancetotalscore.Text=currentTotalScore;
		ST_ballancetodayscore.Text=currentTodayScore;
		zhongjiang.renderer.enabled=false;
	}

	private void OnUnSaveExit() 
	{   
		
	}
	
	public void LoadLogin()
	{
		// Removing a new delegate works because delegates compare equal by target and method.
		// Without this, the static event would keep calling this component after the scene
		// unloads.
		SmartFoxClientAPI.SFSEvent.onExtensionResponse-=new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
		SmartFox.Connection.Logout();
		function_controller.showLoading=true;
	    Application.LoadLevel ("login");
	}
	
	public void LoadMenu()
	{
		SmartFoxClientAPI.SFSEvent.onExtensionResponse-=new SmartFoxClientAPI.SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
		function_controller.showLoading=true;
		Application.LoadLevel ("menu");
	}
	
	private  void OnExtensionResponse(object dataObj, string type)
	{
		string responseStr = (string) dataObj;
		
		print("SearchResponse:"+responseStr);
		// Replies are '%'-separated with empty parts dropped. For example, "%103%a%b%50%900%"
		// gives ["103","a","b","50","900"], so the today score is "50" and the total is "900".
		if (responseStr.Contains ("%")) 
		{
			var nStrings = responseStr.Split(new char[]{'%'},StringSplitOptions.RemoveEmptyEntries);
			switch (nStrings[0])
			{
				case "103":
					currentTodayScore=nStrings[3];
					currentTotalScore=nStrings[4];
					// If no label matches nStrings[3], targetPos keeps its previous value.
					for(int i=0;i<5;i++)
					{
						if(dragonOption[i]==nStrings[3])
						{
							targetPos=i;
							break;
						}
					}
					searchBegin=true;
					break;
			}
		}
	}
}
