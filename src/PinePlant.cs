/*
 * Grows a pine tree into the voxel world from this object's position, one horizontal layer at a
 * time. Start finds the world through the object tagged "Terrain", picks a height and launches
 * GrowCheck. GrowCheck polls the block under the plant each second and starts or stops the Growing
 * coroutine. Growing writes bark and leaf layers upward at growEvery intervals, then destroys the
 * object. The two coroutines share the step and growing fields.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using System.Collections;
using System;
using System.Collections.Generic;

public class PinePlant : MonoBehaviour
{
    // Transform of GameObject
    private Transform tr;

    /// <summary>
    /// Index of the next layer to build. It is a field, so progress survives Growing being stopped
    /// and restarted.
    /// </summary>
    private int step;

    private TerrainLoader terrain;
    private IWorld world;
    private BlockType type;
    bool canGrow;
    bool growing;

    public float growEvery;

    private int height;
    private int radius;
    private int radius2;

    public void Start()
    {
        tr = gameObject.transform;
        terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
        world = terrain.world;
        // The integer overload excludes the maximum, so the trunk height is 10 to 13.
        height = UnityEngine.Random.Range(10, 14);

        growing = false;

        StartCoroutine(GrowCheck());
    }
    IEnumerator<YieldInstruction> GrowCheck()
    {
        yield return new WaitForSeconds(2);
        while (true)
        {
            int x = Mathf.FloorToInt(tr.position.x);
            int y = Mathf.FloorToInt(tr.position.y);
            int z = Mathf.FloorToInt(tr.position.z);

            type = world[x, y, z].type;
            // Growth is paused while the block at the plant's position reads as "Unknown".
            canGrow = (type.name != "Unknown");
            // The growing flag keeps a second Growing instance from starting while one already
            // runs.
            if (canGrow && !growing)
            {
                // Started by name so that StopCoroutine("Growing") can stop it.
                StartCoroutine("Growing");
                growing = true;
            }
            else if (!canGrow && growing)
            {
                StopCoroutine("Growing");
                growing = false;
            }
            // Before any layer is built, a known block other than "Pine Plant" removes the
            // sapling.
            if (step == 0 && canGrow && type.name != "Pine Plant")
            {
                Destroy(gameObject);
            }

            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator Growing()
    {
        while (true)
        {
            // The wait comes before each layer, so after a restart the next layer appears a full
            // growEvery later.
            yield return new WaitForSeconds(growEvery);
            
            int x = Mathf.FloorToInt(tr.position.x);
            int y = Mathf.FloorToInt(tr.position.y + step);
            int z = Mathf.FloorToInt(tr.position.z);

            if (step < height)
            {
                world[x, y, z] = GetBarkBlock();
            }

            // Leaves cover six layers, from height-4 through height+1.
            if (step <= height + 1 && step >= height - 4)
            {
                Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());

                // At step height-4, radius is 4 and radius2 is 17. Cell (4,0) has squared distance
                // 16 and gets leaves, but (4,1) has 17 and is skipped.
                if (step == height - 4)
                {
                    radius = 4;
                    radius2 = (radius * radius) + 1;
                }
                else if (step == height - 3)
                {
                    radius = 3;
                    radius2 = (radius * radius) + 3;
                }
                else if (step == height - 2)
                {
                    radius = 2;
                    radius2 = (radius * radius) + 4;
                }
                else if (step == height - 1)
                {
                    radius = 2;
                    radius2 = (radius * radius) + 1;
                }
                else if (step == height)
                {
                    radius = 1;
                    radius2 = (radius * radius) + 1;
                }
                else if (step == height + 1)
                {
                    radius = 1;
                    radius2 = (radius * radius);
                }

                for (int xLoop = -radius; xLoop <= radius; xLoop++)
                {
                    for (int zLoop = -radius; zLoop <= radius; zLoop++)
                    {
                        Vector3 pos = new Vector3(xLoop, 0, zLoop);

                        // The strict comparison matters at the top layer. There radius2 is 1, so
                        // only the centre cell (0,0) passes.
                        if (pos.sqrMagnitude < (radius2))
                        {
                            // Below height the centre column already holds bark, so it is left
                            // out. From height upward the centre also gets leaves.
                            if (((xLoop + x) != x || (zLoop + z) != z) && step < height)
                            {
                                delta.Add(new Vector3i(xLoop + x, y, zLoop + z), GetLeavesBlock());
                            }
                            else if (step >= height)
                            {
                               delta.Add(new Vector3i(xLoop + x, y, zLoop + z), GetLeavesBlock());
                            }
                        }
                    }
                }

                // All leaf blocks of the layer are applied in a single call.
                world.Modify(delta);
            }

            step++;

            // The last layer is height+1. Destroying the GameObject then also ends both
            // coroutines.
            if (step >= height+2)
            {
                Destroy(gameObject);
            }
            Debug.Log("Pine tree is growed up");
        }
    }

    /// <summary>
    /// Returns a None block if constructing the bark block throws.
    /// </summary>
    protected Block GetBarkBlock()
    {
        try
        {
            return new Block(BlockTypes.Bark);
        }
        catch (Exception e)
        {
            return new Block(BlockTypes.None);
        }
    }

    /// <summary>
    /// Same fallback as GetBarkBlock, but for pine leaves.
    /// </summary>
    protected Block GetLeavesBlock()
    {
        try
        {
            return new Block(BlockTypes.PineLeaves);
        }
        catch (Exception e)
        {
            return new Block(BlockTypes.None);
        }
    }
}
