using UnityEngine;

/// <summary>
/// The mob manager, on the object tagged "MOBManager": the kinds of mob the world knows (a spawner
/// block's data indexes mobs; resource is the mob's prefab path under Resources), and the nearest
/// live mob of a kind, found by its tag ("Animal", "Enemy", "NPC").
/// </summary>
public class MOBManagement : MonoBehaviour
{
    [System.Serializable]
    public class Mob
    {
        public string resource;
    }

    public Mob[] mobs = new Mob[0];

    public GameObject closestAnimalMob(Vector3 position)
    {
        return Closest("Animal", position);
    }

    public GameObject closestEnemyMob(Vector3 position)
    {
        return Closest("Enemy", position);
    }

    public GameObject closestNPCMob(Vector3 position)
    {
        return Closest("NPC", position);
    }

    // Null when no live mob carries the tag.
    GameObject Closest(string tag, Vector3 position)
    {
        GameObject closest = null;
        float best = float.MaxValue;
        foreach (GameObject mob in GameObject.FindGameObjectsWithTag(tag))
        {
            Health health = mob.GetComponent<Health>();
            if (health != null && health.dead)
                continue;
            float distance = (mob.transform.position - position).sqrMagnitude;
            if (distance < best)
            {
                best = distance;
                closest = mob;
            }
        }
        return closest;
    }
}
