/*
 * Runs a Unity scene where a player creates a wager ring or challenges one through a SmartFox room
 * extension. Start subscribes a response handler and requests the player's total points. Button
 * callbacks send numbered extension commands (106, 107, 108, 109), and OnExtensionResponse parses
 * the '%'-separated replies into static fields. The handler mostly sets flags and data; Update
 * then builds list buttons or rescales the slider, and OnGUI draws timed tips, as the
 * showLeiTaiList comment notes about main-thread work. chose_panel.panelID selects which panel
 * OnGUI draws, and listData with listindex feeds the list and detail panels.
 */
using System.Collections;
using System.Collections.Generic;
using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;

using System.Text;
using System.Security.Cryptography;
using System;
using UnityEngine;

public class stoneController : MonoBehaviour
{
	/// <summary>
	/// When true, OnGUI shows the message selected by errorCause on panel 5 or 10, timed by
	/// publicTime, and clears it after three seconds.
	/// </summary>
	private bool showTip;
	/// <summary>
	/// Set by the 113 reply so the next Update rescales the bet slider once currentTotalScore is
	/// known.
	/// </summary>
	private bool setCurrentTotalScore;
	/// <summary>
	/// The four styles are created in Start; OnGUI resets their font sizes every frame from the
	/// screen width.
	/// </summary>
	GUIStyle guistyle;
	GUIStyle guistyle1;
	GUIStyle guistyle2;
	GUIStyle guistyle3;
	public Font f;
	public Font f2;
	
	//数据处理以及共享
	public static string[][] listData;
	/// <summary>
	/// Clones made for the current list page; each page change destroys and clears them before
	/// CreateCurrentPageButton refills the list.
	/// </summary>
	public static List<GameObject> buttonList;
	/// <summary>
	/// Hand choice sent with commands 106 and 108. -1 means nothing is selected, which
	/// OnBaiLeiPress rejects with cause 5; the radio callbacks set 0, 1 or 2.
	/// </summary>
	public static int choice;
	/// <summary>
	/// Player's total points from reply 113, used as the divisor for every slider value, so the
	/// slider spans 0 to this total.
	/// </summary>
	public static int currentTotalScore;
	/// <summary>
	/// Zero-based list page, with ten rows per page.
	/// </summary>
	public static int currentPage;
	/// <summary>
	/// Row of listData shown by panels 8, 10 and 11; this class reads it but never assigns it.
	/// </summary>
	public static int listindex;
	public static int totalPage;
	/// <summary>
	/// Bet points, kept at 5000 or more in steps of 100 by the score callbacks.
	/// </summary>
	public static int score;
	public static string leitaiName;
	public static string pwd1;
	public static string pwd2;
	/// <summary>
	/// Code that selects the tip text in OnGUI; the 106 success path sets it to "-1".
	/// </summary>
	public static string errorCause;
	public static string loginId;
	public static string loginPwd;
	public static string betResult;
	public static string ownerChoice;
	public static string challengeChoice;
	public static string scoreStr;
	public static string betScore;
	public static string loginName;
	
	GameObject tip_panel;
	GameObject button_challenge;
	GameObject button_result;
	/// <summary>
	/// Seconds the current tip has been shown; a value of 0 marks the tip's first frame.
	/// </summary>
	float publicTime;
	private UIButton UIB_baileiensure;
	private UIButton UIB_baileicancel;
	private UISlider UIS_betscore;
	private UIRadioBtn UIR_tiaozhan;
	
	//Update变量
	private bool showLeiTaiList;	//bool变量保证在主线程中执行耗时工作
	private bool showLoginWrong;
	
	/// <summary>
	/// GameObject.Find only returns active objects, so the row-button templates are looked up
	/// before they are deactivated; only their clones are shown.
	/// </summary>
	void Awake()
	{
		function_controller.desLoading = true;
		tip_panel = GameObject.Find("tip_panel");
		tip_panel.renderer.enabled = false;
		button_challenge = GameObject.Find("button_challenge");
		button_result = GameObject.Find("button_result");
		button_challenge.active = false;
		button_result.active = false;
		UIB_baileiensure = GameObject.Find("bailei_ensure").GetComponent<UIButton>();
		UIB_baileicancel = GameObject.Find("bailei_cancel").GetComponent<UIButton>();
		UIS_betscore = GameObject.Find("bar_betscore").GetComponent<UISlider>();
		UIR_tiaozhan = GameObject.Find("tiaozhan").GetComponent<UIRadioBtn>();
	}
	
