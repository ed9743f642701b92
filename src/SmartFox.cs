/*
 * Keeps one SmartFoxClient in a static field so all scripts share it; initialized reports whether
 * it is set.
 */
using UnityEngine;
using SmartFoxClientAPI;

public class SmartFox : MonoBehaviour
{

    private static SmartFoxClient smartFox;

    public static SmartFoxClient Connection
    {
        get { return smartFox; }
        set { smartFox = value; }
    }
    public static bool initialized
    {
        get { return smartFox != null; }
    }

}
