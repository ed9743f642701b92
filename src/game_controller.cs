using UnityEngine;
using System.Collections.Generic;

public class game_controller : MonoBehaviour
{
    public static int grid;
    public static int level;
    public static float[] brickArray;
    public static float scoreEachType;
    public static SpriteText ST_scoreeachtype;
    public static bool isFreshMan;
    public static int freshManBonus;
    public static string lastTotalScore;
    public static string lastTodayScore;
    public static string lastSlotScore;
    public static string currentTotalScore;
    public static string currentTodayScore;
    public static string[] itemId;
    public static string[] itemPrices;
    public static string[] itemAmount;
    public static string[] missionFlag = { "0", "0", "0", "0", "0", "0", "0", "0" };
    public static string[] doneMissionNum = { "0", "0", "0", "0", "0", "0", "0", "0" };
    public static string[] totalMissionNum = { "0", "0", "0", "0", "0", "0", "0", "0" };
    public static string loudOldspeakerStr = string.Empty;
    public static string loudspeakerStr = string.Empty;
    public static string loudSystemMessageStr = string.Empty;
    public static List<string> strLabaList = new List<string>();
    public static List<string> strSystemMessageList = new List<string>();

    public GameObject[] pieces;

    public static void DisableButton() { }
    public static void EnableButton() { }
    public static void UpdatePlayerItemNum() { }
}
