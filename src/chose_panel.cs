/*
 * Switches the visible UI by reacting to two static fields: other scripts set panelID and raise
 * changePanel, and on the next Update the matching case shows or hides the children of panel roots
 * cached in Awake, then clears the flag. Start restores panelID from PlayerPrefs and builds
 * listGameObject, which gameChose uses to show one top-level panel by name and hide the rest.
 * Cases 10 and 11 fill the jiesuan result panel from stoneController, the first from the round
 * just played and the second from a stored listData row. Several cases also destroy the buttons
 * held in stoneController.buttonList.
 */
using UnityEngine;
using System.Collections.Generic;

public class chose_panel : MonoBehaviour
{

    /// <summary>
    /// Shared with other scripts, which write the wanted panel here; it takes effect only once
    /// changePanel is also set.
    /// </summary>
    public static int panelID;
    /// <summary>
    /// Read once per frame by Update; set it together with panelID, since Update clears it after a
    /// single pass.
    /// </summary>
    public static bool changePanel;
    /// <summary>
    /// Roots cached by scene name in Awake; the switch in Update toggles their children, while
    /// gameChose toggles the entries of listGameObject and their children.
    /// </summary>
    private GameObject login_panel;
    private GameObject main_panel;
    private GameObject game_panel;
    private GameObject search_panel;
    private GameObject help_panel;
    private GameObject config_panel;
    private GameObject exit_panel;
    private GameObject baileiParents_panel;
    private GameObject baileisucceeed_panel;
    private GameObject tiaozhaningParents_panel;
    private GameObject tiaozhanTableParents_panel;
    private GameObject jiesuan_panel;
    private GameObject leitailogin;
    private GameObject quit_panel;
    private GameObject ballance_panel;

    int counter = 0;

    /// <summary>
    /// The nine top-level panels gameChose switches between, matched by GameObject name; filled in
    /// Start, so gameChose only works after Start has run.
    /// </summary>
    List<GameObject> listGameObject;

    /// <summary>
    /// Runs before any Start, so every root is cached before panelID is acted on. GameObject.Find
    /// returns only active objects, so each root must be active when the scene loads, or its field
    /// stays null and the first case that walks it throws.
    /// </summary>
    void Awake()
    {
        login_panel = GameObject.Find("login_panel");
        main_panel = GameObject.Find("main_panel");
        game_panel = GameObject.Find("game_panel");
        search_panel = GameObject.Find("search_panel");
        help_panel = GameObject.Find("help_panel");
        config_panel = GameObject.Find("config_panel");
        exit_panel = GameObject.Find("exit_panel");
        baileiParents_panel = GameObject.Find("baileiParents");
        baileisucceeed_panel = GameObject.Find("baileisucceed");
        tiaozhaningParents_panel = GameObject.Find("tiaozhaningParents");
        tiaozhanTableParents_panel = GameObject.Find("tiaozhanTableParents");
        jiesuan_panel = GameObject.Find("jiesuan");
        tiaozhanTableParents_panel = GameObject.Find("tiaozhanTableParents");
        leitailogin = GameObject.Find("leitailogin");
        quit_panel = GameObject.Find("quit_panel");
        ballance_panel = GameObject.Find("ballance_panel");
    }
    // Use this for initialization
    void Start()
    {
        listGameObject = new List<GameObject>();
        // GetInt returns 0 when the key was never saved, so 0 marks a first launch; it is then
        // stored as 1 and a switch is requested.
        panelID = PlayerPrefs.GetInt("panelID");
        if (panelID == 0)
        {
            PlayerPrefs.SetInt("panelID", 1);
            panelID = 1;
            changePanel = true;
        }
        // Only the instance named chosePanel forces the start panel: 1 when the stored ID is 1 or
        // the SmartFox connection is down, otherwise 2 when 2 is stored. Any other stored ID stays
        // in panelID without raising changePanel.
        if (gameObject.name == "chosePanel")
        {
            if (PlayerPrefs.GetInt("panelID") == 1 || !SmartFox.Connection.IsConnected())
            {
                PlayerPrefs.SetInt("panelID", 1);
                panelID = 1;
                changePanel = true;
            }
            else if (PlayerPrefs.GetInt("panelID") == 2)
            {
                panelID = 2;
                changePanel = true;
            }
        }
        // gameChose compares names rather than positions, so this order does not affect which
        // panel it shows.
        listGameObject.Add(login_panel);
        listGameObject.Add(main_panel);
        listGameObject.Add(game_panel);
        listGameObject.Add(search_panel);
        listGameObject.Add(help_panel);
        listGameObject.Add(config_panel);
        listGameObject.Add(exit_panel);
        listGameObject.Add(ballance_panel);
        listGameObject.Add(quit_panel);
    }

