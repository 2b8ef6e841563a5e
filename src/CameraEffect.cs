using UnityEngine;

/// <summary>
/// The player camera's effects: CameraBobbling's head bob, springs and shakes, plus a position
/// offset that can be changed at run time (the boat's seat) and earthquakes.
/// </summary>
public class CameraEffect : CameraBobbling
{
    public float m_EarthQuakeTime;
    Vector2 m_EarthQuakeMagnitude;

    public bool isEarthQuakeActive
    {
        get { return m_EarthQuakeTime > 0f; }
    }

    /// <summary>
    /// Applies a changed PositionOffset: the position spring now rests there.
    /// </summary>
    public void RefreshSettings()
    {
        if (m_PositionSpring != null)
        {
            m_PositionSpring.RestState = PositionOffset;
        }
    }

    /// <summary>
    /// Shakes the camera for duration seconds, up to x sideways and y up and down.
    /// </summary>
    public void DoEarthQuake(float x, float y, float duration)
    {
        m_EarthQuakeMagnitude = new Vector2(x, y);
        m_EarthQuakeTime = duration;
    }

    void LateUpdate()
    {
        if (!isEarthQuakeActive)
        {
            return;
        }
        m_EarthQuakeTime = Mathf.Max(0f, m_EarthQuakeTime - Time.deltaTime);

        // The quake dies down over its last second.
        float strength = Mathf.Min(1f, m_EarthQuakeTime);
        if (m_PositionSpring != null)
        {
            AddForce(Random.Range(-m_EarthQuakeMagnitude.x, m_EarthQuakeMagnitude.x) * strength,
                     Random.Range(-m_EarthQuakeMagnitude.y, m_EarthQuakeMagnitude.y) * strength, 0f);
        }
    }
}
