/*
 * Each frame, floors the object's position to find the world block it occupies. When that block
 * changes, it stores the new one and raises EnterBlock with it.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class TerrainNavigator : MonoBehaviour
{
    public event BlockEnterDelegate EnterBlock;
    public delegate void BlockEnterDelegate(Block block);

    public Block block;
    public TerrainLoader terrain;

    private Transform tr;

    void Start()
    {
        tr = transform;
    }

    void Update()
    {
        Block others = terrain.world[Mathf.FloorToInt(tr.position.x), Mathf.FloorToInt(tr.position.y), Mathf.FloorToInt(tr.position.z)];
        if (others != block)
        {
            block = others;
            // The event is null when nothing has subscribed, so it is only raised when there is a
            // listener.
            if (EnterBlock != null)
            {
                EnterBlock(others);
            }
        }
    }
}