	void Start () 
	{
		showTip = false;
		setCurrentTotalScore = false;
		showLeiTaiList = false;
		showLoginWrong  = false;
	
		guistyle = new GUIStyle();
		guistyle.font = f;
		guistyle.normal.textColor = new Color(0.364f,0.09f,0.043f,1f);
		guistyle1 = new GUIStyle();
		guistyle1.normal.textColor = new Color(0.76f,0.58f,0.29f,1f);
		guistyle2 = new GUIStyle();
		guistyle2.font = f2;
		guistyle2.normal.textColor = new Color(0f,0f,0f,1f);
		guistyle3 = new GUIStyle();
		guistyle3.font = f;
		guistyle3.normal.textColor = new Color(0.78f,0.45f,0.04f,1f);
		
		totalPage = 0;
		// 5000 is the lowest bet the score controls allow.
		scoreStr = "5000";
		score = 5000;
		publicTime = 0f;
		choice = -1;
		currentPage = 0;
		leitaiName = string.Empty;
		pwd1 = string.Empty;
		pwd2 = string.Empty;
		loginId = string.Empty;
		loginPwd = string.Empty;
		loginName = PlayerPrefs.GetString("loginName");
		buttonList = new List<GameObject>();
		// Panel 5 is the ring creation form.
		chose_panel.panelID = 5;
		chose_panel.changePanel = true;
		
		// The handler is subscribed before the 113 request is sent, so the reply carrying the
		// total points is received.
		SFSEvent.onExtensionResponse += new SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
		SmartFox.Connection.SendXtMessage("roomext", "113", null, "str", function_controller.RoomID);
	}

	void Update()
	{
		if(setCurrentTotalScore)
		{
			// Example: a total of 20000 puts the slider at 0.25, the 5000-point minimum.
			UIS_betscore.Value = 5000f / currentTotalScore;
			setCurrentTotalScore = false;
		}
		
		if(showLeiTaiList)
		{	
			CreateCurrentPageButton();
			showLeiTaiList = false;
		}
	}

	/// <summary>
	/// Replies are split on '%' with empty pieces dropped. data[0] is the command number and the
	/// payload starts at data[2]; replies without '%' are ignored.
	/// </summary>
	private void OnExtensionResponse(object dataObj, string type)
	{
		string NetData = (string)dataObj;

		print("stoneResponse:" + NetData + login_controller.counter++);
		if (NetData.Contains("%"))
		{
			string[] data = NetData.Split(new char[]{'%'}, StringSplitOptions.RemoveEmptyEntries);
			
			switch(data[0])
			{
			case "106":
				// In reply 106, "0" means the ring was rejected and data[3] carries the cause code
				// shown as a tip; otherwise the scene moves to panel 6.
				if(data[2] == "0")
				{
					errorCause = data[3];
					showTip = true;
				}
				else
				{
					chose_panel.panelID = 6;
					chose_panel.changePanel = true;
					errorCause = "-1";
				}
				break;
			case "109":
				currentPage = 0;
				// Every piece after index 1 is one ring, stored as comma-separated fields.
				listData = new string[data.Length - 2][];
				for(int i = 0; i < listData.Length; i++)
				{
					listData[i] = data[i+2].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
					// Field 4 is the password flag; "0" is replaced by text meaning no password is
					// needed, and any other value by text meaning one is needed.
					if(listData[i][4] == "0")//密码
					{
						listData[i][4] = "不需要";
					}
					else
					{
						listData[i][4] = "需要";
					}
				}
				// Buttons are built in Update rather than here.
				showLeiTaiList = true;
				break;
			case "113":
				currentTotalScore = int.Parse(data[2]);
				setCurrentTotalScore = true;
				break;
			// Reply 107 answers the ring password: "0" starts the wrong-password message, and "1"
			// resets choice and opens panel 8.
			case "107":
				if(data[2] == "0")
				{
					publicTime = 0f;
					showLoginWrong = true;
				}
				else if(data[2] == "1")
				{
					choice = 0;
					chose_panel.panelID = 8;
					chose_panel.changePanel = true;
				}
				break;
			case "108":
				betResult = data[2];
				ownerChoice = data[3];
				challengeChoice = data[4];
				betScore = data[5];
				// Result codes 4, 6 and 7 become tip causes 7, 8 and 9 (ring expired, too few
				// points, own ring); panel 10 opens in every case.
				if(betResult == "4")
				{
					publicTime = 0f;
					showTip = true;
					errorCause = "7";
				}
				else if(betResult == "6")
				{
					publicTime = 0f;
					showTip = true;
					errorCause = "8";
				}
				else if(betResult == "7")
				{
					publicTime = 0f;
					showTip = true;
					errorCause = "9";
				}
				chose_panel.panelID = 10;
				chose_panel.changePanel = true;
				break;
			}
		}
	}

