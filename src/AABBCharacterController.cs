using Blocksters.Terrain.chunk;
using UnityEngine;

/// <summary>
/// A small box body for dropped items: a move is clipped against the world's solid blocks, one
/// axis at a time (vertical first), and reports which sides it hit.
/// </summary>
public class AABBCharacterController : MonoBehaviour
{
    public Vector3 center = Vector3.zero;
    public Vector3 size = new Vector3(0.25f, 0.25f, 0.25f);
    public TerrainLoader terrain;

    public CollisionFlags Move(Vector3 motion)
    {
        if (terrain == null)
        {
            terrain = GameObject.FindWithTag("Terrain").GetComponent<TerrainLoader>();
        }
        Vector3 start = transform.position + center;
        Vector3 end = start;
        CollisionFlags flags = TerrainCharacterController.Sweep(terrain.world, ref end, size / 2, motion, null);
        transform.position += end - start;
        return flags;
    }
}
