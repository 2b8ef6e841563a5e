// Stand-in for NGUI's UISlider: a 0..1 value shown by the width of its foreground; a press or a drag sets it from
// where the pointer is along the foreground's full width.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public Transform foreground;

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
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            UpdateDrag();
        }
    }

    void OnDrag(Vector2 delta)
    {
        UpdateDrag();
    }

    // The pointer's screen position is taken in the slider's space (one unit a pixel, as under a pixel-perfect UI root).
    void UpdateDrag()
    {
        if (foreground == null || UICamera.currentTouch == null)
        {
            return;
        }
        Vector3 local = transform.InverseTransformPoint(new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0f));
        sliderValue = (local.x - foreground.localPosition.x) / (mMeasured ? mFullScale.x : foreground.localScale.x);
    }
}
