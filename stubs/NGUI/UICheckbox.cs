// Stand-in for NGUI's UICheckbox: a toggle (a radio button when it has a radioButtonRoot) that reports its state changes.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;

    bool mChecked = true;
    bool mStarted = false;

    public bool isChecked
    {
        get { return mStarted ? mChecked : startsChecked; }
        set
        {
            // A radio button cannot be turned off by hand.
            if (radioButtonRoot == null || value || !mStarted)
            {
                Set(value);
            }
        }
    }

    void Start()
    {
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick()
    {
        if (enabled)
        {
            isChecked = !isChecked;
        }
    }

    // Before Start only the starting state is kept; after it, a change unchecks the rest of the
    // radio group and is reported to onStateChange and to functionName on eventReceiver.
    void Set(bool state)
    {
        if (!mStarted)
        {
            startsChecked = state;
            return;
        }
        if (mChecked == state)
        {
            return;
        }
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
            {
                if (cb != this && cb.radioButtonRoot == radioButtonRoot)
                {
                    cb.Set(false);
                }
            }
        }
        mChecked = state;
        if (onStateChange != null)
        {
            onStateChange(state);
        }
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
        }
    }
}
