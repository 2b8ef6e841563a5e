using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;
using System;

/// <summary>
/// Creates a preview of the mesh for the material to be
/// used in placement mode
/// </summary>
public class HandBlock : MonoBehaviour {
	public Material[] materials = new Material[0];
	private Vector2 baseuvs;
	public string selected;
	public Mesh cubeMesh;
	private Block block;


	/// <summary>
	/// Makes the cube mesh.
	/// </summary>
	/// <returns>
	/// The cube mesh.
	/// </returns>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='data'>
	/// Data.
	/// </param>
	Mesh makeCube(BlockType type, byte data) {
		
		// start with a copy of the proto cube, so the prototype shared by every hand block and loot
		// is never written or destroyed
		Mesh mesh = (Mesh)Instantiate(cubeMesh);
		
		// vertices required to build the cube
		Vector3[] vertices = new Vector3[] {
			new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 1f), new Vector3(1f, 1f, 1f), new Vector3(1f, 1f, 0f),		// 0123 - front
			new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(1f, 0f, 1f), new Vector3(0f, 0f, 1f),		// 4567 - back
			new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(1f, 1f, 0f), new Vector3(1f, 0f, 0f),		// 891011 - left
			new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 1f), new Vector3(1f, 1f, 1f), new Vector3(0f, 1f, 1f),		// 12131415 - right
			new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 1f, 1f), new Vector3(0f, 1f, 0f),		// 16171819 - bottom
			new Vector3(1f, 0f, 0f), new Vector3(1f, 1f, 0f), new Vector3(1f, 1f, 1f), new Vector3(1f, 0f, 1f),		// 20212223 - top
		};
		// One colour per vertex; each face's four entries get that surface's hue.
		Color32[] colors = new Color32[vertices.Length];

		// basic vertices and triangles
		mesh.vertices = vertices;
		// Two triangles per face, and every face owns four vertices of its own, so each can carry
		// separate UVs and colours.
		mesh.triangles = new int[] {
			0, 1, 2, 0, 2, 3,			// front
			4, 5, 6, 4, 6, 7,			// back
			8, 9, 10, 8, 10, 11,		// left
			12, 13, 14, 12, 14, 15,		// right
			16, 17, 18, 16, 18, 19,		// bottom
			20, 21, 22, 20, 22, 23,		// top
		};

		// cuts the uvs based on the location of the blocks in the texture atlas

		// this controls the faces... the materials aren't tracked by this thing so don't freak out about having side and top images
		Vector2[] uvs = new Vector2[vertices.Length];
		Rect surface1uv, surface5uv, surface0uv, surface2uv, surface3uv, surface4uv;
		// Surface indices 0 to 5 are mapped onto the mesh faces in this order, so the variable
		// names differ from the indices on purpose.
		Surface surface1 = type.GetSurface(0, data);
		Surface surface5 = type.GetSurface(1, data);
		Surface surface0 = type.GetSurface(2, data);
		Surface surface2 = type.GetSurface(3, data);
		Surface surface3 = type.GetSurface(4, data);
		Surface surface4 = type.GetSurface(5, data);
		surface1uv = MeshBuilder.textureUv[surface1.Texture];
		surface5uv = MeshBuilder.textureUv[surface5.Texture];
		
		//special case for grasses
		if (selected == "Grass"){
			//use the forgotten grasses cubemesh value for grass to get the normal top
			surface0uv = MeshBuilder.textureUv[1];
			// Grass side faces use atlas slot 1 instead of the type's own side surfaces.
			surface2uv = MeshBuilder.textureUv[1];
			surface3uv = MeshBuilder.textureUv[1];
			surface4uv = MeshBuilder.textureUv[1];
		}
		else if (selected == "Forgotten Grass"){
			//use the forgotten grasses cubemesh value
			surface0uv = MeshBuilder.textureUv[16];
			// Forgotten Grass side faces all use atlas slot 16.
			surface2uv = MeshBuilder.textureUv[16];
			surface3uv = MeshBuilder.textureUv[16];
			surface4uv = MeshBuilder.textureUv[16];
		}
		else {
			surface0uv = MeshBuilder.textureUv[surface0.Texture];
			surface2uv = MeshBuilder.textureUv[surface2.Texture];
			surface3uv = MeshBuilder.textureUv[surface3.Texture];
			surface4uv = MeshBuilder.textureUv[surface4.Texture];
		}
		
		
		// Each quad takes the four corners of its atlas rect, so the texture fills exactly one
		// face.
		uvs[0] = new Vector2(surface1uv.xMin, surface1uv.yMin);
		uvs[1] = new Vector2(surface1uv.xMin, surface1uv.yMax);
		uvs[2] = new Vector2(surface1uv.xMax, surface1uv.yMax);
		uvs[3] = new Vector2(surface1uv.xMax, surface1uv.yMin);
		colors[0] = colors[1] = colors[2] = colors[3] = RYBUtil.ToRGB32(surface1.Hue);

		uvs[4] = new Vector2(surface5uv.xMin, surface5uv.yMin);
		uvs[5] = new Vector2(surface5uv.xMin, surface5uv.yMax);
		uvs[6] = new Vector2(surface5uv.xMax, surface5uv.yMax);
		uvs[7] = new Vector2(surface5uv.xMax, surface5uv.yMin);
		colors[4] = colors[5] = colors[6] = colors[7] = RYBUtil.ToRGB32(surface5.Hue);
		
		

		uvs[8] = new Vector2(surface0uv.xMin, surface0uv.yMin);
		uvs[9] = new Vector2(surface0uv.xMin, surface0uv.yMax);
		uvs[10] = new Vector2(surface0uv.xMax, surface0uv.yMax);
		uvs[11] = new Vector2(surface0uv.xMax, surface0uv.yMin);
		colors[8] = colors[9] = colors[10] = colors[11] = RYBUtil.ToRGB32(surface0.Hue);


		// This face and the two after it start at a different corner, which rotates or mirrors
		// their texture compared with the faces above.
		uvs[13] = new Vector2(surface2uv.xMin, surface2uv.yMin);
		uvs[14] = new Vector2(surface2uv.xMin, surface2uv.yMax);
		uvs[15] = new Vector2(surface2uv.xMax, surface2uv.yMax);
		uvs[12] = new Vector2(surface2uv.xMax, surface2uv.yMin);
		colors[12] = colors[13] = colors[14] = colors[15] = RYBUtil.ToRGB32(surface2.Hue);


		uvs[17] = new Vector2(surface3uv.xMin, surface3uv.yMin);
		uvs[18] = new Vector2(surface3uv.xMin, surface3uv.yMax);
		uvs[19] = new Vector2(surface3uv.xMax, surface3uv.yMax);
		uvs[16] = new Vector2(surface3uv.xMax, surface3uv.yMin);
		colors[16] = colors[17] = colors[18] = colors[19] = RYBUtil.ToRGB32(surface3.Hue);


		uvs[20] = new Vector2(surface4uv.xMin, surface4uv.yMin);
		uvs[21] = new Vector2(surface4uv.xMin, surface4uv.yMax);
		uvs[22] = new Vector2(surface4uv.xMax, surface4uv.yMax);
		uvs[23] = new Vector2(surface4uv.xMax, surface4uv.yMin);
		colors[20] = colors[21] = colors[22] = colors[23] = RYBUtil.ToRGB32(surface4.Hue);

		// UVs and colours have to be assigned after the vertices, or the array lengths will not
		// match.
		mesh.uv = uvs;
		mesh.colors32 = colors;
		mesh.RecalculateNormals();
		// Optimize may reorder vertices; it runs last so that indices set above are not affected.
		mesh.Optimize();
		
		//now returns the mesh
		return mesh;
	}
	void Start() {
		// Re-applies whatever block was stored before Start; an unset block will have a null type
		// here.
		SelectBlock(block);
	}
	/// <summary>
	/// Selects the block to preview.
	/// </summary>
	/// <param name='block'>
	/// Block.
	/// </param>
	void SelectBlock(Block block) {
		this.block = block;
		BlockType type = block.type;
		byte data = block.data;
		// makeCube checks this name for the grass special cases, so it must be set before the mesh
		// is built.
		selected = type.name;




		// load mesh
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		meshFilter.mesh = makeCube(type, data);

		Surface surface = type.GetSurface(0, data);//top surface of the block model will uses its material
		int materialIndex = surface.Material;


		MeshRenderer renderer = GetComponent<MeshRenderer>();
		// Writing into the array returned by sharedMaterials does not change the renderer; the next
		// line assigns the material that is actually used.
		renderer.sharedMaterials[0] = materials[materialIndex];
		renderer.material = materials[materialIndex];
	}
	/// <summary>
	/// Disables the block preview. Then destroys the preview mesh.
	/// </summary>
	void OnDisable() {
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter.mesh != null) {
			// The preview mesh is destroyed when the preview is disabled, and SelectBlock builds a
			// fresh one.
			UnityEngine.Object.Destroy(filter.mesh);
		}
	}
}
