/*
 * Builds a textured unit cube mesh for a block and shows it through this object's MeshFilter and
 * MeshRenderer. SelectBlock is sent by broadcast when a block drop is spawned. It records the
 * block name and builds the cube from the block type's six surfaces, each giving an atlas
 * rectangle from MeshBuilder.textureUv and a colour from the surface hue. It then assigns the top
 * surface's material. OnDisable destroys the mesh, because a mesh created at runtime is not freed
 * along with the object.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;

public class ParticlesTexture : MonoBehaviour
{
    /// <summary>
    /// Indexed by the top surface's Surface.Material, so it must have an entry for every material
    /// index the shown blocks use.
    /// </summary>
    public Material[] materials = new Material[0];
    public string selected;
    /// <summary>
    /// These rectangles hold the atlas areas of the most recently built cube.
    /// </summary>
    Rect rectTop;
    Rect rectBottom;
    Rect rectWest;
    Rect rectEast;
    Rect rectSouth;
    Rect rectNorth;

    Mesh makeCube(BlockType type, byte data)
    {
        Mesh mesh = new Mesh();
        
        // Four vertices per face, 24 in all. Faces share no vertices, so each can take its own UVs
        // and colour. The cube spans -0.5 to 0.5 around the pivot.
        Vector3[] vertices = new Vector3[] {
            //Top
            new Vector3( -0.5f, 0.5f, -0.5f ),
            new Vector3( -0.5f, 0.5f, 0.5f ),
            new Vector3( 0.5f,  0.5f, 0.5f ),
            new Vector3( 0.5f,  0.5f, -0.5f ),
            
            //Bottom
            new Vector3(-0.5f, -0.5f, -0.5f ),
            new Vector3( 0.5f, -0.5f, -0.5f ),
            new Vector3( 0.5f,  -0.5f, 0.5f ),
            new Vector3( -0.5f, -0.5f, 0.5f ),
            
            //Left (West)
            new Vector3( -0.5f,-0.5f,-0.5f ),
            new Vector3( -0.5f, 0.5f, -0.5f ),
            new Vector3( 0.5f,  0.5f, -0.5f ),
            new Vector3( 0.5f, -0.5f, -0.5f ),
            
            //Right (East)
            new Vector3( -0.5f, -0.5f, 0.5f ),
            new Vector3( 0.5f,  -0.5f, 0.5f ),
            new Vector3( 0.5f,  0.5f, 0.5f ),
            new Vector3( -0.5f, 0.5f, 0.5f ),
            
            //Front (South)
            new Vector3( -0.5f, -0.5f, -0.5f ),
            new Vector3( -0.5f, -0.5f, 0.5f ),
            new Vector3( -0.5f, 0.5f, 0.5f ),
            new Vector3( -0.5f, 0.5f, -0.5f ),
            
            //Back (North)
            new Vector3( 0.5f, -0.5f, -0.5f ),
            new Vector3( 0.5f, 0.5f, -0.5f ),
            new Vector3( 0.5f,  0.5f, 0.5f ),
            new Vector3( 0.5f, -0.5f, 0.5f )
        };

        // One colour per vertex, filled face by face from each surface's hue.
        Color32[] colors = new Color32[vertices.Length];

        mesh.vertices = vertices;
        // Each face is two triangles sharing its first vertex: (a, a+1, a+2) and (a, a+2, a+3) for
        // a = 0, 4, 8, 12, 16, 20.
        mesh.triangles = new int[] 
            {
                0, 1, 2, 	 0, 2, 3,
                4, 5, 6, 	 4, 6, 7,
                8, 9, 10,    8, 10, 11,
                12, 13, 14,  12, 14, 15,
                16, 17, 18,  16, 18, 19,
                20, 21, 22,  20, 22, 23
            };

        // uvs2 gets one atlas coordinate per vertex; each face's corners are given in the order
        // xMin/yMin, xMin/yMax, xMax/yMax, xMax/yMin.
        Vector2[] uvs2 = new Vector2[vertices.Length];
        Surface surfTop = type.GetSurface((int)Surface.Direction.Top, data);
        Surface surfBottom = type.GetSurface((int)Surface.Direction.Bottom, data);
        Surface surfWest = type.GetSurface((int)Surface.Direction.West, data);
        Surface surfEast = type.GetSurface((int)Surface.Direction.East, data);
        Surface surfSouth = type.GetSurface((int)Surface.Direction.South, data);
        Surface surfNorth = type.GetSurface((int)Surface.Direction.North, data);

        // Top and bottom always use their surface textures.
        rectTop = MeshBuilder.textureUv[surfTop.Texture];
        rectBottom = MeshBuilder.textureUv[surfBottom.Texture];

        // Grass and Forgotten Grass use fixed atlas entries 1 and 16 on all four sides in place of
        // their surface textures.
        if (selected == "Grass")
        {
            rectWest = MeshBuilder.textureUv[1];
            rectEast = MeshBuilder.textureUv[1];
            rectSouth = MeshBuilder.textureUv[1];
            rectNorth = MeshBuilder.textureUv[1];
        }
        else if (selected == "Forgotten Grass")
        {
            rectWest = MeshBuilder.textureUv[16];
            rectEast = MeshBuilder.textureUv[16];
            rectSouth = MeshBuilder.textureUv[16];
            rectNorth = MeshBuilder.textureUv[16];
        }
        else
        {
            rectWest = MeshBuilder.textureUv[surfWest.Texture];
            rectEast = MeshBuilder.textureUv[surfEast.Texture];
            rectSouth = MeshBuilder.textureUv[surfSouth.Texture];
            rectNorth = MeshBuilder.textureUv[surfNorth.Texture];
        }

        //TOP triangles
        uvs2[0 + 0] = new Vector2(rectTop.xMin, rectTop.yMin);
        uvs2[0 + 1] = new Vector2(rectTop.xMin, rectTop.yMax);
        uvs2[0 + 2] = new Vector2(rectTop.xMax, rectTop.yMax);
        uvs2[0 + 3] = new Vector2(rectTop.xMax, rectTop.yMin);
        colors[0 + 0] = colors[0 + 1] = colors[0 + 2] = colors[0 + 3] = RYBUtil.ToRGB32(surfTop.Hue);     
       
        //BOTTOM triangles
        uvs2[4 + 0] = new Vector2(rectBottom.xMin, rectBottom.yMin);
        uvs2[4 + 1] = new Vector2(rectBottom.xMin, rectBottom.yMax);
        uvs2[4 + 2] = new Vector2(rectBottom.xMax, rectBottom.yMax);
        uvs2[4 + 3] = new Vector2(rectBottom.xMax, rectBottom.yMin);
        colors[4 + 0] = colors[4 + 1] = colors[4 + 2] = colors[4 + 3] = RYBUtil.ToRGB32(surfBottom.Hue);

        //WEST triangles
        uvs2[8 + 0] = new Vector2(rectWest.xMin, rectWest.yMin);
        uvs2[8 + 1] = new Vector2(rectWest.xMin, rectWest.yMax);
        uvs2[8 + 2] = new Vector2(rectWest.xMax, rectWest.yMax);
        uvs2[8 + 3] = new Vector2(rectWest.xMax, rectWest.yMin);
        colors[8 + 0] = colors[8 + 1] = colors[8 + 2] = colors[8 + 3] = RYBUtil.ToRGB32(surfWest.Hue);

        //EAST triangles
        uvs2[13 + 0] = new Vector2(rectEast.xMin, rectEast.yMin);
        uvs2[13 + 1] = new Vector2(rectEast.xMin, rectEast.yMax);
        uvs2[13 + 2] = new Vector2(rectEast.xMax, rectEast.yMax);
        uvs2[12 + 0] = new Vector2(rectEast.xMax, rectEast.yMin);
        colors[12 + 0] = colors[12 + 1] = colors[12 + 2] = colors[12 + 3] = RYBUtil.ToRGB32(surfEast.Hue);

        //SOUTH triangles
        uvs2[17 + 0] = new Vector2(rectSouth.xMin, rectSouth.yMin);
        uvs2[17 + 1] = new Vector2(rectSouth.xMin, rectSouth.yMax);
        uvs2[17 + 2] = new Vector2(rectSouth.xMax, rectSouth.yMax);
        uvs2[16 + 0] = new Vector2(rectSouth.xMax, rectSouth.yMin);
        colors[16 + 0] = colors[16 + 1] = colors[16 + 2] = colors[16 + 3] = RYBUtil.ToRGB32(surfSouth.Hue);

        //NORTH triangles
        uvs2[20 + 0] = new Vector2(rectNorth.xMin, rectNorth.yMin);
        uvs2[20 + 1] = new Vector2(rectNorth.xMin, rectNorth.yMax);
        uvs2[20 + 2] = new Vector2(rectNorth.xMax, rectNorth.yMax);
        uvs2[20 + 3] = new Vector2(rectNorth.xMax, rectNorth.yMin);
        colors[20 + 0] = colors[20 + 1] = colors[20 + 2] = colors[20 + 3] = RYBUtil.ToRGB32(surfNorth.Hue);

        mesh.uv = uvs2;
        mesh.colors32 = colors;

        // Because faces share no vertices, the computed normals are flat for each face.
        mesh.RecalculateNormals();
        mesh.Optimize();

        return mesh;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Called through BroadcastMessage with the block to display.
    /// </summary>
    void SelectBlock(Block block)
    {   
        BlockType bt = block.type;
        selected = bt.name;

        MeshFilter filter = GetComponent<MeshFilter>();
        filter.mesh = makeCube(block.type, block.data);

        
        Surface surf = bt.GetSurface((int)Surface.Direction.Top, block.data);
        int materialIndex = surf.Material;

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        // Renderer.sharedMaterials returns a copy of the array, so assigning an element does not
        // change the renderer; the material assignment after it does.
        meshRenderer.sharedMaterials[0] = materials[materialIndex];

        // Assigning Renderer.material gives this renderer its own instance of the chosen material.
        meshRenderer.material = materials[materialIndex];
    }

    /// <summary>
    /// Destroys the mesh made in makeCube; sharedMesh returns the assigned mesh without creating a
    /// copy.
    /// </summary>
    void OnDisable()
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        Mesh m = filter.sharedMesh;
        Destroy(m);
    }
}
