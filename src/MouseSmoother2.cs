using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Smooths look input: each delta is averaged with the deltas of the last smoothTime seconds, so a
/// jerky mouse or finger turns the view evenly. Reset forgets them.
/// </summary>
[System.Serializable]
public class MouseSmoother2
{
    const float smoothTime = 0.1f;

    List<Vector2> deltas = new List<Vector2>();
    List<float> times = new List<float>();
    float total;

    public void Reset()
    {
        deltas.Clear();
        times.Clear();
        total = 0f;
    }

    public Vector2 UpdateMouseLook(Vector2 delta, float deltaTime)
    {
        deltas.Add(delta);
        times.Add(deltaTime);
        total += deltaTime;
        while (deltas.Count > 1 && total - times[0] >= smoothTime)
        {
            total -= times[0];
            deltas.RemoveAt(0);
            times.RemoveAt(0);
        }

        Vector2 sum = Vector2.zero;
        foreach (Vector2 d in deltas)
        {
            sum += d;
        }
        return sum / deltas.Count;
    }
}
