using UnityEngine;

/// <summary>
/// Health of a mob, pet or NPC. Damage arrives as a negative adjustment; an attack makes the
/// creature angry (an angry NPC fights back and takes no clicks). Its trees read curHealth and
/// run the death once it reaches 0; NotifyDeath marks it dead, so no one targets it any more.
/// </summary>
public class Health : MonoBehaviour
{
    public float maxHealth = 100f;
    public float curHealth = 100f;
    public bool angry = false;
    public bool dead = false;

    public void Attacked(float adj, bool mob)
    {
        if (adj < 0)
            angry = true;
        AddjustCurrentHealth(adj);
    }

    public void AddjustCurrentHealth(float adj)
    {
        curHealth = Mathf.Clamp(curHealth + adj, 0, maxHealth);
    }

    // As sent by SendMessage with an int (BehaviourController kills its spawned children so).
    public void AddjustCurrentHealth(int adj)
    {
        AddjustCurrentHealth((float)adj);
    }

    // Summoner's dismiss sends "Destroy" to the pet: it goes.
    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void NotifyDeath()
    {
        dead = true;
    }
}
