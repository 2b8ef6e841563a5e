/*
 * Tilts the object about its local z axis once at start, by a random angle in degrees between min
 * and max.
 */
using Blocksters.Terrain;
using UnityEngine;

public class RandomRotation : MonoBehaviour
{
    public float min = -10;
    public float max = 10;

    private void Start()
    {
        float z = Random.Range(min, max);
        gameObject.transform.localRotation = Quaternion.Euler(0, 0, z);
    }
}
