using UnityEngine;

/// <summary>
/// The game's switches, on the object "InventoryScript" tagged "Settings". The settings panel's
/// BoolPreference objects send the saved values to the receivers below.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public bool enableSound = true;
    public bool enableBackSound = true;
    public bool enableDigParticles = true;

    public static bool SplitTouchControls = false;

    void SetSound(bool v)
    {
        enableSound = v;
    }

    void SetBackSound(bool v)
    {
        enableBackSound = v;
    }

    void SetDigParticles(bool v)
    {
        enableDigParticles = v;
    }
}