	//创建擂台列表玩家反馈选项（页内一条）
	private void CreateCurrentPageButton()
	{
		// Number of rows on this page. Example: with 23 rows, pages 0 and 1 get 10 and page 2 gets
		// 3.
		int count = -1;
		if (listData.Length - currentPage * 10 > 10)
			count = 10;
		else
			count = listData.Length - currentPage * 10;
		for(int i = 0; i < count; i++)
		{
			int listIndex = currentPage * 10 + i;
			// Field 7 equal to "-1" gets a challenge button at x 0.8; other rows get a result
			// button at x 1.6. Rows sit 0.25 apart starting at y 0.74.
			if(listData[listIndex][7] == "-1")
			{
				Vector3 pos = new Vector3(0.8f,0.74f - i*0.25f,-2.5f);
				GameObject obj = (GameObject)Instantiate(button_challenge,pos,button_challenge.transform.rotation);
				obj.transform.localScale = new Vector3(0.01f,0.01f,1f);
				obj.GetComponent<button_controller>().type = 1;
				// index is the row's position within the page, not its index in listData.
				obj.GetComponent<button_controller>().index = i;
				buttonList.Add(obj);
			}
			else
			{
				Vector3 pos = new Vector3(1.6f,0.74f - i*0.25f,-2.5f);
				GameObject obj = (GameObject)Instantiate(button_result,pos,button_result.transform.rotation);
				obj.transform.localScale = new Vector3(0.01f,0.01f,1f);
				obj.GetComponent<button_controller>().type = 2;
				obj.GetComponent<button_controller>().index = i;
				buttonList.Add(obj);
			}
		}
	}

	/// <summary>
	/// Checks run in order (name, hand choice, matching passwords) and stop at the first failure
	/// with its tip. Then command 106 sends name, choice, score and pwd1.
	/// </summary>
	private void OnBaiLeiPress()
	{
		if(leitaiName == string.Empty)
		{
			showTip = true;
			errorCause = "0";
			return;
		}
		if(choice == -1)
		{
			showTip = true;
			errorCause = "5";
			return;
		}
		if(pwd1 != pwd2)
		{
			showTip = true;
			errorCause = "6";
			return;
		}
		ArrayList param = new ArrayList();
		param.Add(leitaiName);
		param.Add(choice);
		param.Add(score);
		param.Add(pwd1);
		SmartFox.Connection.SendXtMessage("roomext", "106", param, "str", function_controller.RoomID);
	}

	/// <summary>
	/// Two radio groups map onto the same three values: Radio0/3 set 1, Radio1/4 set 0 and Radio2/5
	/// set 2.
	/// </summary>
	private void Radio0Select()
	{
		choice = 1;
	}
	private void Radio1Select()
	{
		choice = 0;
	}
	private void Radio2Select()
	{
		choice = 2;
	}
	private void Radio3Select()
	{
		choice = 1;
	}
	private void Radio4Select()
	{
		choice = 0;
	}
	private void Radio5Select()
	{
		choice = 2;
	}

	private void ScoreAdd()
	{
		// Raises the bet by 100 only while it is below total minus 100. Example: with a total of
		// 5250, 5000 becomes 5100 and then 5200, and it stays there.
		if(score < currentTotalScore - 100)
		{
			if(score == 5000)
			{
				score = 5100;
			}
			else
			{
				score += 100;
			}
		}
		// "#,###" adds group separators, so 5100 shows as "5,100".
		scoreStr = score.ToString("#,###");
		UIS_betscore.Value = (float)score / currentTotalScore;
	}
	private void ScoreSub()
	{
		// Never lowers the bet below 5000.
		if(score >= 5100)
		{
			score -= 100;
		}
		scoreStr = score.ToString("#,###");
		UIS_betscore.Value = (float)score / currentTotalScore;
	}
	private void ScoreMax()
	{
		// Totals under 5000 leave score unchanged.
		if(currentTotalScore >= 5000)
		{
			score = currentTotalScore;
		}
		scoreStr = score.ToString("#,###");
		UIS_betscore.Value = 1f;
	}

