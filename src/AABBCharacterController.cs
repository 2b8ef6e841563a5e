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

    const float Skin = 0.001f;

    public CollisionFlags Move(Vector3 motion)
    {
        if (terrain == null)
        {
            terrain = GameObject.FindWithTag("Terrain").GetComponent<TerrainLoader>();
        }
        Vector3 start = transform.position + center;
        float[] c = { start.x, start.y, start.z };
        float[] half = { size.x / 2, size.y / 2, size.z / 2 };
        float[] move = { motion.x, motion.y, motion.z };
        CollisionFlags flags = CollisionFlags.None;

        foreach (int axis in new int[] { 1, 0, 2 })
        {
            float left = move[axis];
            while (left != 0)
            {
                // Steps of at most half a block, so a fast item cannot pass through a block.
                float step = Mathf.Clamp(left, -0.5f, 0.5f);
                left -= step;
                c[axis] += step;
                int cell;
                if (!Blocked(c, half, axis, step, out cell))
                {
                    continue;
                }
                c[axis] = step > 0 ? cell - half[axis] - Skin : cell + 1 + half[axis] + Skin;
                flags |= axis != 1 ? CollisionFlags.Sides : step > 0 ? CollisionFlags.Above : CollisionFlags.Below;
                break;
            }
        }

        transform.position += new Vector3(c[0], c[1], c[2]) - start;
        return flags;
    }

    // Whether a solid block touches the box's leading face along axis; cell is its coordinate there.
    bool Blocked(float[] c, float[] half, int axis, float step, out int cell)
    {
        int[] lo = new int[3], hi = new int[3];
        for (int i = 0; i < 3; i++)
        {
            lo[i] = Mathf.FloorToInt(c[i] - half[i] + Skin);
            hi[i] = Mathf.FloorToInt(c[i] + half[i] - Skin);
        }
        cell = step > 0 ? hi[axis] : lo[axis];
        lo[axis] = hi[axis] = cell;
        for (int x = lo[0]; x <= hi[0]; x++)
            for (int y = lo[1]; y <= hi[1]; y++)
                for (int z = lo[2]; z <= hi[2]; z++)
                    if (terrain.world[x, y, z].IsSolid)
                        return true;
        return false;
    }
}
