// Stand-in for NGUI's UISlider: a 0..1 value shown by the width of its foreground.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    public Transform foreground;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public OnValueChange onValueChange;

    float mValue = 1f;
    Vector3 mFullScale;
    bool mMeasured;

    public float sliderValue
    {
        get { return mValue; }
        set
        {
            value = Mathf.Clamp01(value);
            if (mValue == value)
            {
                return;
            }
            mValue = value;
            if (foreground != null)
            {
                if (!mMeasured)
                {
                    mFullScale = foreground.localScale;
                    mMeasured = true;
                }
                foreground.localScale = new Vector3(mFullScale.x * value, mFullScale.y, mFullScale.z);
            }
            if (onValueChange != null)
            {
                onValueChange(value);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
