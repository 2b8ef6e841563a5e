/*
 * Grows an oak tree upward from the object's position, one layer per timed tick, and then destroys
 * the object. GrowCheck polls the plant's cell each second and starts or stops GrowingOak, as in
 * the jungle plant. GrowingOak builds one dictionary of block changes per tick from step. It lays
 * a single bark column, small leaf clusters on four layers below the top, a noisy leaf sphere at
 * the top, and finally three paraffin blocks. The changes are then committed with world.Modify.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class OakPlant : MonoBehaviour
{
    /// <summary>
    /// Shared by all oak plants and seeded from the current time text. It decides which cells
    /// inside the leaf sphere become leaves.
    /// </summary>
    private static Noise3D noise = new Noise3D(new Prng(DateTime.Now.ToString()));
    private Transform tr;
    private int step;
	
	private TerrainLoader terrain;
	private IWorld world;
    private BlockType type;
    private bool canGrow;
    private bool growing;
    public float growEvery;
    private int height;
    private int LeafRadius;
    

    // Use this for initialization
    public void Start ()
    {
        tr = gameObject.transform;
		this.terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		this.world = this.terrain.world;
		// Integer Random.Range excludes the maximum, so height is 8 to 11 and LeafRadius is 4 to
		// 6.
		height = UnityEngine.Random.Range (8,12	);
        LeafRadius = UnityEngine.Random.Range(4, 7);
		growing = false;
        StartCoroutine(GrowCheck());
    }
    IEnumerator<YieldInstruction> GrowCheck()
    {
        yield return new WaitForSeconds(2f);
        while (true)
        {
            int xx = Convert.ToInt32(Mathf.Floor(tr.position.x));
            int yy = Convert.ToInt32(Mathf.Floor(tr.position.y));
            int zz = Convert.ToInt32(Mathf.Floor(tr.position.z));
            type = world[xx,yy,zz].type;
            canGrow = type.name != "Unknown";
            if(canGrow && !growing)
            {
                // Started by name so it can be stopped by name. Restarting resumes from the
                // current step.
                StartCoroutine("GrowingOak");
                growing = true;
            }
            else if(!canGrow && growing)
            {
                StopCoroutine("GrowingOak");
                growing = false;
            }
            // Before growing starts, a known block other than the oak plant block removes the
            // plant.
            if(step == 0 && canGrow && type.name != "Oak Tree Plant") Destroy(gameObject);
            yield return new WaitForSeconds(1f);
        }
    }
    
    IEnumerator GrowingOak()
    {
        while (true)
        {
            yield return new WaitForSeconds(growEvery);
            Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
           
            int kx = Convert.ToInt32(Mathf.Floor(tr.position.x));
            // The working layer rises one block per tick.
            int ky = Convert.ToInt32(Mathf.Floor(tr.position.y+step));
            int kz = Convert.ToInt32(Mathf.Floor(tr.position.z));
            // The column includes the top layer, so this tick also holds the trunk cell that the
            // sphere below may replace.
            if(step <= height)
            {
                delta.Add(new Vector3i(kx,ky,kz), GetBarkBlock());
            }
            // Because height is at least 8, these clusters start on layer 2 or higher. They sit
            // beside the trunk column and never on it, so Add does not collide.
            if(step == height-6)
            {
                delta.Add(new Vector3i(kx-1,ky,kz-1), GetOakLeavesBlock());
                delta.Add(new Vector3i(kx-1,ky,kz), GetOakLeavesBlock());
            }
            if(step == height-5)
            {
                delta.Add(new Vector3i(kx,ky,kz+1), GetOakLeavesBlock());
                delta.Add(new Vector3i(kx+1,ky,kz), GetOakLeavesBlock());
                delta.Add(new Vector3i(kx+1,ky,kz+1), GetOakLeavesBlock());
            }
            if(step == height-4)
            {
                delta.Add(new Vector3i(kx,ky,kz-1), GetOakLeavesBlock());
                delta.Add(new Vector3i(kx-1,ky,kz), GetOakLeavesBlock());
                delta.Add(new Vector3i(kx-1,ky,kz-1), GetOakLeavesBlock());
            }
            if(step == height-3)
            {
                delta.Add(new Vector3i(kx-1,ky,kz+1), GetOakLeavesBlock());
                delta.Add(new Vector3i(kx,ky,kz+1), GetOakLeavesBlock());
            }
            
            if(step == height)
            {
                // Fills cells strictly inside a sphere of LeafRadius around the trunk top where
                // noise is positive. For example, with radius 4, the offset (2,2,2) gives 12 < 16
                // and is kept, while (3,2,2) gives 17 and is skipped.
                for(int x = -LeafRadius; x <= LeafRadius; x++)
                {
                    int posx = x + kx;
                    for(int y = -LeafRadius; y <= LeafRadius; y++)
                    {
                        int posy = y + ky;
                        for(int z = -LeafRadius; z <= LeafRadius; z++)
                        {
                            int posz = z + kz;
                            
                              
                                if(x*x + y*y + z*z < LeafRadius*LeafRadius)
                                {
                                    float level=noise.Noise (posx * 0.3f, posy * 0.3f, posz * 0.3f);
                                    if (level > 0f)
                                    {
                                        // The indexer is used rather than Add, so a leaf here
                                        // replaces the trunk cell planned for the center this tick
                                        // instead of throwing.
                                        delta[new Vector3i(posx, posy, posz)] = GetOakLeavesBlock();
                                    }
                                    
                                }
                        
                        }
                    }
                }
            }
            if(step == height+1)
            {
                // ky-6 equals the layer built at step height-5. The cell at +x+z is the same one
                // that received leaves on that layer.
                delta.Add(new Vector3i(kx+1,ky-6,kz-1), GetWaxBlock());
                delta.Add(new Vector3i(kx,ky-6,kz-1), GetWaxBlock());
                delta.Add(new Vector3i(kx+1,ky-6,kz+1), GetWaxBlock());
            }
            // Called every tick, including ticks whose dictionary is empty.
            world.Modify(delta);
            step++;
            // For example, with height 8, steps 0 to 9 run once each and step reaching 10 destroys
            // the plant.
            if (step >= height+2)Destroy(gameObject);
			Debug.Log("Oak tree is growed up");
        }
    }
    
    protected Block GetBarkBlock()
    {
        try
        {
            return new Block(BlockTypes.Bark);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
        
    }
    protected Block GetOakLeavesBlock()
    {
        try
        {
            return new Block(BlockTypes.OakLeaves);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
        
    }
    protected Block GetWaxBlock()
    {
        try
        {
            return new Block(BlockTypes.Paraffin);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
    }
}
