// Stand-in for the MOGA game-controller SDK: one controller, not connected unless the host connects one, with its key codes.
using System.Collections.Generic;
using UnityEngine;

public static class MogaController
{
    public const int AXIS_X = 0;
    public const int AXIS_Y = 1;
    public const int AXIS_Z = 2;
    public const int AXIS_RZ = 3;

    static bool mConnected;
    static int mVersion;
    static Dictionary<int, int> mKeysDown = new Dictionary<int, int>();
    static float[] mAxes = new float[4];

    public static bool connected
    {
        get { return mConnected; }
    }

    // 0 for the pocket model, 1 for the pro model.
    public static int version
    {
        get { return mVersion; }
    }

    // The host's hand: plugs a controller of that version in.
    public static void Connect(int version)
    {
        mVersion = version;
        mConnected = true;
    }

    // The host's hand: unplugs it; its keys and sticks go back to rest.
    public static void Disconnect()
    {
        mConnected = false;
        mKeysDown.Clear();
        mAxes = new float[4];
    }

    // The host's hand: holds or releases a key (KeyEvent codes).
    public static void SetKey(int keyCode, bool down)
    {
        if (!mConnected)
        {
            return;
        }
        if (!down)
        {
            mKeysDown.Remove(keyCode);
        }
        else if (!mKeysDown.ContainsKey(keyCode))
        {
            mKeysDown[keyCode] = Time.frameCount;
        }
    }

    // The host's hand: moves a stick along an axis (X/Y left, Z/RZ right), -1..1.
    public static void SetAxis(int axis, float value)
    {
        if (mConnected)
        {
            mAxes[axis] = Mathf.Clamp(value, -1f, 1f);
        }
    }

    public static bool GetKey(int keyCode)
    {
        return mKeysDown.ContainsKey(keyCode);
    }

    // Whether the key went down this frame.
    public static bool GetKeyDown(int keyCode)
    {
        int frame;
        return mKeysDown.TryGetValue(keyCode, out frame) && frame == Time.frameCount;
    }

    public static float GetAxis(int axis)
    {
        return mAxes[axis];
    }
}

// The controller's key codes.
public static class KeyEvent
{
    public const int KEYCODE_DPAD_UP = 19;
    public const int KEYCODE_DPAD_DOWN = 20;
    public const int KEYCODE_DPAD_LEFT = 21;
    public const int KEYCODE_DPAD_RIGHT = 22;
    public const int KEYCODE_BUTTON_A = 96;
    public const int KEYCODE_BUTTON_R1 = 103;
    public const int KEYCODE_BUTTON_R2 = 105;
}
