// Stand-in for NGUI's UIPopupList: a choice among items; a click opens the items as child buttons, a click on one selects it.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public delegate void OnSelectionChange(string item);

    // The list whose change is being reported.
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public UILabel textLabel;
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";
    public OnSelectionChange onSelectionChange;

    string mSelectedItem;
    GameObject mPopup;

    // Setting a new value shows it on textLabel and reports it to onSelectionChange and to
    // functionName on eventReceiver.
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
            if (textLabel != null)
            {
                textLabel.text = value;
            }
            current = this;
            if (onSelectionChange != null)
            {
                onSelectionChange(value);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
            }
            current = null;
        }
    }

    public bool isOpen
    {
        get { return mPopup != null; }
    }

    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
        {
            selection = items[0];
        }
    }

    // Opens the popup, a child "Popup" holding one button per item named after it; a second click closes it.
    void OnClick()
    {
        if (mPopup != null)
        {
            Close();
            return;
        }
        mPopup = new GameObject("Popup");
        mPopup.transform.parent = transform;
        mPopup.transform.localPosition = Vector3.zero;
        for (int i = 0; i < items.Count; i++)
        {
            GameObject go = new GameObject(items[i]);
            go.transform.parent = mPopup.transform;
            go.transform.localPosition = new Vector3(0f, -(i + 1), 0f);
            go.AddComponent<UILabel>().text = items[i];
            UIButtonMessage button = go.AddComponent<UIButtonMessage>();
            button.target = gameObject;
            button.functionName = "OnItemPicked";
        }
    }

    void OnItemPicked(GameObject item)
    {
        selection = item.GetComponent<UILabel>().text;
        Close();
    }

    void Close()
    {
        Destroy(mPopup);
        mPopup = null;
    }
}
