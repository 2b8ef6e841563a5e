/*
 * Grows a two-by-two jungle tree upward from the object's position, one layer per timed tick, and
 * then destroys the object. Start picks a trunk height and starts GrowCheck. GrowCheck polls the
 * block under the plant every second and starts or stops the Growing coroutine. Growing builds a
 * dictionary of block changes for the current layer and commits it through world.Modify. Each
 * layer gets trunk bark, optional side branches with small leaf canopies, a crown of scattered
 * bark, or a large canopy. The step counter ties the two coroutines together: it is both the tick
 * count and the vertical offset of the layer being built.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class JungleTreePlant : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance of this class shares one noise field for the run. It is seeded
    /// from the current time text, so leaf patterns differ between runs but match across trees in
    /// one run.
    /// </summary>
    private static Noise3D noise = new Noise3D(new Prng(DateTime.Now.ToString()));
    private Transform tr;
    /// <summary>
    /// Starts at 0 and is incremented once per Growing tick. Zero means nothing has been built yet,
    /// which the destroy check in GrowCheck relies on.
    /// </summary>
    private int step;
	
	private TerrainLoader terrain;
	private IWorld world;
    private BlockType type;
    private bool canGrow;
    private bool growing;
    /// <summary>
    /// Seconds between growth ticks, set on the component rather than in code.
    /// </summary>
    public float growEvery;
    private int height;
    /// <summary>
    /// Horizontal and vertical extents used by GenerateCannopy; the large pair is used by
    /// GenerateLargeCannopy.
    /// </summary>
    private const int cannopyHzRadius = 4;
    private const int cannopyVtRadius = 2;
    private const int largeCannopyHzRadius = 6;
    private const int largeCannopyVtRadius = 3;

    // Use this for initialization
    public void Start()
    {
        tr = gameObject.transform;
		this.terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		this.world = this.terrain.world;
		// Random.Range with ints excludes the maximum, so the trunk gets 10 to 18 layers.
		height = UnityEngine.Random.Range (10, 19);
		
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
            // Samples the block at the plant's own floored cell. Anything other than an "Unknown"
            // type counts as ground that allows growth.
            type = world[xx, yy, zz].type;
            canGrow = type.name != "Unknown";
            if (canGrow && !growing)
            {
                // Started by name so the StopCoroutine call below can halt it. A later restart
                // runs Growing from its top, so the branch heights are rerolled while step keeps
                // its value.
                StartCoroutine("Growing");
                growing = true;
            }
            else if (!canGrow && growing)
            {
                StopCoroutine("Growing");
                growing = false;
            }
			// Before any layer is built, a known block other than the plant block in this cell
			// removes the plant without growing.
			if ((step == 0 && canGrow && type.name != "Jungle Tree Plant")) Destroy (gameObject);
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator Growing()
    {
        // Each value lies in 3 to height-3, so branches always sit below the crown layer. If both
        // values are equal, that layer gets only one branch.
        int height1 = UnityEngine.Random.Range(3, height - 2);
        int height2 = UnityEngine.Random.Range(3, height - 2);
        
        while (true)
        {
            yield return new WaitForSeconds(growEvery);
            
            int kx = Convert.ToInt32(Mathf.Floor(tr.position.x));
            // Adding step moves the working layer up one block per tick.
            int ky = Convert.ToInt32(Mathf.Floor(tr.position.y+step));
            int kz = Convert.ToInt32(Mathf.Floor(tr.position.z));
            // World edits happen for steps 0 through height+1. The tick at height+2 builds nothing
            // and only leads to the destroy below.
            if(step <= height+1) {
            // Dictionary.Add throws on a repeated key, so the shapes added in one tick must not
            // repeat a position. The canopy methods check ContainsKey for that reason.
            Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
            
            if (step < height)
            {
                // The trunk covers the origin cell plus +x, +z and the diagonal, so the plant cell
                // is its -x/-z corner.
                delta.Add(new Vector3i(kx,ky,kz), GetBarkBlock());
                delta.Add(new Vector3i(kx+1,ky,kz), GetBarkBlock());
                delta.Add(new Vector3i(kx,ky,kz+1), GetBarkBlock());
                delta.Add(new Vector3i(kx+1,ky,kz+1), GetBarkBlock());
            }
            else if(step == height)
            {
                // The top layer gets one of four crown layouts instead of trunk bark, so no trunk
                // cell shares this tick's dictionary.
                switch(UnityEngine.Random.Range(0,4))
                {
                    case 0:
                        GenerateEastCroneStick(kx, ky, kz, delta);
                        break;
                    case 1:
                        GenerateSouthCroneStick(kx, ky, kz, delta);
                        break;
                    case 2:
                        GenerateWestCroneStick(kx, ky, kz, delta);
                        break;
                    case 3:
                        GenerateNorthCroneStick(kx, ky, kz, delta);
                        break;
                }
            }
            
            // Every stick's first bark cell lies outside the two-by-two trunk footprint, so adding
            // a branch on a trunk layer never repeats a key.
            if(step == height1 || step == height2)
            {
                switch(UnityEngine.Random.Range(0,4))
                {
                    case 0:
                        GenerateEastStick(kx,ky,kz, delta);
                        break;
                    case 1:
                        GenerateSouthStick(kx,ky,kz, delta);
                        break;
                    case 2:
                        GenerateWestStick(kx,ky,kz, delta);
                        break;
                    case 3:
                        GenerateNorthStick(kx,ky,kz, delta);
                        break;
                }
            }
            if(step == height + 1)
            {
                // Centered on the layer directly above the crown.
                GenerateLargeCannopy(new Vector3i(kx,ky,kz), delta);
                
            }
            // Commits all of this tick's changes at once.
            world.Modify(delta);
            }
            step++;
            // For example, with height 10, steps 0 to 11 edit the world. Step becomes 13 after the
            // empty tick at 12, and 13 > 12 removes the plant.
            if (step > height + 2) Destroy(gameObject);
			Debug.Log("Jungle tree is growed up");
        }
    }
    
    /// <summary>
    /// Returns a None block if the Block constructor throws, so callers always get a value. The
    /// other block getters follow the same pattern.
    /// </summary>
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
    protected Block GetLeavesBlock()
    {
        try
        {
            return new Block(BlockTypes.JungleLeaves);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
        
    }
    /// <summary>
    /// A jungle flower block carrying a bat mob type, with the same None fallback.
    /// </summary>
    protected Block GetBatSpawn()
    {
        try
        {
            return new Block(BlockTypes.JungleFlower, MOBTypes.Bat);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
        
    }
    
    /// <summary>
    /// Three bark cells run along +x starting two cells out, which clears the trunk, then one cell
    /// rises at the tip. The small canopy is centered on that raised tip. The other three sticks
    /// use the same shape, offset from different trunk corners.
    /// </summary>
    void GenerateEastStick(int px, int py, int pz, Dictionary<Vector3i, Block> delta)
    {
        
        delta.Add(new Vector3i(px+2,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px+3,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px+4,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px+4,py+1,pz), GetBarkBlock());
        
        GenerateCannopy(new Vector3i(px+4,py+1,pz), delta);
    }
    void GenerateSouthStick(int px, int py, int pz, Dictionary<Vector3i, Block> delta)
    {
        delta.Add(new Vector3i(px,py,pz-1), GetBarkBlock());
        delta.Add(new Vector3i(px,py,pz-2), GetBarkBlock());
        delta.Add(new Vector3i(px,py,pz-3), GetBarkBlock());
        delta.Add(new Vector3i(px,py+1,pz-3), GetBarkBlock());
        GenerateCannopy(new Vector3i(px,py+1,pz-3), delta);
    }
    void GenerateWestStick(int px, int py, int pz, Dictionary<Vector3i, Block> delta)
    {
        delta.Add(new Vector3i(px-1,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px-2,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px-3,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px-3,py+1,pz+1), GetBarkBlock());
        GenerateCannopy(new Vector3i(px-3,py+1,pz+1), delta);
    }
    void GenerateNorthStick(int px, int py, int pz, Dictionary<Vector3i, Block> delta)
    {
        delta.Add(new Vector3i(px+1,py,pz+2), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz+3), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz+4), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py+1,pz+4), GetBarkBlock());
        GenerateCannopy(new Vector3i(px+1,py+1,pz+4), delta);
    }
    /// <summary>
    /// Fills a disc-like leaf patch from one layer below the center to cannopyVtRadius above it.
    /// The radius tightens slightly with height, and noise decides which cells are filled.
    /// </summary>
    void GenerateCannopy(Vector3i center, Dictionary<Vector3i, Block> delta)
    {
        Block Leaves = new Block (BlockTypes.JungleLeaves);
        
        for (int x = -cannopyHzRadius; x <= cannopyHzRadius; x++)
        {
            for (int y = -1; y <= cannopyVtRadius; y++)
            {
                //for each z from -radius through +radius
                for (int z = -cannopyHzRadius; z <= cannopyHzRadius; z++)
                {
                    //test distance of this block to the rim.
                    int canopyRadius = cannopyHzRadius;
                    // The limit is 16 - (y+1), so it is 16 at y=-1 and 13 at y=2. For example,
                    // x=3, z=2 gives 13, which is kept on layers -1, 0 and 1 and skipped on layer
                    // 2.
                    if (((x * x) + (z * z)) >= ((canopyRadius * canopyRadius) - ((y + 1)))) continue;
                    
                    Vector3i pos = center + new Vector3i(x, y, z);
                    // Skips cells already planned this tick, such as the stick's bark, and cells
                    // that are already solid in the world.
                    if (delta.ContainsKey(pos)) continue;
                    if (world[pos].IsSolid) continue;
                    
                    // Noise is sampled at world coordinates scaled by 0.3, so neighbouring trees
                    // get continuous leaf patterns. Roughly the cells with positive noise become
                    // leaves.
                    float level=noise.Noise (pos.X * 0.3f, pos.Y * 0.3f, pos.Z * 0.3f);
                    if (level > 0f)
                    {
                        delta .Add(pos, Leaves);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The same scheme as GenerateCannopy with radius 6 and layers -1 to 3. For example, layer 3
    /// keeps only cells with x*x+z*z &lt; 32.
    /// </summary>
    void GenerateLargeCannopy(Vector3i center, Dictionary<Vector3i, Block> delta)
    {
        Block Leaves = new Block (BlockTypes.JungleLeaves);
        
        for (int x = -largeCannopyHzRadius; x <= largeCannopyHzRadius; x++)
        {
            for (int y = -1; y <= largeCannopyVtRadius; y++)
            {
                //for each z from -radius through +radius
                for (int z = -largeCannopyHzRadius; z <= largeCannopyHzRadius; z++)
                {
                    //test distance of this block to the rim.
                    int canopyRadius = largeCannopyHzRadius;
                    if (((x * x) + (z * z)) >= ((canopyRadius * canopyRadius) - ((y + 1)))) continue;
                    
                    Vector3i pos = center + new Vector3i(x, y, z);
                    if (delta.ContainsKey(pos)) continue;
                    if (world[pos].IsSolid) continue;
                    
                    float level=noise.Noise (pos.X * 0.3f, pos.Y * 0.3f, pos.Z * 0.3f);
                    if (level > 0f)
                    {
                        delta .Add(pos, Leaves);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Places eleven bark cells on the crown layer around the trunk top in one fixed layout. Each
    /// crown method's positions are distinct from one another, so Add does not throw.
    /// </summary>
    void GenerateEastCroneStick(int px, int py, int pz, Dictionary<Vector3i, Block> delta)
    {
        delta.Add(new Vector3i(px,py,pz-2), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz-2), GetBarkBlock());
        delta.Add(new Vector3i(px+2,py,pz-1), GetBarkBlock());
        delta.Add(new Vector3i(px+2,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px+3,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px+4,py,pz+2), GetBarkBlock());
        delta.Add(new Vector3i(px-1,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px-2,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px,py,pz+2), GetBarkBlock());
        delta.Add(new Vector3i(px-1,py,pz+3), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz+3), GetBarkBlock());
    }
    void GenerateSouthCroneStick(int px, int py, int pz, Dictionary<Vector3i, Block> delta)
    {
        delta.Add(new Vector3i(px+1,py,pz-1), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz-2), GetBarkBlock());
        delta.Add(new Vector3i(px+2,py,pz-3), GetBarkBlock());
        
        delta.Add(new Vector3i(px+2,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px+3,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px+3,py,pz+2), GetBarkBlock());
        delta.Add(new Vector3i(px-1,py,pz-1), GetBarkBlock());
        delta.Add(new Vector3i(px-2,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px-2,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px,py,pz+3), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz+2), GetBarkBlock());
    }
    void GenerateWestCroneStick(int px, int py, int pz, Dictionary<Vector3i, Block> delta)
    {
        delta.Add(new Vector3i(px,py,pz-2), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz-1), GetBarkBlock());
        
        delta.Add(new Vector3i(px+2,py,pz-2), GetBarkBlock());
        delta.Add(new Vector3i(px+2,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px+3,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px-1,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px-2,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px-3,py,pz-1), GetBarkBlock());
        
        delta.Add(new Vector3i(px-1,py,pz+2), GetBarkBlock());
        delta.Add(new Vector3i(px,py,pz+3), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz+3), GetBarkBlock());
    }
    void GenerateNorthCroneStick(int px, int py, int pz, Dictionary<Vector3i, Block> delta)
    {
        delta.Add(new Vector3i(px,py,pz-1), GetBarkBlock());
        delta.Add(new Vector3i(px+1,py,pz-2), GetBarkBlock());
        
        delta.Add(new Vector3i(px+3,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px+3,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px+2,py,pz+2), GetBarkBlock());
        delta.Add(new Vector3i(px-1,py,pz), GetBarkBlock());
        delta.Add(new Vector3i(px-2,py,pz-1), GetBarkBlock());
        delta.Add(new Vector3i(px-2,py,pz+1), GetBarkBlock());
        delta.Add(new Vector3i(px,py,pz+2), GetBarkBlock());
        delta.Add(new Vector3i(px,py,pz+3), GetBarkBlock());
        delta.Add(new Vector3i(px-1,py,pz+4), GetBarkBlock());
    }
}
