/*
 * Runs the gem-digging round on a square board and keeps the player's scores, items, missions and
 * scrolling messages in step with the game server's extension replies. Awake either resets
 * progress for a new player or reuses the static level, brick and score fields kept across scene
 * loads, then finds the on-screen texts and buttons and subscribes to server events. Pressing
 * start sends request "102"; its reply (or, for a new player, the start press itself) raises
 * startRound, and Update then launches PlayRound. PlayRound clears groups and drills until nothing
 * is left to clear, and EndRound sends the result as "105", whose reply re-enables the buttons or
 * opens the search scene. Server callbacks mostly set one-shot flags or queues that Update acts
 * on, and Leave drops the subscriptions before any scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartFoxClientAPI;

public class game_controller : MonoBehaviour
{
    public static int grid;//棋盘边长
    /// <summary>
    /// One-based level from 1 to 3; it picks this level's entry brickArray[level - 1] and offsets
    /// the gem types by (level - 1) * 5, so level 2 draws types 5 to 9.
    /// </summary>
    public static int level;
    /// <summary>
    /// Each entry is capped at 15 in PlayRound. Reaching 15 raises the level in EndRound, and all
    /// three entries go to the server as one "a,b,c" text.
    /// </summary>
    public static float[] brickArray;//每关已挖砖块数
    /// <summary>
    /// Kept between 10 and 200 by MoveScoreBar; the bet for a round is this value times lines.
    /// </summary>
    public static float scoreEachType;//单线点数
    public static SpriteText ST_scoreeachtype;
    /// <summary>
    /// When true, Awake resets progress, start needs the top bet of 200 on 5 lines and asks the
    /// server nothing, and EndRound sends "120", clears the flag and returns to the menu.
    /// </summary>
    public static bool isFreshMan;
    public static int freshManBonus;
    /// <summary>
    /// The last* scores are the values on entering the scene; the current* scores take the server's
    /// newest values and go on screen when showScores is set.
    /// </summary>
    public static string lastTotalScore;
    public static string lastTodayScore;
    public static string lastSlotScore;
    public static string currentTotalScore;
    public static string currentTodayScore;
    /// <summary>
    /// itemId and itemAmount are parallel arrays; id "1" is shown in ST_item1, id "2" in ST_item2,
    /// and any other id is not shown.
    /// </summary>
    public static string[] itemId;
    public static string[] itemPrices;
    public static string[] itemAmount;
    /// <summary>
    /// Eight entries each, replaced whole by the comma lists of a "123" reply.
    /// </summary>
    public static string[] missionFlag = { "0", "0", "0", "0", "0", "0", "0", "0" };
    public static string[] doneMissionNum = { "0", "0", "0", "0", "0", "0", "0", "0" };
    public static string[] totalMissionNum = { "0", "0", "0", "0", "0", "0", "0", "0" };
    public static string loudOldspeakerStr = string.Empty;//喇叭输入
    public static string loudspeakerStr = string.Empty;//正在滚动的喇叭消息
    /// <summary>
    /// The system message now scrolling, taken from the head of strSystemMessageList.
    /// </summary>
    public static string loudSystemMessageStr = string.Empty;
    /// <summary>
    /// Each entry is "name%message", split in Update into the sender and the scrolling text.
    /// </summary>
    public static List<string> strLabaList = new List<string>();
    public static List<string> strSystemMessageList = new List<string>();

    public GameObject[] pieces;//宝石0-14, 钻头15

    /// <summary>
    /// Filled in Awake in the order of its names array: index 0 is start, 1 is line add and 2 is
    /// line sub, and OnGUI relies on these indices. It stays null until Awake runs, which is why
    /// Disable/EnableButton check for null.
    /// </summary>
    private static UIButton[] buttons;
    private static SpriteText ST_item1;
    private static SpriteText ST_item2;
    private static bool isLuckCard;//本局已使用手气卡
    private SpriteText ST_totalscore;
    private SpriteText ST_todayscore;
    private SpriteText ST_slotscore;
    private SpriteText ST_winscore;
    private SpriteText ST_level;
    private SpriteText ST_bricks;
    private SpriteText ST_lines;
    private SpriteText ST_bet;

    /// <summary>
    /// Betting lines, kept between 1 and 5.
    /// </summary>
    private int lines;
    /// <summary>
    /// Sum of the group pays in the current round, reported to the server in "105".
    /// </summary>
    private int win;
    /// <summary>
    /// Gems removed in groups this round; drills are not counted.
    /// </summary>
    private int removedGems;
    private bool isPlaying;
    /// <summary>
    /// startRound, showScores and loadSearch are one-shot requests: Update clears each one before
    /// acting, so each request acts only once.
    /// </summary>
    private bool startRound;
    private bool showScores;
    private bool loadSearch;
    /// <summary>
    /// Option list from a "105" reply, handed to search_controller before the search scene loads.
    /// </summary>
    private string[] dragonOption;
    /// <summary>
    /// Indexed [x, y] with y = 0 as the bottom row: Place puts larger y higher, and PrintBoard
    /// prints the top row first.
    /// </summary>
    private GameObject[,] board;

    void Awake()
    {
        function_controller.desLoading = true;
        // A new player starts on level 1 with no bricks dug, the menu's total score and zero for
        // today and the slot; otherwise the statics from the last visit carry over.
        if (isFreshMan)
        {
            level = 1;
            brickArray = new float[3];
            lastTotalScore = menu_controller.totalScore;
            lastTodayScore = "0";
            lastSlotScore = "0";
        }
        // The board side grows with the level: 4 on level 1 and 6 on level 3.
        grid = level + 3;
        currentTotalScore = lastTotalScore;
        currentTodayScore = lastTodayScore;
        // The luck card lasts only while this scene is open, and a "153" reply turns it on again.
        isLuckCard = false;

        ST_totalscore = GameObject.Find("spritetext_totalscore").GetComponent<SpriteText>();
        ST_todayscore = GameObject.Find("spritetext_todayscore").GetComponent<SpriteText>();
        ST_slotscore = GameObject.Find("spritetext_slotscore").GetComponent<SpriteText>();
        ST_winscore = GameObject.Find("spritetext_winscore").GetComponent<SpriteText>();
        ST_level = GameObject.Find("spritetext_level").GetComponent<SpriteText>();
        ST_bricks = GameObject.Find("spritetext_bricks").GetComponent<SpriteText>();
        ST_lines = GameObject.Find("spritetext_lines").GetComponent<SpriteText>();
        ST_bet = GameObject.Find("spritetext_bet").GetComponent<SpriteText>();
        ST_scoreeachtype = GameObject.Find("spritetext_scoreeachtype").GetComponent<SpriteText>();
        ST_item1 = GameObject.Find("spritetext_item1").GetComponent<SpriteText>();
        ST_item2 = GameObject.Find("spritetext_item2").GetComponent<SpriteText>();
        // The order of these names fixes the button indices used by OnGUI and OnStartPress.
        string[] names = { "button_start", "button_lineadd", "button_linesub", "button_help", "button_config", "button_exit", "button_item", "button_mission", "button_item1use", "button_item2use" };
        buttons = new UIButton[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            buttons[i] = GameObject.Find(names[i]).GetComponent<UIButton>();
        }

        ST_totalscore.Text = lastTotalScore;
        ST_todayscore.Text = lastTodayScore;
        ST_slotscore.Text = lastSlotScore;
        ShowLevel();
        // Each visit resets the bet to 10 on one line, so the bet text shows 10.
        scoreEachType = 10;
        ST_scoreeachtype.Text = "10";
        lines = 1;
        changeScoreBy10(string.Empty);
        UpdatePlayerItemNum();

        // These are static events, so the handlers keep this object subscribed until Leave removes
        // them; a scene change that skips Leave would leave them attached.
        SFSEvent.onExtensionResponse += OnExtensionResponse;
        SFSEvent.onConnectionLost += OnConnectionLost;
    }

    void Update()
    {
        if (startRound)
        {
            startRound = false;
            // The round runs as a coroutine so it can wait for falling pieces across frames.
            StartCoroutine(PlayRound());
        }
        if (showScores)
        {
            showScores = false;
            ST_totalscore.Text = currentTotalScore;
            ST_todayscore.Text = currentTodayScore;
            ST_slotscore.Text = lastSlotScore;
        }
        if (loadSearch)
        {
            loadSearch = false;
            // The scores and dragon options pass to the search scene through its static fields,
            // which must be set before Leave loads that scene.
            search_controller.dragonOption = dragonOption;
            search_controller.lastTotalScore = currentTotalScore;
            search_controller.lastTodayScore = currentTodayScore;
            search_controller.lastSlotScore = lastSlotScore;
            Leave("search");
            function_controller.music_lhdbbg.audio.Stop();
            function_controller.music_lztbbg.audio.Play();
        }
        //上一条滚动消息移出后开始下一条
        if (!function_controller.isLoudSpeaker && strLabaList.Count > 0)
        {
            // Entries come from case "154" as two fields joined with '%', and both came from a '%'
            // split with empty entries dropped, so this split gives exactly two parts.
            string[] laba = strLabaList[0].Split('%');
            strLabaList.RemoveAt(0);
            function_controller.strPlayerName = laba[0];
            loudspeakerStr = laba[1];
            function_controller.loudspeakerX = 245;
            function_controller.isLoudSpeaker = true;
        }
        // System messages scroll one at a time: the next one starts only after the previous one is
        // done.
        if (!function_controller.isLoudSystemMessage && strSystemMessageList.Count > 0)
        {
            loudSystemMessageStr = strSystemMessageList[0];
            strSystemMessageList.RemoveAt(0);
            function_controller.systemMessageColor = new Color(255, 0, 0, 1);
            function_controller.loudSystemMessageX = 245;
            function_controller.isLoudSystemMessage = true;
        }
    }

    public static void DisableButton()
    {
        // Called before Awake has run, this does nothing.
        if (buttons == null) return;
        foreach (UIButton b in buttons)
        {
            b.controlIsEnabled = false;
        }
    }

    public static void EnableButton()
    {
        if (buttons == null) return;
        foreach (UIButton b in buttons)
        {
            b.controlIsEnabled = true;
        }
    }

    public static void UpdatePlayerItemNum()
    {
        // Nothing to show until Awake has found the texts and the item lists have been set.
        if (ST_item1 == null || itemId == null || itemAmount == null) return;
        for (int i = 0; i < itemId.Length; i++)
        {
            if (itemId[i] == "1")
                ST_item1.Text = itemAmount[i];
            else if (itemId[i] == "2")
                ST_item2.Text = itemAmount[i];
        }
    }

    private static void Tip(string cause)
    {
        // Resetting publicTime restarts the tip's display time for the new cause code.
        function_controller.showTip = true;
        function_controller.errorCause = cause;
        function_controller.publicTime = 0;
    }

    private void ShowLevel()
    {
        ST_level.Text = level + "";
        // Shows the bricks of all three levels, e.g. "15,3,0".
        ST_bricks.Text = brickArray[0] + "," + brickArray[1] + "," + brickArray[2];
    }

    //sliderController: 单线点数改变
    private void changeScoreBy10(string str)
    {
        // The string argument is ignored; the text is always recomputed from the fields, e.g. 30
        // points on 3 lines shows a bet of 90.
        ST_lines.Text = lines + "";
        ST_bet.Text = scoreEachType * lines + "";
    }

    private void OnLineAddPress()
    {
        if (lines < 5) lines++;
        changeScoreBy10(string.Empty);
    }

    private void OnLineSubPress()
    {
        if (lines > 1) lines--;
        changeScoreBy10(string.Empty);
    }

    //配置面板设置的按键: 开始, 加线, 减线, 单线点数加减
    void OnGUI()
    {
        Event e = Event.current;
        // Keys are ignored while the config panel is open. Only the first matching branch runs,
        // and each key counts only if its checkbox is ticked.
        if (e.type != EventType.KeyDown || function_controller.isConfig) return;
        string key = function_controller.ConvertInputToString(e.keyCode);
        if (key == string.Empty) return;
        // Start does not check its button here because OnStartPress checks it itself.
        if (key == function_controller.configS1 && function_controller.config1checked)
            OnStartPress();
        else if (key == function_controller.configS2 && function_controller.config2checked && buttons[1].controlIsEnabled)
            OnLineAddPress();
        else if (key == function_controller.configS3 && function_controller.config3checked && buttons[2].controlIsEnabled)
            OnLineSubPress();
        else if (key == function_controller.configS4 && function_controller.config4checked && buttons[0].controlIsEnabled)
            MoveScoreBar(10);
        else if (key == function_controller.configS5 && function_controller.config5checked && buttons[0].controlIsEnabled)
            MoveScoreBar(-10);
    }

    //bar_score 移动一格(0.05, 单线10点), 10到200之间
    private void MoveScoreBar(int step)
    {
        // Example: from 50, a step of +10 sets the slider to 60 / 200 = 0.3. This method does not
        // change scoreEachType; the bar's OnScoreBarMove handler reacts to the new slider value.
        if (scoreEachType + step < 10 || scoreEachType + step > 200) return;
        GameObject bar = GameObject.Find("bar_score");
        bar.GetComponent<UISlider>().Value = (scoreEachType + step) / 200f;
        bar.SendMessage("OnScoreBarMove");
    }

    private void OnStartPress()
    {
        // A round in progress or a disabled start button blocks a second start.
        if (isPlaying || !buttons[0].controlIsEnabled) return;
        if (!SmartFox.Connection.IsConnected())
        {
            Tip("9");
            return;
        }
        if (isFreshMan)
        {
            // The new player's round runs locally and only at the top bet of 200 on 5 lines; any
            // other bet gives tip "14".
            if (scoreEachType != 200 || lines != 5)
                Tip("14");
            else
                startRound = true;
            return;
        }
        // The buttons stay disabled until a "105" reply without dragon options enables them again.
        DisableButton();
        ArrayList param = new ArrayList();
        param.Add(scoreEachType);
        param.Add(lines);
        SmartFox.Connection.SendXtMessage("roomext", "102", param, "str", function_controller.RoomID);
    }

    private void OnItem1UsePress()
    {
        // Clears the typed speaker text before the tip for item 1 opens.
        loudOldspeakerStr = string.Empty;
        Tip("27");
    }

    private void OnItem2UsePress()
    {
        Tip("28");
    }

    private void Leave(string scene)
    {
        // The handlers must come off before the scene changes, because the events are static and
        // outlive this object.
        SFSEvent.onExtensionResponse -= OnExtensionResponse;
        SFSEvent.onConnectionLost -= OnConnectionLost;
        function_controller.showLoading = true;
        Application.LoadLevel(scene);
    }

    public void LoadMenu()
    {
        Leave("menu");
    }

    public void LoadLogin()
    {
        // Logs out before loading the login scene.
        SmartFox.Connection.Logout();
        Leave("login");
    }

    private void OnConnectionLost()
    {
        Tip("10");
    }

    private void OnExtensionResponse(object dataObj, string type)
    {
        string str = (string)dataObj;
        print("GameResponse:" + str);
        // Replies without a '%' are ignored. Because empty fields are dropped, a blank field
        // shifts every later index down by one.
        if (!str.Contains("%")) return;
        string[] strArray = str.Split(new char[] { '%' }, System.StringSplitOptions.RemoveEmptyEntries);
        switch (strArray[0])
        {
            // Fields 2 onward hold the result: "1" in field 2 means the start was refused;
            // otherwise fields 3 and 4 are the new total and today scores.
            case "102":
                if (strArray[2] == "1")
                {
                    Tip("8");
                    break;
                }
                currentTotalScore = strArray[3];
                currentTodayScore = strArray[4];
                showScores = true;
                startRound = true;
                break;
            case "105":
                currentTotalScore = strArray[2];
                currentTodayScore = strArray[3];
                lastSlotScore = strArray[4];
                showScores = true;
                // Example: "105%r%1200%300%45" gives total 1200, today 300 and slot 45 with no
                // sixth field, so the buttons come back; a sixth field holds a comma list of
                // dragon options and opens the search scene instead.
                if (strArray.Length > 5)
                {
                    dragonOption = strArray[5].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                    loadSearch = true;
                }
                else
                {
                    EnableButton();
                }
                break;
            case "113":
                currentTotalScore = strArray[2];
                showScores = true;
                break;
            case "123":
                missionFlag = strArray[2].Split(',');
                doneMissionNum = strArray[3].Split(',');
                totalMissionNum = strArray[4].Split(',');
                function_controller.updateMissionButtons = true;
                break;
            case "124":
                // On "0" the new total is shown and "123" is sent to refresh the mission lists.
                if (strArray[2] == "0")
                {
                    currentTotalScore = strArray[3];
                    showScores = true;
                    Tip("13");
                    SmartFox.Connection.SendXtMessage("roomext", "123", null, "str", function_controller.RoomID);
                }
                else
                {
                    Tip("16");
                }
                break;
            case "151":
                // Field 2 is "id,amount;id,amount"; ids missing from itemId are skipped.
                string[] amountAll = strArray[2].Split(';');
                for (int k = 0; k < amountAll.Length; k++)
                {
                    string[] newInfo = amountAll[k].Split(',');
                    int m = System.Array.IndexOf(itemId, newInfo[0]);
                    if (m >= 0) itemAmount[m] = newInfo[1];
                }
                UpdatePlayerItemNum();
                break;
            case "152":
                currentTotalScore = strArray[3];
                showScores = true;
                function_controller.errorCause = strArray[2];
                function_controller.publicTime = 0;
                function_controller.showFunctionPanelTip = true;
                break;
            case "153":
                // Only the pair "19" and "2" turns on isLuckCard, which widens RandomType's draw
                // for the rest of this scene; the tip is shown for any code.
                if (strArray[2] == "19" && strArray[3] == "2")
                {
                    isLuckCard = true;
                }
                Tip(strArray[2]);
                break;
            case "154":
                strLabaList.Add(strArray[2] + "%" + strArray[3]);
                break;
            case "155":
                strSystemMessageList.Add(strArray[2]);
                break;
        }
    }

    //一局: 新棋盘, 消除4个及以上相连的同类宝石, 上方下落并补充, 钻头挖砖
    private IEnumerator PlayRound()
    {
        isPlaying = true;
        DisableButton();
        win = 0;
        removedGems = 0;
        ST_winscore.Text = "0";
        // Recomputed because EndRound may have raised the level since the last round.
        grid = level + 3;
        // Pieces from the previous round are destroyed before the new board replaces the array.
        if (board != null)
        {
            foreach (GameObject go in board)
            {
                if (go != null) Destroy(go);
            }
        }
        board = new GameObject[grid, grid];
        List<PStruct> newPieces = new List<PStruct>();
        for (int x = 0; x < grid; x++)
        {
            for (int y = 0; y < grid; y++)
            {
                // Names follow the pattern "x{col}y{row}", e.g. "x2y0". Clear gives its refills
                // the same pattern.
                newPieces.Add(new PStruct("x" + x + "y" + y, RandomType(), x + "", y + ""));
            }
        }
        Place(newPieces, false);
        while (true)
        {
            // Waits, checking every 0.05 s, until every piece has landed, so groups are read only
            // from a settled board.
            while (!Settled())
            {
                yield return new WaitForSeconds(0.05f);
            }
            PrintBoard();
            // Example: 200 points on 5 lines is a bet of 1000.
            int bet = (int)scoreEachType * lines;
            List<PStruct> cleared = new List<PStruct>();
            int[,] types = Types();
            foreach (List<PStruct> group in Groups(types))
            {
                // All cells of a group share one type, so the first cell gives the type of the
                // whole group.
                int gemType = types[int.Parse(group[0].x), int.Parse(group[0].y)];
                int pay = Pay(bet, gemType, group.Count);
                print("group of " + group.Count + " type " + gemType + " pays " + pay);
                win += pay;
                removedGems += group.Count;
                cleared.AddRange(group);
            }
            // Drills clear only when no gem group is left: each drill is removed and digs one
            // brick, up to 15. Two drills with 14 bricks dug give 15, and 15 stays.
            if (cleared.Count == 0)
            {
                for (int x = 0; x < grid; x++)
                {
                    for (int y = 0; y < grid; y++)
                    {
                        if (types[x, y] == 15)
                        {
                            cleared.Add(new PStruct(x + "", y + ""));
                            if (brickArray[level - 1] < 15) brickArray[level - 1]++;
                            print("drill digs a brick: " + brickArray[level - 1]);
                        }
                    }
                }
                ShowLevel();
            }
            // The round ends on a pass with neither groups nor drills to clear.
            if (cleared.Count == 0) break;
            ST_winscore.Text = win + "";
            // Clear starts the falls and refills; the next pass waits for them to land.
            Clear(cleared);
        }
        EndRound();
    }

    private void EndRound()
    {
        isPlaying = false;
        // A new player's round reports "120" instead of a score, and the player goes back to the
        // menu.
        if (isFreshMan)
        {
            SmartFox.Connection.SendXtMessage("roomext", "120", null, "str", function_controller.RoomID);
            isFreshMan = false;
            LoadMenu();
            return;
        }
        int dragon = 0;
        // A full level moves on to the next one; on level 3 it raises the dragon flag instead. The
        // brick counts are kept either way.
        if (brickArray[level - 1] >= 15)
        {
            if (level < 3)
                level++;
            else
                dragon = 1;
        }
        ShowLevel();
        // The server reads these fields in this order: win, level, bricks, removed gems, dragon
        // flag.
        ArrayList param = new ArrayList();
        param.Add(win);
        param.Add(level);
        param.Add(brickArray[0] + "," + brickArray[1] + "," + brickArray[2]);
        param.Add(removedGems);
        param.Add(dragon);
        SmartFox.Connection.SendXtMessage("roomext", "105", param, "str", function_controller.RoomID);
    }

    //钻头1/20, 否则本关的宝石; 使用手气卡后第5种宝石更多
    private int RandomType()
    {
        // The drill comes one time in 20 on average. Unity's integer Random.Range excludes its
        // maximum, so k is 0 to 4.
        if (Random.Range(0, 20) == 0) return 15;
        // With the luck card, k is drawn from 0 to 5 and 5 is folded into 4, so the last gem of
        // the level comes 2 times in 6 instead of 1 in 5.
        int k = Random.Range(0, isLuckCard ? 6 : 5);
        if (k > 4) k = 4;
        return (level - 1) * 5 + k;
    }

    //棋子从棋盘上方落到目标位置
    private void Place(List<PStruct> list, bool supplement)
    {
        for (int i = 0; i < list.Count; i++)
        {
            PStruct p = list[i];
            int x = int.Parse(p.x);
            int y = int.Parse(p.y);
            // Each piece starts grid rows above its target cell, 0.7 units per cell; on a 4-by-4
            // board, row 0 starts at y = -2.2 + 4 * 0.7 = 0.6.
            Vector3 pos = new Vector3(-2.2f + x * 0.7f, -2.2f + (grid + y) * 0.7f, 0);
            GameObject go = (GameObject)Instantiate(pieces[p.type], pos, Quaternion.identity);
            go.name = p.name;
            Piece piece = go.GetComponent<Piece>();
            piece.type = p.type;
            piece.targetX = p.x;
            piece.targetY = p.y;
            piece.isSuppliment = supplement;
            go.renderer.enabled = false;
            go.SendMessage("BeginToFall", 0.05f);
            // The board slot holds the piece at once, so Settled and Types see it while it is
            // still falling.
            board[x, y] = go;
        }
    }

    //消除并让上方棋子下落, 列顶补充新棋子
    private void Clear(List<PStruct> cleared)
    {
        List<PStruct> supply = new List<PStruct>();
        for (int x = 0; x < grid; x++)
        {
            int gone = 0;
            for (int y = 0; y < grid; y++)
            {
                GameObject go = board[x, y];
                // PStruct keeps coordinates as strings, hence the string comparison.
                if (cleared.Exists(c => c.x == x + "" && c.y == y + ""))
                {
                    go.SendMessage("Stop");
                    Destroy(go);
                    gone++;
                }
                else if (gone > 0)
                {
                    // A surviving piece drops one row per cleared cell below it. Example: in a
                    // 4-high column with rows 0 and 2 cleared, row 1 moves to 0 and row 3 to 1.
                    for (int i = 0; i < gone; i++)
                    {
                        go.SendMessage("UpdateTargetY");
                    }
                    board[x, y - gone] = go;
                    go.SendMessage("BeginToFall", 0.05f);
                }
            }
            // The emptied top rows, from grid - gone up to grid - 1, are refilled; Place
            // overwrites those board slots, so no moved piece is left in two slots.
            for (int i = 0; i < gone; i++)
            {
                int y = grid - gone + i;
                supply.Add(new PStruct("x" + x + "y" + y, RandomType(), x + "", y + ""));
            }
        }
        Place(supply, true);
    }

    private bool Settled()
    {
        foreach (GameObject go in board)
        {
            Piece p = go.GetComponent<Piece>();
            // A piece counts as settled only when it has stopped falling and its current row
            // matches its target row.
            if (p.isFall || p.currentY != p.targetY) return false;
        }
        return true;
    }

    private int[,] Types()
    {
        int[,] types = new int[grid, grid];
        for (int x = 0; x < grid; x++)
        {
            for (int y = 0; y < grid; y++)
            {
                types[x, y] = board[x, y].GetComponent<Piece>().type;
            }
        }
        return types;
    }

    private void PrintBoard()
    {
        string s = "board:";
        for (int y = grid - 1; y >= 0; y--)
        {
            s += "\n";
            for (int x = 0; x < grid; x++)
            {
                s += board[x, y].GetComponent<Piece>().type.ToString().PadLeft(3);
            }
        }
        print(s);
    }

    //上下左右相连的4个及以上同类宝石
    internal static List<List<PStruct>> Groups(int[,] types)
    {
        // The board is square, so the first dimension gives the side for both axes.
        int n = types.GetLength(0);
        bool[,] seen = new bool[n, n];
        List<List<PStruct>> groups = new List<List<PStruct>>();
        for (int x = 0; x < n; x++)
        {
            for (int y = 0; y < n; y++)
            {
                // Drills never start a group, and since a neighbour must match the starting cell's
                // type, they never join one either.
                if (seen[x, y] || types[x, y] == 15) continue;
                List<PStruct> group = new List<PStruct>();
                Stack<int[]> open = new Stack<int[]>();
                open.Push(new int[] { x, y });
                // Cells are marked when pushed, so each cell enters at most one group; groups of 1
                // to 3 stay marked and are dropped.
                seen[x, y] = true;
                while (open.Count > 0)
                {
                    int[] c = open.Pop();
                    group.Add(new PStruct(c[0] + "", c[1] + ""));
                    int[][] next = { new int[] { c[0] + 1, c[1] }, new int[] { c[0] - 1, c[1] }, new int[] { c[0], c[1] + 1 }, new int[] { c[0], c[1] - 1 } };
                    foreach (int[] d in next)
                    {
                        if (d[0] < 0 || d[1] < 0 || d[0] >= n || d[1] >= n || seen[d[0], d[1]] || types[d[0], d[1]] != types[x, y]) continue;
                        seen[d[0], d[1]] = true;
                        open.Push(d);
                    }
                }
                if (group.Count >= 4) groups.Add(group);
            }
        }
        return groups;
    }

    //点数 = 押分 × (k + 1) × (n − 3) / 5
    internal static int Pay(int bet, int gemType, int count)
    {
        // k is the gem's rank within the current level's five types. Example: level 1, type 2, a
        // bet of 100 and 5 gems pays 100 * 3 * 2 / 5 = 120. Integer division truncates, so a bet
        // of 10, type 0 and 4 gems pays 10 / 5 = 2.
        int k = gemType - (level - 1) * 5;
        return bet * (k + 1) * (count - 3) / 5;
    }
}
