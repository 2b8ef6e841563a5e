using UnityEngine;

/// <summary>
/// Breathing, on the player: each second the breath stat changes by airBreathAdj, and by
/// liquidBreathAdj too while the head is under water (negative: the player runs out of air).
/// With no breath left under water the player takes drownDamage each second. The diving suit
/// (SubmarineTool) swaps both rates while its pump runs.
/// </summary>
public class Breathe : MonoBehaviour
{
    public CharStat breath;
    public CharacterMotor motor;
    public PlayerHealth health;

    public float airBreathAdj = 10f;
    public float liquidBreathAdj = -15f;
    const float drownDamage = 5f;

    float time;

    void Update()
    {
        time += Time.deltaTime;
        if (time < 1f)
        {
            return;
        }
        time -= 1f;

        bool underWater = motor.swimming.headUnderwater;
        breath.Value += airBreathAdj + (underWater ? liquidBreathAdj : 0f);

        if (underWater && breath.Value <= 0f)
        {
            health.GetAttacked(-drownDamage, false);
        }
    }
}
