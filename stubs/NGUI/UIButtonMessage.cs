// Stand-in for NGUI's UIButtonMessage: a button that sends functionName to its target (its own object when none) on a click.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // The message carries the button's object; receivers without a parameter get it too.
    void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            ((target != null) ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