	/// <summary>
	/// Clears the form fields and returns to the creation panel.
	/// </summary>
	private void BaiLei()
	{
		leitaiName = string.Empty;
		pwd1 = string.Empty;
		pwd2 = string.Empty;
		chose_panel.panelID = 5;
		chose_panel.changePanel = true;
	}

	private void LeiTaiList()
	{
		UIR_tiaozhan.Value = true;
		// Reply 109 fills listData and triggers the button build in Update.
		SmartFox.Connection.SendXtMessage("roomext", "109", null, "str", function_controller.RoomID);
		chose_panel.panelID = 7;
		chose_panel.changePanel = true;
	}

	private void LoginOK()
	{
		ArrayList param = new ArrayList();
		param.Add(loginId);
		param.Add(loginPwd);
		// Reply 107 decides between the wrong-password message and panel 8.
		SmartFox.Connection.SendXtMessage("roomext", "107", param, "str", function_controller.RoomID);
	}

	private void ChallengeOK()
	{
		ArrayList param = new ArrayList();
		param.Add(loginId);
		param.Add(loginPwd);
		param.Add(choice);
		// Reply 108 carries the result and opens panel 10.
		SmartFox.Connection.SendXtMessage("roomext", "108", param, "str", function_controller.RoomID);
	}

	//擂台列表
	private void NextPage()
	{
		totalPage = 0;
		// totalPage is the row count divided by ten, rounded up; for example, 23 rows give 3
		// pages.
		if(listData.Length % 10 == 0)
			totalPage = listData.Length / 10;
		else
			totalPage = listData.Length / 10 + 1;
		// Advances only when a later page exists.
		if(currentPage < totalPage - 1)
		{
			currentPage ++;
		
			for(int i = 0; i < buttonList.Count; i++)
			{
				Destroy(buttonList[i]);
			}
			buttonList.Clear();
			CreateCurrentPageButton();
		}
	}
	private void PreviousPage()
	{
		if(currentPage > 0)
		{
			currentPage --;
		
			for(int i = 0; i < buttonList.Count; i++)
			{
				Destroy(buttonList[i]);
			}
			buttonList.Clear();
			CreateCurrentPageButton();
		}
	}
	private void HomePage()
	{
		currentPage = 0;
		for(int i = 0; i < buttonList.Count; i++)
		{
			Destroy(buttonList[i]);
		}
		buttonList.Clear();
		CreateCurrentPageButton();
	}
	private void EndPage()
	{
		totalPage = 0;
		if(listData.Length % 10 == 0)
			totalPage = listData.Length / 10;
		else
			totalPage = listData.Length / 10 + 1;
		// Max keeps an empty list on page 0 instead of -1.
		currentPage = Mathf.Max(totalPage - 1, 0);
		
		for(int i = 0; i < buttonList.Count; i++)
		{
			Destroy(buttonList[i]);
		}
		buttonList.Clear();
		CreateCurrentPageButton();
	}

	//积分滑动条
	private void OnScoreBarMove()
	{
		print(currentTotalScore);
		// Maps the slider to points rounded down to a multiple of 100. Example: a total of 20000
		// and a slider value of 0.6137 give 12274, then 12200; values at or below 5000/total give
		// 5000.
		float minValue = 5000f / currentTotalScore;
		if(UIS_betscore.Value > minValue)
		{
			float value = UIS_betscore.Value * currentTotalScore;
			value -= value % 100f;
			score = Mathf.CeilToInt(value);
		}
		else
		{
			score = 5000;
		}
		scoreStr = score.ToString("#,###");
	}

	private void OnClose()
	{
		// Unsubscribes before leaving the scene, so this handler no longer receives replies.
		SFSEvent.onExtensionResponse -= new SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
		function_controller.showLoading = true;
		Application.LoadLevel("menu");
	}

