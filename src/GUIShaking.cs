using UnityEngine;

/// <summary>
/// Shakes its object (the HUD) around its rest position while shake is set; PlayerHealth turns
/// it on for a second when the player is hurt. Disabling puts the object back.
/// </summary>
public class GUIShaking : MonoBehaviour
{
    public bool shake;
    public float amount = 5f;

    Vector3 rest;
    bool moved;

    void Update()
    {
        if (!shake)
        {
            Restore();
            return;
        }
        if (!moved)
        {
            rest = transform.localPosition;
            moved = true;
        }
        transform.localPosition = rest + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f);
    }

    void OnDisable()
    {
        Restore();
    }

    void Restore()
    {
        if (moved)
        {
            transform.localPosition = rest;
            moved = false;
        }
    }
}
