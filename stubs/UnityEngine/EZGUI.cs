// Stand-in for EZ GUI's four controls (not EZ GUI's code): plain state, a SpriteText prints its text when it changes.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool controlIsEnabled = true;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke;
}

public class UISlider : MonoBehaviour
{
    public float Value;
}

public class UIRadioBtn : MonoBehaviour
{
    public bool Value;
}

public class SpriteText : MonoBehaviour
{
    private string text;
    public string Text
    {
        get { return text; }
        set
        {
            if (value != text) Engine.Print(gameObject.name + ": " + value);
            text = value;
        }
    }
}
