// Stand-in for NGUI's UIDraggablePanel: a scroll panel that can go back to where it started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    Vector3 mStartPosition;
    bool mStarted;

    // The first call records the panel's place; later calls (the game's, on re-showing text) scroll back to it.
    public void Start()
    {
        if (!mStarted)
        {
            mStartPosition = transform.localPosition;
            mStarted = true;
        }
        else
        {
            transform.localPosition = mStartPosition;
        }
    }
}