    // Update is called once per frame
    void Update()
    {
        // Only IDs 5 to 11 have cases; any other ID, including 1 and 2 from Start, just has the
        // flag cleared at the end. If panelID is set twice before the next frame, only the last
        // value is applied.
        if (changePanel)
        {
            switch (panelID)
            {
                // Returns to the baileiParents view: the children of leitailogin, jiesuan,
                // tiaozhaning, tiaozhanTable and baileisucceed are hidden, the list buttons are
                // destroyed, and baileiParents is shown again with its three choice radio buttons
                // unselected.
                case 5:
                    // The legacy active property switches only the object it is set on, so each
                    // child is set in its own loop, and nested levels further down get loops of
                    // their own.
                    for (int i = 0; i < leitailogin.transform.GetChildCount(); i++)
                    {
                        leitailogin.transform.GetChild(i).gameObject.active = false;
                    }

                    for (int i = 0; i < jiesuan_panel.transform.GetChildCount(); i++)
                    {
                        jiesuan_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < tiaozhaningParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhaningParents_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < tiaozhanTableParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhanTableParents_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < baileisucceeed_panel.transform.GetChildCount(); i++)
                    {
                        baileisucceeed_panel.transform.GetChild(i).gameObject.active = false;
                    }

                    // Destroy takes effect at the end of the frame while Clear drops the
                    // references at once, so buttonList is empty right away even though the
                    // objects disappear later.
                    for (int i = 0; i < stoneController.buttonList.Count; i++)
                    {
                        Destroy(stoneController.buttonList[i]);
                    }
                    stoneController.buttonList.Clear();
                    // A child with no children of its own is shown directly, and the three named
                    // ones are radio buttons reset so no choice is preselected; a child that is a
                    // container is shown together with each of its own children.
                    for (int i = 0; i < baileiParents_panel.transform.GetChildCount(); i++)
                    {
                        Transform temp = baileiParents_panel.transform.GetChild(i);
                        if (temp.transform.GetChildCount() == 0)
                        {
                            temp.gameObject.active = true;
                            if (temp.gameObject.name == "ButChoose_bu")
                            {
                                temp.gameObject.GetComponent<UIRadioBtn>().Value = false;
                            }
                            else if (temp.gameObject.name == "ButChoose_jiandao")
                            {
                                temp.gameObject.GetComponent<UIRadioBtn>().Value = false;
                            }
                            else if (temp.gameObject.name == "ButChoose_shitou")
                            {
                                temp.gameObject.GetComponent<UIRadioBtn>().Value = false;
                            }
                        }
                        else
                        {
                            temp.gameObject.active = true;
                            for (int j = 0; j < temp.transform.GetChildCount(); j++)
                            {
                                temp.transform.GetChild(j).gameObject.active = true;
                            }
                        }
                    }
                    break;
                // Shows only the baileisucceed children, after hiding the jiesuan children, the
                // whole baileiParents tree down two levels, and the tiaozhanTable children.
                case 6:

                    for (int i = 0; i < jiesuan_panel.transform.GetChildCount(); i++)
                    {
                        jiesuan_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < baileiParents_panel.transform.GetChildCount(); i++)
                    {
                        Transform temp = baileiParents_panel.transform.GetChild(i);
                        // Both branches hide the child; the second also hides its children, whose
                        // own active flags would otherwise stay on.
                        if (temp.transform.GetChildCount() == 0)
                        {
                            temp.gameObject.active = false;
                        }
                        else
                        {
                            temp.gameObject.active = false;
                            for (int j = 0; j < temp.transform.GetChildCount(); j++)
                            {
                                temp.transform.GetChild(j).gameObject.active = false;
                            }
                        }
                    }
                    for (int i = 0; i < tiaozhanTableParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhanTableParents_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < baileisucceeed_panel.transform.GetChildCount(); i++)
                    {
                        baileisucceeed_panel.transform.GetChild(i).gameObject.active = true;
                    }


                    break;
                // Leaves only the tiaozhanTable children visible among these roots, hiding
                // jiesuan, baileisucceed, the baileiParents tree, tiaozhaning and leitailogin
                // first.
                case 7:
                    for (int i = 0; i < jiesuan_panel.transform.GetChildCount(); i++)
                    {
                        jiesuan_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < baileisucceeed_panel.transform.GetChildCount(); i++)
                    {
                        baileisucceeed_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < baileiParents_panel.transform.GetChildCount(); i++)
                    {
                        Transform temp = baileiParents_panel.transform.GetChild(i);
                        if (temp.transform.GetChildCount() == 0)
                        {
                            temp.gameObject.active = false;
                        }
                        else
                        {
                            temp.gameObject.active = false;
                            for (int j = 0; j < temp.transform.GetChildCount(); j++)
                            {
                                temp.transform.GetChild(j).gameObject.active = false;
                            }
                        }
                    }
                    for (int i = 0; i < tiaozhaningParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhaningParents_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < leitailogin.transform.GetChildCount(); i++)
                    {
                        leitailogin.transform.GetChild(i).gameObject.active = false;
                    }
                    
                    for (int i = 0; i < tiaozhanTableParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhanTableParents_panel.transform.GetChild(i).gameObject.active = true;
                    }
                    break;
                // Hides the leitailogin and tiaozhanTable children, shows the tiaozhaning children
                // and preselects the shitou radio button.
                case 8:
                    //游戏
                    for (int i = 0; i < leitailogin.transform.GetChildCount(); i++)
                    {
                        leitailogin.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < tiaozhanTableParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhanTableParents_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < tiaozhaningParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhaningParents_panel.transform.GetChild(i).gameObject.active = true;
                    }


                    // GameObject.Find returns only active objects, so these three buttons must be
                    // active at this point or GetComponent is reached on null; setting one true
                    // and the other two false leaves shitou as the default pick.
                    GameObject.Find("ButChoose_shitou").GetComponent<UIRadioBtn>().Value = true;

                    GameObject.Find("ButChoose_bu").GetComponent<UIRadioBtn>().Value = false;
                    GameObject.Find("ButChoose_jiandao").GetComponent<UIRadioBtn>().Value = false;

                    break;
                case 9:
                    //密码面板
                    for (int i = 0; i < tiaozhanTableParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhanTableParents_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    stoneController.loginPwd = string.Empty;
                    for (int i = 0; i < leitailogin.transform.GetChildCount(); i++)
                    {
                        leitailogin.transform.GetChild(i).gameObject.active = true;
                    }
                    break;
                // Result view for the round just played, built from stoneController.ownerChoice,
                // challengeChoice, betResult and betScore; the list buttons are destroyed and the
                // tiaozhaning children hidden first.
                case 10:
                    for (int i = 0; i < stoneController.buttonList.Count; i++)
                    {
                        Destroy(stoneController.buttonList[i]);
                    }
                    stoneController.buttonList.Clear();

                    for (int i = 0; i < tiaozhaningParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhaningParents_panel.transform.GetChild(i).gameObject.active = false;
                    }

                    // pos1 on the left takes the owner's pick and pos2 on the right the
                    // challenger's. Example: ownerChoice "1", challengeChoice "0" and betResult
                    // "1" put jiandao at (-1, 0.3, -3) and shitou2 at (1.3, 0.3, -3), show win,
                    // panel_VS, butBack and betscore, and hide lost, plane and the other four hand
                    // objects.
                    Vector3 pos1 = new Vector3(-1f, 0.3f, -3f);
                    Vector3 pos2 = new Vector3(1.3f, 0.3f, -3f);
                    for (int i = 0; i < jiesuan_panel.transform.GetChildCount(); i++)
                    {
                        GameObject temp = jiesuan_panel.transform.GetChild(i).gameObject;
                        // Each jiesuan child is matched by exact name; a name not tested here
                        // reaches the last branch and is shown.
                        if (temp.name == "result" || temp.name == "panel_VS1" || temp.name == "timeout")
                        {
                            temp.active = false;
                        }
                        else if (temp.name == "win")
                        {
                            if (stoneController.betResult == "1")
                            {
                                temp.active = true;
                            }
                            else
                            {
                                temp.active = false;
                            }
                        }
                        else if (temp.name == "lost")
                        {
                            if (stoneController.betResult == "0")
                            {
                                temp.active = true;
                            }
                            else
                            {
                                temp.active = false;
                            }
                        }
                        else if (temp.name == "plane")
                        {
                            if (stoneController.betResult == "2")
                            {
                                temp.active = true;
                            }
                            else
                            {
                                temp.active = false;
                            }
                        }
                        else if (temp.name == "panel_VS")
                        {
                            if (stoneController.betResult == "7")
                            {
                                temp.active = false;
                            }
                            else
                            {
                                temp.active = true;
                            }
                        }
                        else if (temp.name == "butBack")
                        {
                            if (stoneController.betResult == "7")
                            {
                                temp.active = false;
                            }
                            else
                            {
                                temp.active = true;
                            }
                        }
                        else if (temp.name == "shitou")
                        {
                            if (stoneController.ownerChoice == "0")
                            {
                                temp.active = true;
                                temp.transform.position = pos1;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "shitou2")
                        {
                            if (stoneController.challengeChoice == "0")
                            {
                                temp.active = true;
                                temp.transform.position = pos2;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "jiandao")
                        {
                            if (stoneController.ownerChoice == "1")
                            {
                                temp.active = true;
                                temp.transform.position = pos1;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "jiandao2")
                        {
                            if (stoneController.challengeChoice == "1")
                            {
                                temp.active = true;
                                temp.transform.position = pos2;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "bu")
                        {
                            if (stoneController.ownerChoice == "2")
                            {
                                temp.active = true;
                                temp.transform.position = pos1;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "bu2")
                        {
                            if (stoneController.challengeChoice == "2")
                            {
                                temp.active = true;
                                temp.transform.position = pos2;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "betscore")
                        {
                            if (stoneController.betResult == "2")
                            {
                                temp.active = false;
                            }
                            else
                            {
                                temp.active = true;
                                temp.GetComponent<SpriteText>().Text = stoneController.betScore;
                            }

                        }
                        else
                        {
                            temp.active = true;
                        }
                    }
                    break;
                // Replays a stored record instead of the live round: the listData row at
                // stoneController.listindex, set when a list button is pressed, must hold at least
                // nine columns, since columns 8, 6, 7 and 3 supply the owner's choice, the
                // challenger's choice, the result and the score.
                case 11:
                    for (int i = 0; i < tiaozhaningParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhaningParents_panel.transform.GetChild(i).gameObject.active = false;
                    }
                    for (int i = 0; i < tiaozhanTableParents_panel.transform.GetChildCount(); i++)
                    {
                        tiaozhanTableParents_panel.transform.GetChild(i).gameObject.active = false;
                    }

                    // Same left and right positions as case 10, with the owner on the left.
                    Vector3 pos3 = new Vector3(-1f, 0.3f, -3f);
                    Vector3 pos4 = new Vector3(1.3f, 0.3f, -3f);
                    int looklistindex = stoneController.listindex;//record looknumber
                    string ownerChoice = stoneController.listData[looklistindex][8];
                    string challengeChoice = stoneController.listData[looklistindex][6];
                    string betResult = stoneController.listData[looklistindex][7];
                    string betScore = stoneController.listData[looklistindex][3];
                    // Differences from case 10: win, lost and panel_VS are always hidden, result
                    // and betscore are hidden for result "2" or "3", timeout appears only for "3",
                    // and butBack and panel_VS1 are not tested, so they reach the last branch and
                    // are shown.
                    for (int i = 0; i < jiesuan_panel.transform.GetChildCount(); i++)
                    {
                        GameObject temp = jiesuan_panel.transform.GetChild(i).gameObject;
                        if (temp.name == "win" || temp.name == "lost" || temp.name == "panel_VS")
                        {
                            temp.active = false;
                        }
                        else if (temp.name == "shitou")
                        {
                            if (ownerChoice == "0")
                            {
                                temp.active = true;
                                temp.transform.position = pos3;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "shitou2")
                        {
                            if (challengeChoice == "0")
                            {
                                temp.active = true;
                                temp.transform.position = pos4;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "jiandao")
                        {
                            if (ownerChoice == "1")
                            {
                                temp.active = true;
                                temp.transform.position = pos3;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "jiandao2")
                        {
                            if (challengeChoice == "1")
                            {
                                temp.active = true;
                                temp.transform.position = pos4;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "bu")
                        {
                            if (ownerChoice == "2")
                            {
                                temp.active = true;
                                temp.transform.position = pos3;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "bu2")
                        {
                            if (challengeChoice == "2")
                            {
                                temp.active = true;
                                temp.transform.position = pos4;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "plane")
                        {
                            if (betResult == "2")
                            {
                                temp.active = true;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else if (temp.name == "betscore")
                        {
                            print(betScore + ":" + betResult);
                            if ((betResult == "2") || (betResult == "3"))
                            {
                                temp.active = false;
                            }
                            else
                            {
                                temp.active = true;
                                temp.GetComponent<SpriteText>().Text = betScore;
                            }

                        }
                        else if (temp.name == "result")
                        {
                            if ((betResult == "2") || (betResult == "3"))
                            {
                                temp.active = false;
                            }
                            else
                            {
                                temp.active = true;
                            }

                        }
                        else if (temp.name == "timeout")
                        {
                            if (betResult == "3")
                            {
                                temp.active = true;
                            }
                            else
                            {
                                temp.active = false;
                            }

                        }
                        else
                        {
                            temp.active = true;
                        }
                    }
                    break;
            }



            // Cleared after the switch so each request is handled in one frame only; a new request
            // needs the flag raised again.
            changePanel = false;
        }
    }

    /// <summary>
    /// Shows the listGameObject entry whose name equals str and hides every other entry, giving
    /// each entry's children and grandchildren the same state; deeper descendants are left as they
    /// are. If no entry has that name, all nine are hidden.
    /// </summary>
    void gameChose(string str)
    {
        for (int i = 0; i < listGameObject.Count; i++)
        {
            if (listGameObject[i].name != str)
            {
                listGameObject[i].active = false;
                foreach (Transform temp in listGameObject[i].transform)
                {

                    if (temp.GetChildCount() > 0)
                    {
                        foreach (Transform temp2 in temp.transform)
                        {
                            temp2.gameObject.active = false;
                        }
                        temp.gameObject.active = false;
                    }
                    else
                    {
                        temp.gameObject.active = false;
                    }

                }
            }
            else if (listGameObject[i].name == str)
            {
                listGameObject[i].active = true;
                foreach (Transform temp in listGameObject[i].transform)
                {

                    if (temp.GetChildCount() > 0)
                    {
                        foreach (Transform temp2 in temp.transform)
                        {
                            temp2.gameObject.active = true;
                        }
                        temp.gameObject.active = true;
                    }
                    else
                    {
                        temp.gameObject.active = true;
                    }

                }
            }
        }
    }

}
