// Stand-in for NGUI's UIPopupList: a choice whose new selection is reported to functionName on eventReceiver.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";

    string mSelectedItem;

    public string selection
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
            {
                return;
            }
            mSelectedItem = value;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
