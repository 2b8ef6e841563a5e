using UnityEngine;

/// <summary>
/// One option of a radio group: when its checkbox (whose eventReceiver is this object) turns on,
/// sends functionName with value to eventReceiver.
/// </summary>
public class UIRadioEvent : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName;
    public string value;

    void OnActivate(bool isChecked)
    {
        if (isChecked)
        {
            eventReceiver.SendMessage(functionName, value);
        }
    }
}
