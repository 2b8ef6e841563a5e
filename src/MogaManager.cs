using UnityEngine;

/// <summary>
/// The game's face of the MOGA controller: reports connects and disconnects and reads the sticks and keys.
/// </summary>
public class MogaManager : MonoBehaviour
{
    // The left stick is X/Y, the right stick Z/RZ.
    public enum Axis
    {
        AXIS_X = MogaController.AXIS_X,
        AXIS_Y = MogaController.AXIS_Y,
        AXIS_Z = MogaController.AXIS_Z,
        AXIS_RZ = MogaController.AXIS_RZ
    }

    public delegate void MogaConnectedDelegate(int version);
    public delegate void MogaDisconnectedDelegate();

    public event MogaConnectedDelegate MogaConnected;
    public event MogaDisconnectedDelegate MogaDisconnected;

    static MogaManager instance;
    bool wasConnected;

    public static bool isMogaConnected
    {
        get { return MogaController.connected; }
    }

    public static MogaManager getInstance()
    {
        return instance;
    }

    /// <summary>
    /// 0 for the pocket model, 1 for the pro model.
    /// </summary>
    public int version
    {
        get { return MogaController.version; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Polls the controller and raises MogaConnected or MogaDisconnected on a change.
    /// </summary>
    void Update()
    {
        bool connected = MogaController.connected;
        if (connected == wasConnected)
        {
            return;
        }
        wasConnected = connected;
        if (connected && MogaConnected != null)
        {
            MogaConnected(MogaController.version);
        }
        else if (!connected && MogaDisconnected != null)
        {
            MogaDisconnected();
        }
    }

    public float GetAxis(Axis axis)
    {
        return MogaController.GetAxis((int)axis);
    }

    public bool GetButton(int keyCode)
    {
        return GetButton(keyCode, false);
    }

    /// <summary>
    /// Whether the key is held, or with onlyDown whether it went down this frame.
    /// </summary>
    public bool GetButton(int keyCode, bool onlyDown)
    {
        return onlyDown ? MogaController.GetKeyDown(keyCode) : MogaController.GetKey(keyCode);
    }
}

/// <summary>
/// The controller keys the game reads by name.
/// </summary>
public static class MogaKeyCode
{
    public const int DPAD_UP = KeyEvent.KEYCODE_DPAD_UP;
    public const int DPAD_DOWN = KeyEvent.KEYCODE_DPAD_DOWN;
    public const int DPAD_LEFT = KeyEvent.KEYCODE_DPAD_LEFT;
    public const int DPAD_RIGHT = KeyEvent.KEYCODE_DPAD_RIGHT;
}