	void OnGUI()
	{
		//界面大小
		float screenX = Screen.width / 1024f;
		float screenY = Screen.height / 768f;
		guistyle.fontSize = Mathf.CeilToInt(18*screenX);
		guistyle1.fontSize = Mathf.CeilToInt(12*screenX);
		guistyle2.fontSize = Mathf.CeilToInt(18*screenX);
		guistyle3.fontSize = Mathf.CeilToInt(18*screenX);
		GUI.Label (new Rect(180*screenX,616*screenY,100*screenX,30*screenY), "温馨提示: ",guistyle3);
		GUI.Label (new Rect(180*screenX,639*screenY,300*screenX,27*screenY), "1.您的游戏总点数要大于或等于摆擂点数才能够挑战；",guistyle1);
		GUI.Label (new Rect(180*screenX,659*screenY,300*screenX,27*screenY), "2.您要输入正确的密码，才能进入带密码的擂台。",guistyle1);
		
		if(chose_panel.panelID == 5)
		{
			leitaiName = GUI.TextField(new Rect(325*screenX,275*screenY,195*screenX,27*screenY), leitaiName, 15, guistyle2);
			pwd1 = GUI.PasswordField(new Rect(353*screenX,485*screenY,165*screenX,27*screenY), pwd1, '*', guistyle2);
			pwd2 = GUI.PasswordField(new Rect(658*screenX,485*screenY,165*screenX,27*screenY), pwd2, '*', guistyle2);
			if(!showTip)
			{
				GUI.Label(new Rect(315*screenX,448*screenY,195*screenX,27*screenY), scoreStr, guistyle1);
			}
			else
			{
				// On the tip's first frame, the form buttons are disabled and the tip panel is
				// shown.
				if(publicTime == 0f)
				{
					UIB_baileiensure.controlIsEnabled = false;
					UIB_baileicancel.controlIsEnabled = false;
					tip_panel.renderer.enabled = true;
				}
				if(errorCause == "0")
					GUI.Label(new Rect(430*screenX,380*screenY,250*screenX,27*screenY), " 擂台名不能为空", guistyle);
				else if(errorCause == "1")
					GUI.Label(new Rect(430*screenX,380*screenY,250*screenX,27*screenY), " 擂 台 名 已 存 在", guistyle);
				else if(errorCause == "3")
					GUI.Label(new Rect(430*screenX,380*screenY,250*screenX,27*screenY), "擂台点数不够最低标准", guistyle);
				else if(errorCause == "4")
					GUI.Label(new Rect(430*screenX,380*screenY,250*screenX,27*screenY), " 密码超过有限长度", guistyle);
				else if(errorCause == "5")
					GUI.Label(new Rect(430*screenX,380*screenY,250*screenX,27*screenY), " 请 选 择 手 势 ", guistyle);
				else if(errorCause == "6")
					GUI.Label(new Rect(430*screenX,380*screenY,250*screenX,27*screenY), "两次输入的密码不同", guistyle);
				
				publicTime += Time.deltaTime;
				// After three seconds the tip closes and the buttons are enabled again.
				if(publicTime > 3f)
				{
					publicTime = 0f;
					UIB_baileiensure.controlIsEnabled = true;
					UIB_baileicancel.controlIsEnabled = true;
					tip_panel.renderer.enabled = false;
					showTip = false;
				}
			}
		}
		else if(chose_panel.panelID == 7)
		{
			if(listData != null)
			{
				// Draws the current page's rows, 26 units apart, showing fields 1, 2, 3, 4 (the
				// password text) and 9.
				int count = -1;
				if(listData.Length - currentPage * 10 > 10)
					count = 10;
				else
					count = listData.Length - currentPage * 10;
				float left = 190f;
				float top = 300f;
				float rowHeight = 26f;
				for(int i = currentPage * 10; i < currentPage * 10 + count; i++)
				{
					float rowY = (top + rowHeight * (i - currentPage * 10)) * screenY;
					GUI.Label(new Rect(left*screenX, rowY, 200*screenX, 22*screenY), listData[i][1], guistyle1);
					GUI.Label(new Rect((left+110f)*screenX, rowY, 200*screenX, 22*screenY), listData[i][2], guistyle1);
					GUI.Label(new Rect((left+230f)*screenX, rowY, 200*screenX, 22*screenY), listData[i][3], guistyle1);
					GUI.Label(new Rect((left+310f)*screenX, rowY, 200*screenX, 22*screenY), listData[i][4], guistyle1);
					GUI.Label(new Rect((left+530f)*screenX, rowY, 200*screenX, 22*screenY), listData[i][9], guistyle1);
				}
			}
			if(listData != null)
			{
				totalPage = 0;
				if(listData.Length % 10 == 0)
					totalPage = listData.Length / 10;
				else
					totalPage = listData.Length / 10 + 1;
				// Shows the page as, for example, "2/3".
				GUI.Label(new Rect(512*screenX,568*screenY,50*screenX,27*screenY), (currentPage + 1) + "/" + totalPage, guistyle1);
			}
		}
		else if(chose_panel.panelID == 8)
		{
			// Panel 8 shows the selected ring's fields 1, 2, 3 and 9.
			GUI.Label(new Rect(273*screenX,328*screenY,100*screenX,22*screenY), listData[listindex][1], guistyle1);
			GUI.Label(new Rect(413*screenX,328*screenY,100*screenX,22*screenY), listData[listindex][2], guistyle1);
			GUI.Label(new Rect(563*screenX,328*screenY,200*screenX,22*screenY), listData[listindex][3], guistyle1);
			GUI.Label(new Rect(718*screenX,328*screenY,200*screenX,22*screenY), listData[listindex][9], guistyle1);
		}
		else if(chose_panel.panelID == 9)
		{
			loginPwd = GUI.PasswordField(new Rect(468*screenX,375*screenY,165*screenX,27*screenY), loginPwd, '*', guistyle);
			// The message stays up until publicTime passes three seconds; 107 reset publicTime to
			// 0.
			if(showLoginWrong)
			{
				GUI.Label(new Rect(460*screenX,395*screenY,180*screenX,27*screenY), "密码错误！", guistyle);
				publicTime += Time.deltaTime;
				if(publicTime > 3f)
				{
					showLoginWrong = false;
				}
			}
		}
		else if(chose_panel.panelID == 10)
		{
			if(!showTip)
			{
				// Panel 10 shows the selected ring's fields next to the player's stored login
				// name.
				GUI.Label(new Rect(300*screenX,282*screenY,100*screenX,22*screenY), listData[listindex][2], guistyle1);
				GUI.Label(new Rect(445*screenX,282*screenY,100*screenX,22*screenY), listData[listindex][3], guistyle1);
				GUI.Label(new Rect(625*screenX,282*screenY,100*screenX,22*screenY), listData[listindex][9], guistyle1);
				GUI.Label(new Rect(380*screenX,425*screenY,100*screenX,22*screenY), listData[listindex][2], guistyle1);
				GUI.Label(new Rect(610*screenX,425*screenY,200*screenX,22*screenY), loginName, guistyle1);
			}
			else
			{
				if(publicTime == 0f)
				{
					tip_panel.renderer.enabled = true;
				}
				if(errorCause == "7")
					GUI.Label(new Rect(400*screenX,380*screenY,250*screenX,27*screenY), "  擂 台 已 过 期  ", guistyle);
				else if(errorCause == "8")
					GUI.Label(new Rect(400*screenX,380*screenY,250*screenX,27*screenY), "游戏点数少于擂台点数", guistyle);
				else if(errorCause == "9")
					GUI.Label(new Rect(400*screenX,380*screenY,250*screenX,27*screenY), " 不能挑战自己的擂台 ", guistyle);
				
				publicTime += Time.deltaTime;
				if(publicTime > 3f)
				{
					publicTime = 0f;
					tip_panel.renderer.enabled = false;
					// Cause 9 (own ring) rebuilds the page buttons and returns to the list panel
					// after the tip closes.
					if(errorCause == "9")
					{
						CreateCurrentPageButton();
						chose_panel.panelID = 7;
						chose_panel.changePanel = true;
					}
					showTip = false;
				}
			}
		}
		else if(chose_panel.panelID == 11)
		{
			// Panel 11 also shows field 5 of the selected ring.
			GUI.Label(new Rect(300*screenX,280*screenY,100*screenX,22*screenY), listData[listindex][1], guistyle1);
			GUI.Label(new Rect(390*screenX,425*screenY,100*screenX,22*screenY), listData[listindex][2], guistyle1);
			GUI.Label(new Rect(620*screenX,425*screenY,200*screenX,22*screenY), listData[listindex][5], guistyle1);
			GUI.Label(new Rect(450*screenX,280*screenY,200*screenX,22*screenY), listData[listindex][3], guistyle1);
			GUI.Label(new Rect(620*screenX,280*screenY,200*screenX,22*screenY), listData[listindex][9], guistyle1);
		}
	}
	
	void OnApplicationQuit()
	{
		// Logs out and disconnects only when a connection exists and is still open.
		if(SmartFox.Connection != null && SmartFox.Connection.IsConnected())
		{
			SmartFox.Connection.Logout();
			SmartFox.Connection.Disconnect();
			print("Stone Disconnect");
		}
		SFSEvent.onExtensionResponse -= new SFSEvent.OnExtensionResponseDelegate(OnExtensionResponse);
	}
}
