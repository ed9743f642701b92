/*
 * Runs a shared function bar that stays alive across scene loads. It holds the help, settings,
 * exit, quit, item shop and mission panels, plus timed tip messages, a loading animation and
 * scrolling loudspeaker lines. Awake caches scene objects and sound prefabs, then raises
 * clearPanel. The MyUpdate coroutine then polls static request flags such as clearPanel,
 * showLoading, desLoading and updateMissionButtons, which other controllers set, and lowers each
 * flag once it has acted on it. Button handlers open the help, settings, exit, item and mission
 * panels only one at a time, and they send numbered extension commands with RoomID through
 * SmartFox.Connection. OnGUI draws the immediate-mode overlays and runs the tip timeouts from
 * publicTime and errorCause, scaling its rectangles to a 1024x768 layout.
 */
using UnityEngine;
using System.Collections;
public class function_controller : MonoBehaviour
{
    /// <summary>
    /// Open-state flags for the item shop, help and exit panels. Each opener refuses to run while
    /// another of these, isConfig or isMission is set, and pressing the same button again closes
    /// its own panel.
    /// </summary>
    private bool isItem = false;
    private bool isHelp = false;
    private bool isExit = false;
    /// <summary>
    /// Set by OnQuitAll just before Application.Quit, so OnApplicationQuit takes its logout branch
    /// instead of cancelling the quit.
    /// </summary>
    private bool quitAtOnce = false;
    /// <summary>
    /// Stops OnHelpGamePointPress from redoing its work while that tab is already showing; it is
    /// reset whenever help opens or the state tab is chosen.
    /// </summary>
    private bool isPointRadioPress = false;
    /// <summary>
    /// One-shot request raised by OnAdminMessage; Update rereads the loaded level name on the next
    /// frame and lowers it.
    /// </summary>
    private bool getApplicationName = false;
    public static bool isMission = false;
    public static bool showTip = false;
    public static bool showFunctionPanelTip = false;
	/// <summary>
	/// When true, the next MyUpdate tick hides the children of the eight panels, clears the
	/// open-state flags and showTip, then lowers this flag. Awake raises it, so every panel starts
	/// hidden.
	/// </summary>
	public static bool clearPanel;
	public static bool isConfig = false;
    /// <summary>
    /// One-shot requests read by MyUpdate: showLoading shows the loading object and spawns one
    /// animation; desLoading hides the object and destroys that animation.
    /// </summary>
    public static bool showLoading = false;
    public static bool desLoading = false;
    public static bool isLoudSpeaker = false;
    public static bool isLoudSystemMessage = false;
    /// <summary>
    /// When raised, MyUpdate refreshes the eight mission buttons from game_controller.missionFlag
    /// on its next tick.
    /// </summary>
    public static bool updateMissionButtons = false;
    /// <summary>
    /// Checkbox states, all true after Awake. Boxes 1 to 5 allow key capture into the matching
    /// configS field. Boxes 6 and 7 decide whether OnConfigOKPress applies the background and
    /// effect sliders or mutes those sounds.
    /// </summary>
    public static bool config1checked = false;
	public static bool config2checked = false;
	public static bool config3checked = false;
	public static bool config4checked = false;
	public static bool config5checked = false;
	public static bool config6checked = false;
	public static bool config7checked = false;
  
    /// <summary>
    /// Defaults copied into configS1 to configS5 by OnConfigDefaultPress. They use the same
    /// spellings ConvertInputToString returns; for example, Return gives "Enter".
    /// </summary>
    public static string defaultConfigS1 = "Enter";
	public static string defaultConfigS2 = "RightArrow";
	public static string defaultConfigS3 = "LeftArrow";
	public static string defaultConfigS4 = "UpArrow";
	public static string defaultConfigS5 = "DownArrow";
	
	/// <summary>
	/// Key names shown in the five config text fields. Awake sets them from the defaults, and
	/// MyUpdate overwrites them with captured keys.
	/// </summary>
	public static string configS1;
	public static string configS2;
	public static string configS3;
	public static string configS4;
	public static string configS5;
	
	private string adminMessage;
	private string item1Num;
	private string item2Num;
    /// <summary>
    /// Selects which tip OnGUI shows while showTip is true and which timeout closes it.
    /// OnAdminMessage sets "11", and the "5" timeout rewrites it to "6".
    /// </summary>
    public static string errorCause;
    public static string applicationLevelName;
	/// <summary>
	/// Seconds the current tip has been shown. Zero marks a tip's first OnGUI pass, when its
	/// one-time setup runs, so each branch that ends a tip sets it back to 0. The item shop notice
	/// shares this timer.
	/// </summary>
	public static float publicTime = 0;
	/// <summary>
	/// Screen scale factors against a 1024x768 layout, refreshed by GetScreenTime.
	/// </summary>
	public static float timeX = 0;
    public static float timeY = 0;
    public static float loudspeakerTime = 0;
    /// <summary>
    /// Scroll positions and pixel widths of the loudspeaker and system message lines. The two
    /// window functions move the positions left and compare them with the widths.
    /// </summary>
    public static float loudspeakerX = 0;
    public static float loudSystemMessageX = 0;
    public static float loudspeakerLen;
    public static float loudSystemMessageLen;
    public static int RoomID;
	
	/// <summary>
	/// Help page index from 0 to 3; pages 1 to 3 display help_bg[helpPage + 1].
	/// </summary>
	private int helpPage = 0;
	public GameObject help_panel;
	public GameObject helpGameState;
    public GameObject config_panel;
	public GameObject exit_panel;
	public GameObject quit_panel;
	public GameObject item_panel;
    public GameObject ballance_panel;
    public GameObject mission_panel;
    public GameObject tip_bg;
    public GameObject laba_bg;
    public GameObject button_tipok;
	public GameObject button_helpGamePoint;
	public GameObject button_helpGameState;
	public GameObject loadingAni;
	public GameObject button_tipYes;
	public GameObject button_tipNo;
	
    public static GameObject music_lhdbbg;
    public static GameObject music_lztbbg;
    public static GameObject down_Radio;
    public static GameObject but_Radio;
    public static GameObject bomb_Radio;
    public static GameObject GemSpreadOut_Radio;
    public static GameObject diggerExplo;
    public static GameObject select_Radio;
    public static GameObject button_tip_freshman;
    public static GameObject tip_bg_freshman;
    public static GameObject door1;
    public static GameObject door2;
    public static GameObject tip_panel;
	
	private GameObject config1right;
	private GameObject config2right;
	private GameObject config3right;
	private GameObject config4right;
	private GameObject config5right;
	private GameObject config6right;
	private GameObject config7right;
	private GameObject Loading;
	
    public static SpriteText ST_exittotalscore;
    public static SpriteText ST_exittodayscore;
	
    public static UISlider UIS_musicbar1;
    public static UISlider UIS_musicbar2;
    private UIRadioBtn UIR_point;
    private UIRadioBtn UIR_state;
    
	/// <summary>
	/// The eight mission buttons found by name in Awake, indexed the same way as
	/// game_controller.missionFlag.
	/// </summary>
	private UIButton[] missionButtons;
	
	/// <summary>
	/// Done markers, one per mission button, shown in place of a button whose flag is "2"; needs at
	/// least eight entries.
	/// </summary>
	public GameObject[] doneMissionTip;

	/// <summary>
	/// Last key captured by ListenInput. It stays set until a focused field whose box is ticked
	/// takes it, and then goes back to None.
	/// </summary>
	private KeyCode InputKeyCode;

	/// <summary>
	/// Text styles built in Awake. GetScreenTime rescales the font sizes of guistyle, guistyle1,
	/// guistyle2 and guistyle4, while the loudspeaker code sizes guistyle3 and guistyle5 itself.
	/// </summary>
	private GUIStyle guistyle;
	private GUIStyle guistyle1;
	private GUIStyle guistyle2;
    private GUIStyle guistyle3;
    private GUIStyle guistyle4;
    private GUIStyle guistyle5;
    public Font f;
	
	/// <summary>
	/// Help images: index 0 is shown on the state tab, index 1 on the point tab's first page, and
	/// indexes 2 to 4 on the pages reached with next and previous, so at least five are needed.
	/// </summary>
	public Texture2D[] help_bg;
    public static int iLabaType;
    public static string strPlayerName;
    public static Color labaColor;
    public static Color systemMessageColor;

    /// <summary>
    /// Keys ListenInput watches, in priority order: if several go down in the same frame, the first
    /// one listed wins. Every entry has a name in ConvertInputToString.
    /// </summary>
    private static readonly KeyCode[] listenKeys =
    {
        KeyCode.A, KeyCode.B, KeyCode.C, KeyCode.D, KeyCode.E, KeyCode.F, KeyCode.G,
        KeyCode.H, KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.M, KeyCode.N,
        KeyCode.O, KeyCode.P, KeyCode.Q, KeyCode.R, KeyCode.S, KeyCode.T, KeyCode.U,
        KeyCode.V, KeyCode.W, KeyCode.X, KeyCode.Y, KeyCode.Z,
        KeyCode.Alpha0, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4,
        KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9,
        KeyCode.Keypad0, KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad4,
        KeyCode.Keypad5, KeyCode.Keypad6, KeyCode.Keypad7, KeyCode.Keypad8, KeyCode.Keypad9,
        KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow,
        KeyCode.Space, KeyCode.Return
    };

