/*
 * Handles a press on one row button of a paged list: it selects the matching
 * stoneController.listData row, destroys all row buttons and asks chose_panel for the next panel
 * according to type.
 */
using UnityEngine;

public class button_controller : MonoBehaviour
{
    public int type;
    public int index;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnPress()
    {
        print("type:" + type + " index:" + index + "|" + Time.time);

        // Ten rows per page, so page 2 and index 3 give row 23. For type 1, column 4 picks panel 9
        // or 8; any other value changes no panel, though the buttons are already gone.
        stoneController.listindex = stoneController.currentPage * 10 + index;
        stoneController.loginId = stoneController.listData[stoneController.listindex][0];
        for (int i = 0; i < stoneController.buttonList.Count; i++)
        {
            Destroy(stoneController.buttonList[i]);
        }
        stoneController.buttonList.Clear();


        if (type == 1)
        {
            print("ggg:" + stoneController.listData[stoneController.listindex][4] + Time.time);
            if (stoneController.listData[stoneController.listindex][4] == "需要")
            {
                chose_panel.panelID = 9;
                chose_panel.changePanel = true;
            }
            else if (stoneController.listData[stoneController.listindex][4] == "不需要")
            {
                stoneController.choice = 0;
                chose_panel.panelID = 8;
                chose_panel.changePanel = true;
            }
        }
        else if (type == 2)
        {
            chose_panel.panelID = 11;
            chose_panel.changePanel = true;
        }
    }
}
