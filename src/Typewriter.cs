/*
 * Reveals a label's text one character at a time whenever the object is enabled. A coroutine that
 * runs every updateFrequency seconds wraps the text once, then appends the next character whenever
 * the per-character delay has passed. Typing clears the cached label and offset, so the next pass
 * starts over with the label's current text.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class Typewriter : MonoBehaviour
{
    public float updateFrequency = 0.05f;
    public int charsPerSecond = 40;
    public bool quest;
    public UIDraggablePanel drag;

    private UILabel mLabel;
    private string mText;
    private int mOffset = 0;
    private float mNextChar = 0;

    IEnumerator TypeWrite()
    {
        for (; ; )
        {
            if (mLabel == null) 
            { 
                mLabel = GetComponent<UILabel>(); 
                // The text is wrapped once against the label's line width, divided by its x scale,
                // and this wrapped copy is what gets revealed.
                mText = mLabel.font.WrapText(mLabel.text, mLabel.lineWidth / mLabel.cachedTransform.localScale.x, 1, true);
            }

            if (mOffset < mText.Length && mNextChar <= Time.time)
            {
                charsPerSecond = Mathf.Max(1, charsPerSecond);

                // Delay = the number of seconds it takes to type in 1 character
                float delay = 1f / charsPerSecond;

                // If the current character is a punctuation character, slow down
                char c = mText[mOffset];
                // At 40 characters per second a plain character waits 0.025 s and a period,
                // newline, exclamation or question mark waits 0.1 s. The 0.05 s poll adds at most
                // one character per poll.
                if (c == '.' || c == '\n' || c == '!' || c == '?') delay *= 4f;
                mNextChar = Time.time + delay;
                // Advance the offset by 1 character
                mLabel.text = mText.Substring(0, ++mOffset);
            }

            if (mOffset >= mText.Length) StopCoroutine("TypeWrite");

            yield return new WaitForSeconds(updateFrequency);
        }
    }

    void OnEnable ()
    {
        drag.Start();
        StartCoroutine("TypeWrite");
    }

    void Typing ()
    {
        // Clearing mLabel makes the next TypeWrite pass reread and rewrap the label text, starting
        // from offset zero.
        mLabel = null;
        mOffset = 0;
    }
}