    /// <summary>
    /// Resets the static flags, because statics keep their values across scene loads. It then keeps
    /// this object alive across loads, hooks the admin message event, and caches the scene objects
    /// and prefabs the handlers use. GameObject.Find returns only active objects, so each named
    /// object must be active when Awake runs.
    /// </summary>
    private void Awake()
    {
        showLoading = false;
        desLoading = false;
        getApplicationName = false;
        iLabaType = 1;
        strPlayerName = string.Empty;
        labaColor = new Color(0, 255, 0, 1);
		// The controller outlives each level, which is why the handlers check
		// Application.loadedLevelName before touching scene controllers.
		DontDestroyOnLoad(gameObject);
        SmartFoxClientAPI.SFSEvent.onAdminMessage += OnAdminMessage;
		Loading = GameObject.Find("loading");
		
		isConfig = false;
		isHelp = false;
		isExit = false;
		isItem = false;
		isMission = false;
		showTip = false;
		showFunctionPanelTip = false;
		quitAtOnce = false;
		
		updateMissionButtons = false;
		clearPanel = true;
	
		item1Num = "1";
		item2Num = "1";
		
        // The styles differ only in text colour, except guistyle2, which has no font set.
        guistyle = new GUIStyle();
        guistyle.font = f;
        guistyle.normal.textColor = new Color(1f, 0.843f, 0f, 1f);
        guistyle1 = new GUIStyle();
        guistyle1.font = f;
        guistyle1.normal.textColor = new Color(0.364f, 0.090f, 0.043f, 1f);

		guistyle2 = new GUIStyle();
		guistyle2.normal.textColor = Color.black;

        guistyle3 = new GUIStyle();
        guistyle3.font = f;
        guistyle3.normal.textColor = new Color(0f, 255f, 0f, 1f);

        guistyle4 = new GUIStyle();
        guistyle4.font = f;
        guistyle4.normal.textColor = new Color(0.364f, 0.090f, 0.043f, 1f);

        guistyle5 = new GUIStyle();
        guistyle5.font = f;
        guistyle5.normal.textColor = new Color(255f, 0f, 0f, 1f);

        // Sound prefabs loaded from Resources; the volumes below and in OnConfigOKPress are set on
        // these loaded objects.
        music_lhdbbg = (GameObject)Resources.Load("music_lhdbbg", typeof(GameObject));
        music_lztbbg = (GameObject)Resources.Load("music_lztbbg", typeof(GameObject));
        down_Radio = (GameObject)Resources.Load("down_Radio", typeof(GameObject));
        but_Radio = (GameObject)Resources.Load("but_Radio", typeof(GameObject));
        bomb_Radio = (GameObject)Resources.Load("bomb_Radio", typeof(GameObject));
		GemSpreadOut_Radio = (GameObject)Resources.Load("GemSpreadOut_Radio", typeof(GameObject));
        diggerExplo = (GameObject)Resources.Load("diggerExplo", typeof(GameObject));
        select_Radio = (GameObject)Resources.Load("select_Radio", typeof(GameObject));
        door1 = GameObject.Find("door1");
        door2 = GameObject.Find("door2");
        tip_panel = GameObject.Find("tip_panel");

        // Music starts at 0.3 and effects at 0.5, matching the slider values set further down, so
        // the config panel opens showing the live volumes.
        float volume = 0.5f;
        music_lhdbbg.audio.volume = 0.3f;
        music_lztbbg.audio.volume = 0.3f;
        bomb_Radio.audio.volume = volume;
        but_Radio.audio.volume = volume;
        select_Radio.audio.volume = volume;
        GemSpreadOut_Radio.audio.volume = volume;
        diggerExplo.audio.volume = volume;
        down_Radio.audio.volume = volume;
		
		// Every box starts ticked, so key capture and both volume groups are enabled from the
		// start.
		config1checked = true;
		config2checked = true;
		config3checked = true;
		config4checked = true;
		config5checked = true;
		config6checked = true;
		config7checked = true;
		
		config1right = GameObject.Find("config1right");
		config2right = GameObject.Find("config2right");
		config3right = GameObject.Find("config3right");
		config4right = GameObject.Find("config4right");
		config5right = GameObject.Find("config5right");
		config6right = GameObject.Find("config6right");
		config7right = GameObject.Find("config7right");
		
		// Fills configS1 to configS5 before OnGUI can draw the config fields.
		OnConfigDefaultPress();
		
		ST_exittotalscore = GameObject.Find("ST_exittotalscore").GetComponent<SpriteText>();
		ST_exittodayscore = GameObject.Find("ST_exittodayscore").GetComponent<SpriteText>();
		
		UIS_musicbar1 = GameObject.Find("musicbar1").GetComponent<UISlider>();
		UIS_musicbar2 = GameObject.Find("musicbar2").GetComponent<UISlider>();
		
		UIS_musicbar1.Value = 0.3f;
		UIS_musicbar2.Value = 0.5f;

		// Exactly eight buttons, matching the fixed loop bound in MyUpdate and the indexes of
		// missionFlag and doneMissionTip.
		missionButtons = new UIButton[8];
		missionButtons[0] = GameObject.Find("button_mission1").GetComponent<UIButton>();
		missionButtons[1] = GameObject.Find("button_mission2").GetComponent<UIButton>();
		missionButtons[2] = GameObject.Find("button_mission3").GetComponent<UIButton>();
		missionButtons[3] = GameObject.Find("button_mission4").GetComponent<UIButton>();
		missionButtons[4] = GameObject.Find("button_mission5").GetComponent<UIButton>();
		missionButtons[5] = GameObject.Find("button_mission6").GetComponent<UIButton>();
		missionButtons[6] = GameObject.Find("button_mission7").GetComponent<UIButton>();
		missionButtons[7] = GameObject.Find("button_mission8").GetComponent<UIButton>();
		
		UIR_point = button_helpGamePoint.GetComponent<UIRadioBtn>();
		UIR_state = button_helpGameState.GetComponent<UIRadioBtn>();
        // Static aliases let other scripts reach the tip OK button and the tip background without
        // a reference to this instance.
        button_tip_freshman = button_tipok;
        tip_bg_freshman = GameObject.Find("tip_bg");
	}
	
    /// <summary>
    /// MyUpdate loops for as long as this object stays enabled.
    /// </summary>
    private void Start()
    {

        StartCoroutine(MyUpdate());
    }

    private void Update()
    {
        if (getApplicationName)
        {
            applicationLevelName = Application.loadedLevelName;
            getApplicationName = false;
        }
    }

