// Stand-in for NGUI's UICamera: the touch and mouse state and the event routing (Notify) the game relies on.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public float clickTime;
        public float startTime;
    }

    // The touch or mouse button of the event being sent; -1 is the left mouse button.
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -1;

    // Receives the events that hit no widget.
    public static GameObject fallThrough;

    // Receives a copy of every event.
    public static GameObject genericEventHandler;


    // A press farther than this (in pixels) from its start is a drag, not a click.
    public static float clickThreshold = 10f;

    static GameObject mSelected;
    static bool mInEvent;
    static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value)
            {
                return;
            }
            GameObject old = mSelected;
            mSelected = value;
            Notify(old, "OnSelect", false);
            Notify(value, "OnSelect", true);
        }
    }

    public static MouseOrTouch GetTouch(int id)
    {
        MouseOrTouch touch;
        if (!mTouches.TryGetValue(id, out touch))
        {
            touch = new MouseOrTouch();
            mTouches.Add(id, touch);
        }
        return touch;
    }

    // The touch with that id, or null while that finger is not down.
    public static MouseOrTouch TryGetTouch(int id)
    {
        MouseOrTouch touch;
        mTouches.TryGetValue(id, out touch);
        return touch;
    }

    public static void RemoveTouch(int id)
    {
        mTouches.Remove(id);
    }

    // Sends the message to the object's components, then to the generic event handler. Outside a
    // press (when the host sends an event directly) the mouse is taken as pressing the object.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null)
        {
            return;
        }
        bool direct = !mInEvent;
        if (direct)
        {
            currentTouchID = -1;
            currentTouch = GetTouch(-1);
            currentTouch.current = go;
            currentTouch.pressed = go;
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (genericEventHandler != null && genericEventHandler != go)
        {
            genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        if (direct)
        {
            currentTouch.pressed = null;
        }
    }

    // The host's hand: a finger (id >= 0) or the mouse (-1) goes down on go; null is the world,
    // which is the fall-through object.
    public static void Press(int id, GameObject go, Vector2 pos)
    {
        if (go == null)
        {
            go = fallThrough;
        }
        MouseOrTouch touch = GetTouch(id);
        touch.pos = pos;
        touch.delta = Vector2.zero;
        touch.totalDelta = Vector2.zero;
        touch.current = go;
        touch.pressed = go;
        touch.startTime = Time.time;
        currentTouchID = id;
        currentTouch = touch;
        mInEvent = true;
        selectedObject = go;
        Notify(go, "OnPress", true);
        mInEvent = false;
    }

    // Moves a pressed finger or the mouse over another object (null: the world); the pressed object gets OnDrag.
    public static void Move(int id, GameObject over, Vector2 pos)
    {
        MouseOrTouch touch = TryGetTouch(id);
        if (touch == null)
        {
            return;
        }
        touch.delta = pos - touch.pos;
        touch.totalDelta += touch.delta;
        touch.pos = pos;
        touch.current = (over != null) ? over : fallThrough;
        currentTouchID = id;
        currentTouch = touch;
        mInEvent = true;
        Notify(touch.pressed, "OnDrag", touch.delta);
        mInEvent = false;
    }

    // Lifts the finger or mouse: OnPress(false), then OnClick over the pressed object, or OnDrop on
    // the object it was dragged to.
    public static void Release(int id)
    {
        MouseOrTouch touch = TryGetTouch(id);
        if (touch == null)
        {
            return;
        }
        currentTouchID = id;
        currentTouch = touch;
        GameObject pressed = touch.pressed;
        mInEvent = true;
        Notify(pressed, "OnPress", false);
        if (touch.current == pressed)
        {
            if (touch.totalDelta.sqrMagnitude < clickThreshold * clickThreshold)
            {
                touch.clickTime = Time.time;
                Notify(pressed, "OnClick", null);
            }
        }
        else
        {
            Notify(touch.current, "OnDrop", pressed);
        }
        mInEvent = false;
        touch.pressed = null;
        if (id >= 0)
        {
            RemoveTouch(id);
        }
    }

    // A left-button click on go: press and release.
    public static void Click(GameObject go)
    {
        Press(-1, go, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        Release(-1);
    }
}
