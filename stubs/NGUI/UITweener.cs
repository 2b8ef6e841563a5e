// Stand-in for NGUI's tweens (UITweener, TweenColor, TweenPosition) and UIButtonTween: linear, time-based, played forward or back.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay = 0f;
    public float duration = 1f;

    float mFactor = 0f;
    float mDirection = 0f;
    float mStartTime;

    // Plays toward "to" (forward) or back toward "from", after delay.
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        mStartTime = Time.time + delay;
        enabled = true;
    }

    // Plays back when it has left "from", forward otherwise.
    public void Toggle()
    {
        Play(mFactor <= 0f);
    }

    // An enabled tween that was never played plays forward.
    void Update()
    {
        if (mDirection == 0f)
        {
            Play(true);
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        float step = (duration > 0f) ? Time.deltaTime / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + step * mDirection);
        OnUpdate(mFactor);
        if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
        {
            enabled = false;
        }
    }

    // Applies the value at factor (0 at "from", 1 at "to").
    protected abstract void OnUpdate(float factor);
}

// Tweens the colour of the widget on its object.
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = Color.Lerp(from, to, factor);
        }
    }
}

// Tweens its object's local position.
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class UIButtonTween : MonoBehaviour
{
    public bool includeChildren = false;

    // Each click turns the object's tweens around (public: the game calls it too).
    public void OnClick()
    {
        UITweener[] tweens = includeChildren ? GetComponentsInChildren<UITweener>(true) : GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            tween.Toggle();
        }
    }
}