    /// <summary>
    /// Polling loop, about every 0.01 s, that serves the request flags in a fixed order: panel
    /// reset, key capture, loading show, loading hide, mission refresh. Because the reset comes
    /// first, a reset and an open config panel in the same tick end with isConfig false and no
    /// capture.
    /// </summary>
    IEnumerator MyUpdate()
	{
		while (true)
		{
			if (clearPanel)
			{
                // Only direct children are hidden, except in config_panel, where each child's own
                // children are hidden too.
                foreach (Transform t in help_panel.transform)
                {
                    t.gameObject.active = false;
                }
                foreach (Transform t in config_panel.transform)
                {
                    t.gameObject.active = false;

                    if (t.GetChildCount() != 0)
                    {
                        foreach (Transform ct in t.transform)
                        {
                            ct.gameObject.active = false;
                        }
                    }
                }
                foreach (Transform t in exit_panel.transform)
                {
                    t.gameObject.active = false;
                }
                foreach (Transform t in quit_panel.transform)
                {
                    t.gameObject.active = false;
                }
                foreach (Transform t in ballance_panel.transform)
                {
                    t.gameObject.active = false;
                }
                foreach (Transform t in tip_panel.transform)
                {
                    t.gameObject.active = false;
                }
                foreach (Transform t in item_panel.transform)
                {
                    t.gameObject.active = false;
                }
                foreach (Transform t in mission_panel.transform)
                {
                    t.gameObject.active = false;
                }

				// Clearing the open-state flags along with the visuals keeps a stale flag from
				// blocking the next opener. showFunctionPanelTip and isPointRadioPress are not
				// part of this reset.
				isConfig = false;
				isHelp = false;
				isExit = false;
				isItem = false;
				isMission = false;
				showTip = false;
				clearPanel = false;
			}
			
			if (isConfig)
			{
                ListenInput();

                if (InputKeyCode != KeyCode.None)
                {
                    // Focus is matched against the names OnGUI assigns with
                    // GUI.SetNextControlName. Example: with input3 focused and box 3 ticked,
                    // pressing W sets configS3 to "W"; with box 3 unticked, the key stays pending.
                    string nameOfFocusedControl = GUI.GetNameOfFocusedControl();
                    if (nameOfFocusedControl == "input1" && config1checked)
                    {
                        configS1 = ConvertInputToString(InputKeyCode);
                        InputKeyCode = KeyCode.None;
                    }
                    else if (nameOfFocusedControl == "input2" && config2checked)
                    {
                        configS2 = ConvertInputToString(InputKeyCode);
                        InputKeyCode = KeyCode.None;
                    }
                    else if (nameOfFocusedControl == "input3" && config3checked)
                    {
                        configS3 = ConvertInputToString(InputKeyCode);
                        InputKeyCode = KeyCode.None;
                    }
                    else if (nameOfFocusedControl == "input4" && config4checked)
                    {
                        configS4 = ConvertInputToString(InputKeyCode);
                        InputKeyCode = KeyCode.None;
                    }
                    else if (nameOfFocusedControl == "input5" && config5checked)
                    {
                        configS5 = ConvertInputToString(InputKeyCode);
                        InputKeyCode = KeyCode.None;
                    }
                }
            }

            if (showLoading)
            {
                foreach (Transform t in Loading.transform)
                {
                    t.gameObject.active = true;
                }
                // Fixed world position for the spinner; it is parented under Loading so that the
                // desLoading branch can find it among Loading's children.
                Vector3 ani_pos = new Vector3(1.6f, -3.3f, -6f);
                GameObject tmpLoadingAni = (GameObject)Instantiate(loadingAni, ani_pos, loadingAni.transform.rotation);
                // The copy is renamed so that it can be looked up here and recognised later by the
                // desLoading branch.
                tmpLoadingAni.name = "tmpLoadingAni";
                GameObject.Find("tmpLoadingAni").transform.parent = Loading.transform;
                // Lowered at once, so each request spawns a single animation.
                showLoading = false;
            }
            if (desLoading)
            {
                foreach (Transform t in Loading.transform)
                {
                    t.gameObject.active = false;
                    // Every child is hidden, but only spawned animations are destroyed, so the
                    // fixed loading graphics can be shown again next time.
                    if (t.gameObject.name == "tmpLoadingAni")
                    {
                        Destroy(t.gameObject);
                    }
                }
                desLoading = false;
            }

            if (updateMissionButtons)
            {
                // Lowered first; the loop then reads missionFlag and doneMissionTip at indexes 0
                // to 7.
                updateMissionButtons = false;
                for (int i = 0; i < 8; i++)
                {
                    // A finished mission swaps its button for the done marker. Otherwise the
                    // button is shown and its enabled state follows the flag; any other flag value
                    // leaves enabled as it was.
                    if (game_controller.missionFlag[i] == "2")				//此任务已完成
                    {
                        missionButtons[i].gameObject.active = false;
                        doneMissionTip[i].active = true;
                    }
                    else
                    {
                        missionButtons[i].gameObject.active = true;
                        doneMissionTip[i].active = false;
                        if (game_controller.missionFlag[i] == "0")			//此任务未完成
                        {
                            missionButtons[i].controlIsEnabled = false;
                        }
                        else if (game_controller.missionFlag[i] == "1")		//此任务未领取奖励
                        {
                            missionButtons[i].controlIsEnabled = true;
                        }
                    }

                }
            }


			// Flags set between ticks are seen at most one tick late.
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	/// <summary>
	/// Toggles help and is blocked while config, exit, item or mission is open. Opening resets to
	/// the state tab with help_bg[0], sets the radio buttons to match and hides the game or menu
	/// controls for the loaded scene; a second press closes help.
	/// </summary>
	private void OnHelpPressed()
	{
		if (!isConfig && !isExit && !isItem && !isMission)
		{
			if (!isHelp)
			{
				isHelp = true;
				helpPage = 0;
				UIR_point.Value = false;
				UIR_state.Value = true;
				isPointRadioPress = false;
				helpPage = 0;
                if (Application.loadedLevelName == "game")
                {
                    game_controller.DisableButton();
                }
                else if (Application.loadedLevelName == "menu")
                {
                    menu_controller.showGUI = false;
                }
				foreach (Transform t in help_panel.transform)
				{
					// The tab buttons and the close button are shown, the image object shows
					// help_bg[0], and every other child is hidden.
					if (t.gameObject.name.Contains("button_helpGame") || t.gameObject.name == "button_helpclose")
						t.gameObject.active = true;
					else if (t.gameObject.name == "help_GameState")
					{
                        t.gameObject.active = true;
						t.gameObject.renderer.material.mainTexture = help_bg[0];
					}
					else 
						t.gameObject.active = false;
				}
			}
			else
			{
                OnHelpClosePressed();
			}
		}
	}

	/// <summary>
	/// Undoes what OnHelpPressed changed for the loaded scene and hides every help child;
	/// OnApplicationQuit also calls it.
	/// </summary>
	private void OnHelpClosePressed()
	{
		isHelp = false;
		helpPage = 0;
        if (Application.loadedLevelName == "game")
        {
            game_controller.EnableButton();
        }
        else if (Application.loadedLevelName == "menu")
        {
            menu_controller.showGUI = true;
        }
		foreach (Transform t in help_panel.transform)
		{
			t.gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Returns to the state tab with the same layout as opening help, and resets the page so next
	/// and previous start over.
	/// </summary>
	private void OnHelpGameStatePress()
	{
		foreach (Transform t in help_panel.transform)
		{
			if (t.gameObject.name.Contains("button_helpGame") || t.gameObject.name == "button_helpclose")
				t.gameObject.active = true;
			else if (t.gameObject.name == "help_GameState")
			{
				t.gameObject.active = true;
				t.gameObject.renderer.material.mainTexture = help_bg[0];
			}
			else 
				t.gameObject.active = false;
		}
		
		isPointRadioPress = false;
		helpPage = 0;
	}
	
	/// <summary>
	/// Shows every help child, including those the state tab hides, and puts help_bg[1] on the
	/// image; the flag stops repeated presses from redoing this.
	/// </summary>
	private void OnHelpGamePointPress()
	{
		if (!isPointRadioPress)
		{
			foreach (Transform t in help_panel.transform)
			{
				t.gameObject.active = true;
				if (t.gameObject.name == "help_GameState")
				{
					t.renderer.material.mainTexture = help_bg[1];
				}
			}
			isPointRadioPress = true;
		}
	}
	
	/// <summary>
	/// Moves forward through pages 1 to 3. From page 0 (help_bg[1]), one press gives page 1 and
	/// help_bg[2]; at page 3 (help_bg[4]), the guard ignores further presses.
	/// </summary>
	private void OnHelpNextPressed()
	{
		if (helpPage > 2) return;
		helpPage ++;
		helpGameState.renderer.material.mainTexture = help_bg[helpPage + 1];
	}
	
	/// <summary>
	/// Moves back no lower than page 0. From page 1, one press gives page 0 and help_bg[1], the
	/// same picture OnHelpGamePointPress shows.
	/// </summary>
	private void OnHelpPreviousPressed()
	{
		if (helpPage < 1) return;
		helpPage --;
        print(helpPage);
		helpGameState.renderer.material.mainTexture = help_bg[helpPage + 1];
	}

	/// <summary>
	/// Toggles the settings panel under the same exclusion rule as the other panels, showing each
	/// child and the child's own children. It calls game_controller.DisableButton whatever scene is
	/// loaded.
	/// </summary>
	private void OnConfigPressed()
	{
		if (!isHelp && !isExit && !isItem && !isMission)
		{
			if (!isConfig)
			{
				isConfig = true;
                game_controller.DisableButton();

				foreach (Transform t in config_panel.transform)
				{
					if (t.GetChildCount() == 0)
					{
						t.gameObject.active = true;
					}
					else
					{
						t.gameObject.active = true;
						foreach (Transform ct in t)
						{
							ct.gameObject.active = true;
						}
					}
				}
			}
			else
			{
                OnConfigClosePressed();
			}
		}
	}
	
    /// <summary>
    /// Hides the settings panel two levels deep and re-enables game buttons. The close button,
    /// OnConfigOKPress and OnApplicationQuit all use it.
    /// </summary>
    private void OnConfigClosePressed()
	{
		isConfig = false;
        game_controller.EnableButton();
		
		foreach (Transform t in config_panel.transform)
		{
			if (t.GetChildCount() == 0)
			{
				t.gameObject.active = false;
			}
			else
			{
				t.gameObject.active = false;
				foreach (Transform ct in t)
				{
					ct.gameObject.active = false;
				}
			}
		}
	}

	
	/// <summary>
	/// Sliders take effect only here. Box 6 chooses between slider 1 and silence for both music
	/// prefabs, and box 7 chooses between slider 2 and silence for all six effects. Example: with
	/// slider 2 at 0.7 and box 7 unticked, every effect is set to 0.
	/// </summary>
	private void OnConfigOKPress()
	{
		if (config6checked)
		{
			music_lhdbbg.audio.volume = UIS_musicbar1.Value;
            music_lztbbg.audio.volume = UIS_musicbar1.Value;
		}
		else
		{
            music_lhdbbg.audio.volume = 0;
            music_lztbbg.audio.volume = 0;
		}
		float volume;
		if (config7checked)
		{
			volume = UIS_musicbar2.Value;
		}
		else
		{
			volume = 0;
		}
	    bomb_Radio.audio.volume = volume;
	    but_Radio.audio.volume = volume;
	    select_Radio.audio.volume = volume;
	    GemSpreadOut_Radio.audio.volume = volume;
	    diggerExplo.audio.volume = volume;
	    down_Radio.audio.volume = volume;
		
        OnConfigClosePressed();
	}
	
	/// <summary>
	/// Each checkbox handler flips its flag and shows or hides the matching tick renderer, so the
	/// two stay in step.
	/// </summary>
	private void OnConfigCheckBox1Press()
	{
		if (config1checked)
		{
			config1checked = false;
			config1right.renderer.enabled = false;
		}
		else
		{
			config1checked = true;
			config1right.renderer.enabled = true;
		}
	}
	
	private void OnConfigCheckBox2Press()
	{
		if (config2checked)
		{
			config2checked = false;
			config2right.renderer.enabled = false;
		}
		else
		{
			config2checked = true;
			config2right.renderer.enabled = true;
		}
	}
	
	private void OnConfigCheckBox3Press()
	{
		if (config3checked)
		{
			config3checked = false;
			config3right.renderer.enabled = false;
		}
		else
		{
			config3checked = true;
			config3right.renderer.enabled = true;
		}
	}
	
	private void OnConfigCheckBox4Press()
	{
		if (config4checked)
		{
			config4checked = false;
			config4right.renderer.enabled = false;
		}
		else
		{
			config4checked = true;
			config4right.renderer.enabled = true;
		}
	}
	
	private void OnConfigCheckBox5Press()
	{
		if (config5checked)
		{
			config5checked = false;
			config5right.renderer.enabled = false;
		}
		else
		{
			config5checked = true;
			config5right.renderer.enabled = true;
		}
	}
	
	private void OnConfigCheckBox6Press()
	{
		if (config6checked)
		{
			config6checked = false;
			config6right.renderer.enabled = false;
		}
		else
		{
			config6checked = true;
			config6right.renderer.enabled = true;
		}
	}
	
	private void OnConfigCheckBox7Press()
	{
		if (config7checked)
		{
			config7checked = false;
			config7right.renderer.enabled = false;
		}
		else
		{
			config7checked = true;
			config7right.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Restores all five key names and leaves the checkbox states unchanged.
	/// </summary>
	private void OnConfigDefaultPress()
	{
        configS1 = defaultConfigS1;
        configS2 = defaultConfigS2;
        configS3 = defaultConfigS3;
        configS4 = defaultConfigS4;
        configS5 = defaultConfigS5;
	}
	
	/// <summary>
	/// Steps slider 1 by 0.05, for example from 0.30 to 0.35; the music volume itself changes only
	/// when OK is pressed.
	/// </summary>
	private void OnBackgroundMusicAddPress()
	{
		if (UIS_musicbar1.Value <= 1)
			UIS_musicbar1.Value += 0.05f;
        print(UIS_musicbar1.Value + ":" + Time.time);
	}
	
	/// <summary>
	/// Lowers by 0.05 only while at least 0.05 remains, so a value of 0.03 is left as it is.
	/// </summary>
	private void OnBackgroundMusicSubPress()
	{
		if (UIS_musicbar1.Value >= 0.05f)
			UIS_musicbar1.Value -= 0.05f;
        print(UIS_musicbar1.Value + ":" + Time.time);
	}
	
	/// <summary>
	/// Same stepping as the background bar, applied to slider 2 for the effect sounds.
	/// </summary>
	private void OnGameMusicAddPress()
	{
		if (UIS_musicbar2.Value <= 1)
			UIS_musicbar2.Value += 0.05f;
        print(UIS_musicbar2.Value + ":" + Time.time);
	}
	
	private void OnGameMusicSubPress()
	{
		if (UIS_musicbar2.Value >= 0.05f)
			UIS_musicbar2.Value -= 0.05f;
        print(UIS_musicbar2.Value + ":" + Time.time);
	}

	/// <summary>
	/// Toggles the exit panel under the exclusion rule. In the game scene it disables buttons and
	/// shows the current total and today scores, falling back to the last values when the current
	/// ones are null or empty; in the search scene it shows search_controller's last scores.
	/// </summary>
	private void OnExitPress()
	{
		if (!isHelp && !isConfig && !isItem && !isMission)
		{
			if (!isExit)
			{
				isExit = true;
				foreach (Transform t in exit_panel.transform)
				{
					t.gameObject.active = true;
				}
				if (Application.loadedLevelName == "game")
				{
					game_controller.DisableButton();
                    if (game_controller.currentTotalScore == string.Empty || game_controller.currentTotalScore == null)
                    {
                        ST_exittotalscore.Text = game_controller.lastTotalScore;
                    }
                    else
                    {
					    ST_exittotalscore.Text = game_controller.currentTotalScore;
                    }
                    if (game_controller.currentTodayScore == string.Empty || game_controller.currentTodayScore == null)
                    {
					    ST_exittodayscore.Text = game_controller.lastTodayScore;
                    }
                    else
                    {
                        ST_exittodayscore.Text = game_controller.currentTodayScore;
                    }
				}
				else if (Application.loadedLevelName == "search")
				{
                    ST_exittotalscore.Text = search_controller.lastTotalScore;
                    ST_exittodayscore.Text = search_controller.lastTodayScore;
				}
			}
			else
			{
                OnExitClosePress();
			}
		}
	}
	
    /// <summary>
    /// Closes the exit panel and calls game_controller.EnableButton whatever scene is loaded.
    /// </summary>
    private void OnExitClosePress()
	{
		isExit = false;
		game_controller.EnableButton();
		foreach (Transform t in exit_panel.transform)
		{
			t.gameObject.active = false;
		}
	}
	
    /// <summary>
    /// Leaves the session by sending extension command "114" and asking the scene's controller to
    /// LoadMenu. In the game scene this happens only when game_controller.isFreshMan is false, and
    /// it also stops both scrolling lines. In the search scene it swaps the music back to
    /// music_lhdbbg. clearPanel makes MyUpdate hide every panel.
    /// </summary>
    private void OnUnSaveExit()
	{
		isExit = false;
		string level = Application.loadedLevelName;
		if (level == "game" && !game_controller.isFreshMan)
		{		
			clearPanel = true;
            SmartFox.Connection.SendXtMessage("roomext", "114", null, "str", RoomID);
            GameObject.Find("game_controller").SendMessage("LoadMenu");
            if (isLoudSpeaker || isLoudSystemMessage)
            {
                isLoudSpeaker = false;
                isLoudSystemMessage = false;
            }
		}
		else if (level == "search")
		{
            music_lztbbg.audio.Stop();
            music_lhdbbg.audio.Play();
			clearPanel = true;
            SmartFox.Connection.SendXtMessage("roomext", "114", null, "str", RoomID);
			GameObject.Find("search_panel").SendMessage("LoadMenu");
		}
	}
	
	/// <summary>
	/// Same flow as OnUnSaveExit, but it sends command "104".
	/// </summary>
	private void OnSaveExit()
	{
		isExit = false;
		string level = Application.loadedLevelName;
		if (level == "game" && !game_controller.isFreshMan)
		{		
			clearPanel = true;
            SmartFox.Connection.SendXtMessage("roomext", "104", null, "str", RoomID);
            GameObject.Find("game_controller").SendMessage("LoadMenu");
            if (isLoudSpeaker || isLoudSystemMessage)
            {
                isLoudSpeaker = false;
                isLoudSystemMessage = false;
            }
		}
		else if (level == "search")
		{
            music_lztbbg.audio.Stop();
            music_lhdbbg.audio.Play();
			clearPanel = true;
            SmartFox.Connection.SendXtMessage("roomext", "104", null, "str", RoomID);
			GameObject.Find("search_panel").SendMessage("LoadMenu");
		}
	}
	
	/// <summary>
	/// Opens the quit panel without any exclusion check. OnApplicationQuit also calls it after
	/// cancelling a quit.
	/// </summary>
	private void OnQuitPress()
	{
		foreach(Transform t in quit_panel.transform)
		{
			t.gameObject.active = true;
		}
		if (Application.loadedLevelName == "menu")
		{
			menu_controller.showGUI = false;
		}
	}
	
	private void OnQuitClosePress()
	{
		foreach(Transform t in quit_panel.transform)
		{
			t.gameObject.active = false;
		}
		if (Application.loadedLevelName == "menu")
		{
			menu_controller.showGUI = true;
		}
	}

    /// <summary>
    /// Asks the loaded scene's controller to LoadLogin, sends "104" with RoomID, stores
    /// changeAccountLogin = 2 and requests a panel reset. The tip OK button is wired to this
    /// handler while errorCause is "10".
    /// </summary>
    private void OnChangeAccount()
	{
        string levelName = Application.loadedLevelName;
        if (levelName == "menu")
        {
            GameObject.Find("menu_controller").SendMessage("LoadLogin");
        }
        else if (levelName == "game")
        {
            GameObject.Find("game_controller").SendMessage("LoadLogin");
        }
        else if (levelName == "search")
        {
            music_lztbbg.audio.Stop();
            music_lhdbbg.audio.Play();
            GameObject.Find("search_panel").SendMessage("LoadLogin");
        }
        clearPanel = true;
        SmartFox.Connection.SendXtMessage("roomext", "104", null, "str", RoomID);
        PlayerPrefs.SetInt("changeAccountLogin", 2);
	}
	
    /// <summary>
    /// Marks the quit as confirmed before Application.Quit, so OnApplicationQuit logs out and
    /// disconnects instead of cancelling.
    /// </summary>
    private void OnQuitAll()
    {
        quitAtOnce = true;
        Application.Quit();
    }
    /// <summary>
    /// Toggles the item shop under the exclusion rule; opening resets both purchase counts to "1"
    /// and disables game buttons.
    /// </summary>
    private void OnItemPress()
	{
		if (!isHelp && !isConfig && !isExit && !isMission)
		{
			if (!isItem)
			{
				isItem = true;
				item1Num = "1";
				item2Num = "1";
				foreach (Transform t in item_panel.transform)
				{
					t.gameObject.active = true;
				}
                game_controller.DisableButton();
			}
			else
			{
                CloseItemPanel();
			}
		}
	}
	
    /// <summary>
    /// Hides the shop, re-enables game buttons and asks game_controller to refresh item counts.
    /// </summary>
    private void CloseItemPanel()
	{
		isItem = false;
		foreach (Transform t in item_panel.transform)
		{
			t.gameObject.active = false;
		}
        game_controller.EnableButton();
        game_controller.UpdatePlayerItemNum();
	}
	
	/// <summary>
	/// Sends purchase request "152" with the first item id and the count held in item1Num;
	/// OnItem2BuyPress does the same with index 1 and item2Num.
	/// </summary>
	private void OnItem1BuyPress()
	{
        ArrayList sfsObj = new ArrayList();
        sfsObj.Add(game_controller.itemId[0]);
        sfsObj.Add(item1Num);
        SmartFox.Connection.SendXtMessage("roomext", "152", sfsObj, "str", RoomID);
	}
	
	private void OnItem2BuyPress()
	{
        ArrayList sfsObj = new ArrayList();
        sfsObj.Add(game_controller.itemId[1]);
        sfsObj.Add(item2Num);
        SmartFox.Connection.SendXtMessage("roomext", "152", sfsObj, "str", RoomID);
	}
	
	/// <summary>
	/// Counts are kept as strings because OnGUI edits them in text fields, so int.Parse needs the
	/// field to hold a whole number. Example: "3" becomes "4".
	/// </summary>
	private void OnItem1AddPress()
	{
		item1Num = (int.Parse(item1Num) + 1).ToString();
	}
	
	/// <summary>
	/// This button never takes the count below 1: "1" stays "1".
	/// </summary>
	private void OnItem1SubPress()
	{
		if (int.Parse(item1Num) > 1)
			item1Num = (int.Parse(item1Num) - 1).ToString();
	}
	
	private void OnItem2AddPress()
	{
		item2Num = (int.Parse(item2Num) + 1).ToString();
	}
	
	private void OnItem2SubPress()
	{
		if (int.Parse(item2Num) > 1)
			item2Num = (int.Parse(item2Num) - 1).ToString();
	}

    /// <summary>
    /// Sends use request "153" with the first item id and the typed message, then hides the Yes/No
    /// tip. The Yes button reaches this handler through methodToInvoke, and OnGUI calls it on
    /// Return while errorCause is "27".
    /// </summary>
    private void OnItem1UseConfirm()
    {
        ArrayList sfsObj = new ArrayList();
        sfsObj.Add(game_controller.itemId[0]);
        sfsObj.Add(game_controller.loudOldspeakerStr);
        SmartFox.Connection.SendXtMessage("roomext", "153", sfsObj, "str", RoomID);
        OnItemUseCancel();
    }

    /// <summary>
    /// Same request for the second item, sent without any text.
    /// </summary>
    private void OnItem2UseConfirm()
    {
        ArrayList sfsObj = new ArrayList();
        sfsObj.Add(game_controller.itemId[1]);
        SmartFox.Connection.SendXtMessage("roomext", "153", sfsObj, "str", RoomID);
        OnItemUseCancel();
    }

    /// <summary>
    /// Hides the tip background, laba_bg and both Yes/No buttons used by codes "27" and "28", and
    /// lowers showTip.
    /// </summary>
    private void OnItemUseCancel()
    {
        showTip = false;
        tip_bg.active = false;
        laba_bg.active = false;
        button_tipYes.active = false;
        button_tipNo.active = false;
    }

    /// <summary>
    /// Opens login_controller.chargeURL with Application.OpenURL.
    /// </summary>
    private void OnItemChargePress()
	{
        Application.OpenURL(login_controller.chargeURL);
    }

    /// <summary>
    /// Toggles the mission panel. Opening disables all eight buttons and sends "123"; the buttons
    /// become usable again only when updateMissionButtons is raised and MyUpdate applies
    /// missionFlag.
    /// </summary>
    private void OnMissionPress()
	{
		if (!isHelp && !isConfig && !isExit && !isItem)
		{
			if (!isMission)
			{
				isMission = true;
				foreach (Transform t in mission_panel.transform)
				{
					t.gameObject.active = true;
				}
				foreach(UIButton b in missionButtons)
				{
					b.controlIsEnabled = false;
				}
				game_controller.DisableButton();
                SmartFox.Connection.SendXtMessage("roomext", "123", null, "str", RoomID);
			}
			else
			{
                CloseMissionPanel();
			}
		}
	}
	
    /// <summary>
    /// Hides the mission panel and re-enables game buttons; OnApplicationQuit also uses it.
    /// </summary>
    private void CloseMissionPanel()
	{
		isMission = false;
		foreach (Transform t in mission_panel.transform)
		{
			t.gameObject.active = false;
		}
		game_controller.EnableButton();
	}
	
	/// <summary>
	/// Sends "124" with the 1-based mission number as a string; Mission2Done to Mission8Done differ
	/// only in that number.
	/// </summary>
	private void Mission1Done()
	{
        ArrayList al = new ArrayList();
        al.Add("1");
        SmartFox.Connection.SendXtMessage("roomext", "124", al, "str", RoomID);
	}
	
	private void Mission2Done()
	{
        ArrayList al = new ArrayList();
        al.Add("2");
        SmartFox.Connection.SendXtMessage("roomext", "124", al, "str", RoomID);
	}
	
	private void Mission3Done()
	{
        ArrayList al = new ArrayList();
        al.Add("3");
        SmartFox.Connection.SendXtMessage("roomext", "124", al, "str", RoomID);
	}
	
	private void Mission4Done()
	{
        ArrayList al = new ArrayList();
        al.Add("4");
        SmartFox.Connection.SendXtMessage("roomext", "124", al, "str", RoomID);
	}
	
	private void Mission5Done()
	{
        ArrayList al = new ArrayList();
        al.Add("5");
        SmartFox.Connection.SendXtMessage("roomext", "124", al, "str", RoomID);
	}
	
	private void Mission6Done()
	{
        ArrayList al = new ArrayList();
        al.Add("6");
        SmartFox.Connection.SendXtMessage("roomext", "124", al, "str", RoomID);
	}
	
	private void Mission7Done()
	{
        ArrayList al = new ArrayList();
        al.Add("7");
        SmartFox.Connection.SendXtMessage("roomext", "124", al, "str", RoomID);
	}
	
	private void Mission8Done()
	{
        ArrayList al = new ArrayList();
        al.Add("8");
        SmartFox.Connection.SendXtMessage("roomext", "124", al, "str", RoomID);
	}
	
	/// <summary>
	/// Public entry that requests a panel reset and sends the scene back to the menu. It stops the
	/// scrolling lines in the game scene and restores the menu music in the search scene. Unlike
	/// the exit handlers, it sends no server command.
	/// </summary>
	public void OnBallanceClosePress()
	{
		clearPanel = true;
		
		string level = Application.loadedLevelName;
		if (level == "game")
		{
			GameObject.Find("game_controller").SendMessage("LoadMenu");
            if (isLoudSpeaker || isLoudSystemMessage)
            {
                isLoudSpeaker = false;
                isLoudSystemMessage = false;
            }
        }
        else if (level == "search")
        {
            music_lztbbg.audio.Stop();
            music_lhdbbg.audio.Play();
            GameObject.Find("search_panel").SendMessage("LoadMenu");
        }
	}

    /// <summary>
    /// Admin message handler. Outside the login and init scenes, a non-empty message becomes tip
    /// "11", which OnGUI shows in a text area for 10 seconds. getApplicationName makes Update read
    /// the level name again on the next frame.
    /// </summary>
    private void OnAdminMessage(string message)
    {
        getApplicationName = true;
        applicationLevelName = Application.loadedLevelName;
        print("adminMessage:" + message + "  levelName:" + applicationLevelName);
        if (message != string.Empty && applicationLevelName != "login" && applicationLevelName != "init" && applicationLevelName != null)
        {
            adminMessage = message;
            showTip = true;
            errorCause = "11";
            publicTime = 0;
        }
    }

    /// <summary>
    /// Keeps the first listed key that went down this frame; if none did, InputKeyCode keeps its
    /// previous value.
    /// </summary>
    private void ListenInput()
    {
        foreach (KeyCode key in listenKeys)
        {
            if (Input.GetKeyDown(key))
            {
                InputKeyCode = key;
                break;
            }
        }
    }

	/// <summary>
	/// Maps each key in listenKeys to the text shown in the config fields: letters and top-row
	/// digits as the character itself, keypad digits as "numpad" plus the digit, and Return as
	/// "Enter". Any other key gives an empty string.
	/// </summary>
	public static string ConvertInputToString(KeyCode input)
	{
		if (input == KeyCode.A) return "A";
		if (input == KeyCode.B) return "B";
		if (input == KeyCode.C) return "C";
		if (input == KeyCode.D) return "D";
		if (input == KeyCode.E) return "E";
		if (input == KeyCode.F) return "F";
		if (input == KeyCode.G) return "G";
		if (input == KeyCode.H) return "H";
		if (input == KeyCode.I) return "I";
		if (input == KeyCode.J) return "J";
		if (input == KeyCode.K) return "K";
		if (input == KeyCode.L) return "L";
		if (input == KeyCode.M) return "M";
		if (input == KeyCode.N) return "N";
		if (input == KeyCode.O) return "O";
		if (input == KeyCode.P) return "P";
		if (input == KeyCode.Q) return "Q";
		if (input == KeyCode.R) return "R";
		if (input == KeyCode.S) return "S";
		if (input == KeyCode.T) return "T";
		if (input == KeyCode.U) return "U";
		if (input == KeyCode.V) return "V";
		if (input == KeyCode.W) return "W";
		if (input == KeyCode.X) return "X";
		if (input == KeyCode.Y) return "Y";
		if (input == KeyCode.Z) return "Z";
		
		if (input == KeyCode.Alpha0) return "0";
		if (input == KeyCode.Alpha1) return "1";
		if (input == KeyCode.Alpha2) return "2";
		if (input == KeyCode.Alpha3) return "3";
		if (input == KeyCode.Alpha4) return "4";
		if (input == KeyCode.Alpha5) return "5";
		if (input == KeyCode.Alpha6) return "6";
		if (input == KeyCode.Alpha7) return "7";
		if (input == KeyCode.Alpha8) return "8";
		if (input == KeyCode.Alpha9) return "9";
		
		if (input == KeyCode.Keypad0) return "numpad0";
		if (input == KeyCode.Keypad1) return "numpad1";
		if (input == KeyCode.Keypad2) return "numpad2";
		if (input == KeyCode.Keypad3) return "numpad3";
		if (input == KeyCode.Keypad4) return "numpad4";
		if (input == KeyCode.Keypad5) return "numpad5";
		if (input == KeyCode.Keypad6) return "numpad6";
		if (input == KeyCode.Keypad7) return "numpad7";
		if (input == KeyCode.Keypad8) return "numpad8";
		if (input == KeyCode.Keypad9) return "numpad9";
		
		if (input == KeyCode.RightArrow) return "RightArrow";
		if (input == KeyCode.LeftArrow) return "LeftArrow";
		if (input == KeyCode.UpArrow) return "UpArrow";
		if (input == KeyCode.DownArrow) return "DownArrow";
		if (input == KeyCode.Space) return "Space";
		if (input == KeyCode.Return) return "Enter";
		
		return string.Empty;
	}

    /// <summary>
    /// While showTip is true, only the tip is drawn and timed. Otherwise OnGUI draws the help page
    /// counter, config key fields, shop counts and notice, mission progress and the scrolling
    /// lines, so those lines are hidden while a tip is up.
    /// </summary>
    private void OnGUI()
    {
        if (showTip == true)
        {
            GetScreenTime();
            // First pass of a new tip: show the background, place the panel (at x 0.7 in the game
            // scene when game_controller.isFreshMan is set, otherwise at 0) and wire whatever
            // buttons the code needs.
            if (publicTime == 0)
            {
                tip_bg.active = true;
                if (Application.loadedLevelName == "game" && game_controller.isFreshMan)
                    tip_panel.transform.position = new Vector3(0.7f, 0f, -2.5f);
                else
                    tip_panel.transform.position = new Vector3(0.0f, 0f, -2.5f);
                // Code "10" points the OK button at this component's OnChangeAccount and locks
                // game buttons until the tip closes.
                if (errorCause == "10")
                {
                    button_tipok.active = true;
                    button_tipok.GetComponent<UIButton>().scriptWithMethodToInvoke = gameObject.GetComponent<function_controller>();
                    button_tipok.GetComponent<UIButton>().methodToInvoke = "OnChangeAccount";
                    game_controller.DisableButton();
                }
                else if (errorCause == "12" || (errorCause == "11" && Application.loadedLevelName == "menu"))
                {
                    menu_controller.showGUI = false;
                }
                else if (errorCause == "27" || errorCause == "28")
                {
                    // Codes "27" and "28" ask for confirmation. Yes is pointed at the use handler
                    // for item 1 or item 2, and "27" uses laba_bg instead of tip_bg behind its
                    // text field.
                    button_tipYes.active = true;
                    button_tipNo.active = true;
                    if (errorCause == "27")
                    {
                        laba_bg.active = true;
                        tip_bg.active = false;
                        button_tipYes.GetComponent<UIButton>().methodToInvoke = "OnItem1UseConfirm";
                    }
                    else
                    {
                        button_tipYes.GetComponent<UIButton>().methodToInvoke = "OnItem2UseConfirm";
                    }
                }
            }
            if (errorCause == "1")
                GUI.TextField(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "本账号已登陆", 15, guistyle1);
			else if (errorCause == "2")
                GUI.TextField(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "用户不存在", 15, guistyle1);
			else if (errorCause == "3")
                GUI.TextField(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), " 密码错误 ", 15, guistyle1);
            else if (errorCause == "4")
                GUI.TextField(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "房间人数已满", 15, guistyle1);
            else if (errorCause == "5")
                GUI.TextField(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "正在登陆...", 15, guistyle1);
			else if (errorCause == "6")
                GUI.TextField(new Rect(420 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "连接超时，请检查网络", 20, guistyle1);
			else if (errorCause == "7")
                GUI.TextField(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "本账号被禁用", 20, guistyle1);
			else if (errorCause == "8")
                GUI.TextField(new Rect(400 * timeX, 390 * timeY, 200 * timeX, 28 * timeY), "您余额不足，请充值", 15, guistyle1);
			else if (errorCause == "9")
                GUI.TextField(new Rect(400 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "您已断线，请重新登陆", 15, guistyle1);
            else if (errorCause == "10")
                GUI.TextField(new Rect(400 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "您已断线，请重新登陆", 15, guistyle1);
            else if (errorCause == "11")
                GUI.TextArea(new Rect(340 * timeX, 380 * timeY, 400 * timeX, 200 * timeY), adminMessage, guistyle);
            else if (errorCause == "12")
            {
                GUI.Label(new Rect(410 * timeX, 370 * timeY, 250 * timeX, 28 * timeY), "本账号已保存有游戏进度,", guistyle1);
                GUI.Label(new Rect(380 * timeX, 390 * timeY, 250 * timeX, 28 * timeY), "请清除游戏进度再来进入!", guistyle1);
            }
            else if (errorCause == "13")
                GUI.TextField(new Rect(400 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "恭喜您！完成任务", 15, guistyle1);
			else if (errorCause == "14")
                GUI.TextField(new Rect(380 * timeX, 380 * timeY, 300 * timeX, 28 * timeY), "请选择单线点数200，线数5", 15, guistyle1);
			else if (errorCause == "15")
                GUI.TextField(new Rect(420 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "用户名或密码错误!", 15, guistyle1);
			else if (errorCause == "16")
                GUI.TextField(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "未知错误!", 15, guistyle1);
			else if (errorCause == "17")
                GUI.TextField(new Rect(420 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "暂未开放，敬请期待！", 15, guistyle1);
            else if (errorCause == "19")
            {
                GUI.Label(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "道具使用成功！", guistyle1);
                game_controller.UpdatePlayerItemNum();
            }
			else if (errorCause == "20")
                GUI.Label(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "道具使用失败！", guistyle1);
			else if (errorCause == "21")
                GUI.Label(new Rect(430 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "该道具每局只能使用一次！", guistyle1);
            else if (errorCause == "22")
                GUI.Label(new Rect(430 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "道具数量为0, 请购买！", guistyle1);
            else if (errorCause == "26")
                GUI.Label(new Rect(390 * timeX, 380 * timeY, 250 * timeX, 28 * timeY), "无游戏记录，不能使用大喇叭！", guistyle1);
            else if (errorCause == "27")
            {
                // Return confirms at once, the same as the Yes button, as long as
                // game_controller.loudspeakerStr is not null.
                Event e = Event.current;
                if (e.keyCode == KeyCode.Return)
                {
                    if (game_controller.loudspeakerStr != null)
                        OnItem1UseConfirm();
                }
                // The text field caps the message at 40 characters and writes the edit straight
                // back to game_controller.
                game_controller.loudOldspeakerStr = GUI.TextField(new Rect(355 * timeX, 372 * timeY, 305 * timeX, 28 * timeY), game_controller.loudOldspeakerStr, 40, guistyle1);
                GUI.Label(new Rect(410 * timeX, 400 * timeY, 420 * timeX, 28 * timeY), "(每条消息内容限20个汉字,3分钟内只能使用一次！)", guistyle4);
            }
            else if (errorCause == "28")
            {
                GUI.Label(new Rect(390 * timeX, 350 * timeY, 300 * timeX, 28 * timeY), "手气卡使某些宝石出现概率增大", guistyle1);
                GUI.Label(new Rect(390 * timeX, 370 * timeY, 150 * timeX, 28 * timeY), "确定使用吗？", guistyle1);
                GUI.Label(new Rect(500 * timeX, 385 * timeY, 200 * timeX, 28 * timeY), "(需要消耗一个手气卡道具)", guistyle4);
            }
            else if (errorCause == "30")
            {
                GUI.Label(new Rect(390 * timeX, 380 * timeY, 250 * timeX, 28 * timeY), "三分钟内只能发送一条喇叭消息！", guistyle1);
            }
            // The timer advances on each OnGUI pass, and each code closes after its own limit.
            // Example: code "5" turns into "6" after 12 s without a timer reset, so "6" ends once
            // the timer passes 20 s, about 8 s later.
            publicTime += Time.deltaTime;
            if (errorCause == "5")
            {
                if (publicTime > 12)
                {
                    print("connect time out begin:" + Time.time);
                    errorCause = "6";
                }
            }
            else if (errorCause == "6")
            {
                if (publicTime > 20)
                {
                    print("connect time out end:" + Time.time);
                    // Closing a login-stage tip hands the login form back with an empty password.
                    login_controller.UIB_login.controlIsEnabled = true;
                    login_controller.loginPwd = string.Empty;
                    login_controller.showLoginEdit = true;
                    tip_bg.active = false;
                    showTip = false;
                    publicTime = 0;
                }
            }
            else if (errorCause == "7")
            {
                if (publicTime > 10)
                {
                    login_controller.UIB_login.controlIsEnabled = true;
                    login_controller.loginPwd = string.Empty;
                    login_controller.showLoginEdit = true;
                    tip_bg.active = false;
                    showTip = false;
                    publicTime = 0;
                }
            }
            else if (errorCause == "8" || errorCause == "9")
            {
                // Codes "8" and "9" close after 3 s and re-enable game buttons.
                if (publicTime > 3)
                {
                    tip_bg.active = false;
                    game_controller.EnableButton();
					showTip = false;
                    publicTime = 0;
                }
            }
            else if (errorCause == "10")
            {
                // Code "10" waits 20 s for OK, then hides the button itself and re-enables game
                // buttons.
                if (publicTime > 20)
                {
                    tip_bg.active = false;
                    button_tipok.active = false;
                    game_controller.EnableButton();
                    showTip = false;
                    publicTime = 0;
                }
            }
            else if (errorCause == "11")
            {
                // The admin message stays 10 s, then restores the menu or login controls for the
                // scene it was shown in.
                if (publicTime > 10)
                {
                    if (Application.loadedLevelName == "menu")
                    {
                        menu_controller.showGUI = true;
                    }
                    else if (Application.loadedLevelName == "login")
                    {
                        login_controller.loginPwd = string.Empty;
                        login_controller.UIB_login.controlIsEnabled = true;
                        login_controller.showLoginEdit = true;
                    }
                    tip_bg.active = false;
                    showTip = false;
                    publicTime = 0;
                }
            }
            else if (errorCause == "12")
            {
                if (publicTime > 3)
                {
                    menu_controller.showGUI = true;
                    tip_bg.active = false;
                    showTip = false;
                    publicTime = 0;
                }
            }
            else if (errorCause == "1" || errorCause == "2" || errorCause == "3" || errorCause == "4" ||
                errorCause == "13" || errorCause == "14" || errorCause == "15" || errorCause == "16" || errorCause == "17" ||
                errorCause == "19" || errorCause == "20" || errorCause == "21" || errorCause == "22" ||
                errorCause == "26")
            {
                if (publicTime > 3)
                {
                    if (Application.loadedLevelName == "login")
                    {
                        login_controller.loginPwd = string.Empty;
                        login_controller.UIB_login.controlIsEnabled = true;
                        login_controller.showLoginEdit = true;
                    }
                    tip_bg.active = false;
                    showTip = false;
                    publicTime = 0;
                }
            }
            else if (errorCause == "30")
            {
                // Code "30" restarts any loudspeaker or system message lines still queued in
                // game_controller, because those lines draw only when no tip is showing.
                if (publicTime > 3)
                {
                    if (game_controller.strLabaList.Count > 0)
                    {
                        isLoudSpeaker = true;
                    }
                    if (game_controller.strSystemMessageList.Count > 0)
                    {
                        isLoudSystemMessage = true;
                    }
                    tip_bg.active = false;
                    showTip = false;
                    publicTime = 0;
                }
            }
        }
        else
        {
            // The page counter appears only when the image shows something other than help_bg[0].
            // Example: page 0 on the point tab reads "1/4", and page 3 reads "4/4".
            if (helpGameState.renderer.material.mainTexture != help_bg[0] && helpGameState.active)
            {
                GetScreenTime();
				GUI.Label(new Rect(500f * timeX, 620f * timeY, 200 * timeX, 100 * timeY), helpPage + 1 + "/4", guistyle);
			}

			if (isConfig)
			{
                GetScreenTime();
				// The control names tie each field to the focus check in MyUpdate. The fields'
				// return values are discarded, so typing leaves configS1 to configS5 unchanged;
				// only captured keys change them.
				GUI.SetNextControlName("input1");
				GUI.TextField(new Rect(500f * timeX, 350f * timeY, 163 * timeX, 28 * timeY), configS1, 15, guistyle2);
				GUI.SetNextControlName("input2");
				GUI.TextField(new Rect(500f * timeX, 390f * timeY, 163 * timeX, 28 * timeY), configS2, 15, guistyle2);
				GUI.SetNextControlName("input3");
				GUI.TextField(new Rect(500f * timeX, 430f * timeY, 163 * timeX, 28 * timeY), configS3, 15, guistyle2);
				GUI.SetNextControlName("input4");
				GUI.TextField(new Rect(500f * timeX, 465f * timeY, 163 * timeX, 28 * timeY), configS4, 15, guistyle2);
				GUI.SetNextControlName("input5");
				GUI.TextField(new Rect(500f * timeX, 505f * timeY, 163 * timeX, 28 * timeY), configS5, 15, guistyle2);
			}
			
			if (isItem)
			{
                GetScreenTime();
				// Unlike the config fields, these edits are stored back and feed the buy requests.
				item1Num = GUI.TextField(new Rect(298f * timeX, 233f * timeY, 30 * timeX, 28f * timeY), item1Num, 15, guistyle1);
				item2Num = GUI.TextField(new Rect(558f * timeX, 233f * timeY, 30 * timeX, 28f * timeY), item2Num, 15, guistyle1);
				GUI.Label(new Rect(758f * timeX, 260f * timeY, 200f * timeX, 100f * timeY), login_controller.lastLoginName, guistyle1);
                // The total falls back to lastTotalScore when currentTotalScore is empty.
                if (game_controller.currentTotalScore != string.Empty)
                    GUI.Label(new Rect(758f * timeX, 308f * timeY, 200f * timeX, 100f * timeY), game_controller.currentTotalScore, guistyle1);
                else
                    GUI.Label(new Rect(758f * timeX, 308f * timeY, 200f * timeX, 100f * timeY), game_controller.lastTotalScore, guistyle1);
                // Prices and owned amounts are placed by item id "1" or "2", whichever index of
                // itemId holds it.
                for (int i = 0; i < game_controller.itemId.Length; i++)
                {
                    if (game_controller.itemId[i] == "1")
                    {
                        GUI.Label(new Rect(723f * timeX, 505f * timeY, 200f * timeX, 100f * timeY), game_controller.itemAmount[i], guistyle1);
                        GUI.Label(new Rect(268f * timeX, 210f * timeY, 300f * timeX, 28f * timeY), game_controller.itemPrices[i] + " 点", guistyle1);
                    }
                    else if (game_controller.itemId[i] == "2")
                    {
                        GUI.Label(new Rect(863f * timeX, 505f * timeY, 200f * timeX, 100f * timeY), game_controller.itemAmount[i], guistyle1);
                        GUI.Label(new Rect(528f * timeX, 210f * timeY, 300f * timeX, 28f * timeY), game_controller.itemPrices[i] + " 点", guistyle1);
                    }
                }

                // Shop notice for codes "23" to "25", timed by the shared publicTime and closed
                // after 3 s; it runs only while the shop is open.
                if (showFunctionPanelTip)
                {
                    if (publicTime == 0)
                    {
                        tip_bg.active = true;
                    }
                    if (errorCause == "23")
                        GUI.Label(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "购买道具成功！", guistyle1);
                    else if (errorCause == "24")
                        GUI.Label(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "购买道具失败！", guistyle1);
                    else if (errorCause == "25")
                        GUI.Label(new Rect(450 * timeX, 380 * timeY, 200 * timeX, 28 * timeY), "金币不足！", guistyle1);
                    publicTime += Time.deltaTime;
                    if (publicTime > 3)
                    {
                        tip_bg.active = false;
                        showFunctionPanelTip = false;
                        publicTime = 0;
                    }
                }
			}
			
			if (isMission)
			{
                // This branch does not call GetScreenTime, so it uses the scale factors left by
                // the last call.
                GUI.Label(new Rect(110f * timeX, 203f * timeY, 800f * timeX, 100f * timeY), "任务1： 连续游戏10局，获赠游戏点数50点", guistyle1);
                GUI.Label(new Rect(110f * timeX, 253f * timeY, 800f * timeX, 100f * timeY), "任务2： 连续游戏30局，获赠游戏点数50点+1个喇叭道具", guistyle1);
                GUI.Label(new Rect(110f * timeX, 303f * timeY, 800f * timeX, 100f * timeY), "任务3： 连续游戏50局，获赠游戏点数100点+1个喇叭道具", guistyle1);
                GUI.Label(new Rect(110f * timeX, 353f * timeY, 800f * timeX, 100f * timeY), "任务4： 连续游戏80局，获赠游戏点数200点+1个手气道具", guistyle1);
                GUI.Label(new Rect(110f * timeX, 403f * timeY, 800f * timeX, 100f * timeY), "任务5： 连续游戏100局，获赠游戏点数300点+1个手气道具", guistyle1);
                GUI.Label(new Rect(110f * timeX, 453f * timeY, 800f * timeX, 100f * timeY), "任务6： 任意关连爆12颗宝石及以上，获赠游戏点数300点", guistyle1);
                GUI.Label(new Rect(110f * timeX, 503f * timeY, 800f * timeX, 100f * timeY), "任务7： 勇闯“终极夺宝”，获赠游戏点数300点", guistyle1);
                GUI.Label(new Rect(110f * timeX, 565f * timeY, 800f * timeX, 100f * timeY), "今日完成任务                        获赠游戏点数500点", guistyle1);
                // Missions 1 to 5 show done/total counts from game_controller, and missions 6 and
                // 7 show 0/1 or 1/1 from missionFlag. The daily line shows doneMissionNum[7] out
                // of 5, with a value of 6 or 7 displayed as 5/5.
                GUI.Label(new Rect(700f * timeX, 203f * timeY, 100f * timeX, 100f * timeY), game_controller.doneMissionNum[0] + "/" + game_controller.totalMissionNum[0], guistyle1);
                GUI.Label(new Rect(700f * timeX, 253f * timeY, 100f * timeX, 100f * timeY), game_controller.doneMissionNum[1] + "/" + game_controller.totalMissionNum[1], guistyle1);
                GUI.Label(new Rect(700f * timeX, 303f * timeY, 100f * timeX, 100f * timeY), game_controller.doneMissionNum[2] + "/" + game_controller.totalMissionNum[2], guistyle1);
                GUI.Label(new Rect(700f * timeX, 353f * timeY, 100f * timeX, 100f * timeY), game_controller.doneMissionNum[3] + "/" + game_controller.totalMissionNum[3], guistyle1);
                GUI.Label(new Rect(700f * timeX, 403f * timeY, 100f * timeX, 100f * timeY), game_controller.doneMissionNum[4] + "/" + game_controller.totalMissionNum[4], guistyle1);
                if (game_controller.missionFlag[5] == "0")
                {
                    GUI.Label(new Rect(700f * timeX, 453f * timeY, 100f * timeX, 100f * timeY), "0/1", guistyle1);
                }
                else
                {
                    GUI.Label(new Rect(700f * timeX, 453f * timeY, 100f * timeX, 100f * timeY), "1/1", guistyle1);
                }
                if (game_controller.missionFlag[6] == "0")
                {
                    GUI.Label(new Rect(700f * timeX, 503f * timeY, 100f * timeX, 100f * timeY), "0/1", guistyle1);
                }
                else
                {
                    GUI.Label(new Rect(700f * timeX, 503f * timeY, 100f * timeX, 100f * timeY), "1/1", guistyle1);
                }
                if (game_controller.doneMissionNum[7] == "6" || game_controller.doneMissionNum[7] == "7")
                {
                    GUI.Label(new Rect(250f * timeX, 565f * timeY, 100f * timeX, 100f * timeY), "5/5", guistyle1);
                }
                else
                {
                    GUI.Label(new Rect(250f * timeX, 565f * timeY, 100f * timeX, 100f * timeY), game_controller.doneMissionNum[7] + "/5", guistyle1);
                }
			}

            // Each line is a window of its own, with ids 0 and 1, at the top left; the text
            // colours come from labaColor and systemMessageColor.
            if (isLoudSpeaker || isLoudSystemMessage)
            {
                GetScreenTime();
                if (isLoudSpeaker)
                {
                    guistyle3.fontSize = Mathf.CeilToInt(15 * timeX);
                    Rect wr1 = new Rect(15 * timeX, 15 * timeY, 245 * timeX, 20 * timeY);
                    guistyle3.normal.textColor = labaColor;
                    GUI.Window(0, wr1, DoLoudSpeakerWindow, string.Empty, guistyle3);
                }
                if (isLoudSystemMessage)
                {
                    guistyle5.fontSize = Mathf.CeilToInt(15 * timeX);
                    Rect wr2 = new Rect(15 * timeX, 42 * timeY, 245 * timeX, 20 * timeY);
                    guistyle5.normal.textColor = systemMessageColor;
                    GUI.Window(1, wr2, DoLoudSystemMessageWindow, string.Empty, guistyle5);
                }
            }
		}
    }

    /// <summary>
    /// Example: at 1280x960, timeX and timeY are both 1.25, and guistyle's font size is ceil(22.5)
    /// = 23.
    /// </summary>
    private void GetScreenTime()
    {
        timeX = (float)Screen.width / 1024;
        timeY = (float)Screen.height / 768;
        guistyle.fontSize = Mathf.CeilToInt(18 * timeX);
        guistyle1.fontSize = Mathf.CeilToInt(18 * timeX);
        guistyle2.fontSize = Mathf.CeilToInt(20 * timeX);
        guistyle4.fontSize = Mathf.CeilToInt(12 * timeX);
    }

    private void DoLoudSpeakerWindow(int windowId)
    {
        float speed = 0.8f;
        loudspeakerX -= speed;
        loudspeakerLen = (game_controller.loudspeakerStr + strPlayerName).Length * 20;
        GUI.Label(new Rect(loudspeakerX * timeX, 0 * timeY, loudspeakerLen * timeX, 20 * timeY), strPlayerName + ":" + game_controller.loudspeakerStr, guistyle3);
        if (loudspeakerX < -loudspeakerLen)
        {
            showTip = false;
            isLoudSpeaker = false;
        }
    }

    /// <summary>
    /// Same scrolling for the system message, which is prefixed with a fixed label whose characters
    /// count toward the width.
    /// </summary>
    private void DoLoudSystemMessageWindow(int windowId)
    {
        float speed = 0.8f;
        loudSystemMessageX -= speed;
        loudSystemMessageLen = (game_controller.loudSystemMessageStr + "【系统消息】:").Length * 20;
        GUI.Label(new Rect(loudSystemMessageX * timeX, 0 * timeY, loudSystemMessageLen * timeX, 20 * timeY), "【系统消息】:" + game_controller.loudSystemMessageStr, guistyle5);
        if (loudSystemMessageX < -loudSystemMessageLen)
        {
            showTip = false;
            isLoudSystemMessage = false;
        }
    }

    /// <summary>
    /// In the editor, quitting stores changeAccountLogin = 1 and, when a connection exists, sends
    /// "104", logs out and disconnects. In a build, quitting from a play scene without OnQuitAll
    /// sends "104" in game or search, closes any open panel, cancels the quit and shows the quit
    /// panel. From login, loading or init, or after OnQuitAll, it stores changeAccountLogin = 1,
    /// logs out and disconnects.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            PlayerPrefs.SetInt("changeAccountLogin", 1);
            if (SmartFox.Connection != null)
            {
                SmartFox.Connection.SendXtMessage("roomext", "104", null, "str", RoomID);
                SmartFox.Connection.Logout();
                SmartFox.Connection.Disconnect();
            }
        }
        else
        {
            string levelName = Application.loadedLevelName;
            if (levelName == "menu")
            {
                menu_controller.showGUI = false;
            }

            if (!quitAtOnce && levelName != "login" && levelName != "loading" && levelName != "init")
            {
                if (levelName == "game" || levelName == "search")
                {
                    SmartFox.Connection.SendXtMessage("roomext", "104", null, "str", RoomID);
                }
                if (isMission)
                {
                    CloseMissionPanel();
                }
                if (isItem)
                {
                    CloseItemPanel();
                }
                if (isHelp)
                {
                    OnHelpClosePressed();
                }
                if (isConfig)
                {
                    OnConfigClosePressed();
                }
                if (isExit)
                {
                    OnExitClosePress();
                }
                // Application.CancelQuit stops the shutdown and leaves the decision to the quit
                // panel's buttons.
                Application.CancelQuit();
                OnQuitPress();
            }
            else
            {
                PlayerPrefs.SetInt("changeAccountLogin", 1);
                SmartFox.Connection.Logout();
                SmartFox.Connection.Disconnect();
            }
        }
    }

    /// <summary>
    /// Moves the two door bodies apart along x at 1.2 units per second each; StopTheDoor sets both
    /// velocities back to zero. door1 and door2 come from GameObject.Find in Awake and must have
    /// rigidbodies.
    /// </summary>
    public static void OpenTheDoor()
    {
        door1.rigidbody.velocity = new Vector3(1.2f, 0, 0);
        door2.rigidbody.velocity = new Vector3(-1.2f, 0, 0);
    }
    public static void StopTheDoor()
    {
        door1.rigidbody.velocity = new Vector3(0, 0, 0);
        door2.rigidbody.velocity = new Vector3(0, 0, 0);
    }
}
