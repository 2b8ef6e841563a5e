/*
 * Converts an atlas of HorizontalTextures by VerticalTextures equal tiles into per-tile UV
 * rectangles once at Start. It shrinks every tile by Padding, sends the shrunken size to the
 * material as "_TextureSize", and stores the rectangles in MeshBuilder.textureUv.
 */
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.renderer;

public class AtlasLoader : MonoBehaviour
{
    public int							HorizontalTextures;
    public int 							VerticalTextures;
	
	public Material						material;
						
	public float 						Padding;

    void Start () {
		
        // Padding is a fraction of one tile, e.g. 4 columns with Padding 0.1 gives width 0.25 *
        // 0.9 = 0.225.
        float width = (1.0f / HorizontalTextures) * (1 - Padding);
        float height = (1.0f / VerticalTextures) * (1 - Padding);
		
        Vector4 TextureSize = new Vector4(width, height);
		
		material.SetVector("_TextureSize", TextureSize);

        Rect[] textures = new Rect[HorizontalTextures * VerticalTextures];
        for(int i = 0; i < VerticalTextures; i++)
 		{
			for(int j = 0; j < HorizontalTextures; j++)
			{
				// Row-major index: row i starts at i * HorizontalTextures, and row 0 sits at v =
				// 0.
				int index = i * HorizontalTextures + j;

				float textureWidth = (1.0f / HorizontalTextures);
				float textureHeight = (1.0f / VerticalTextures);
				float x = (float)j / HorizontalTextures;
                float y = (float)i / VerticalTextures;

                // Half the removed margin goes on each side, so the rectangle stays centred in its
                // tile, e.g. column 1 gives tx = 0.25 + 0.0125 = 0.2625.
                float tx = x + (textureWidth - width) / 2;
                float ty = y + (textureHeight - height) / 2;

				textures[index] = new Rect(tx, ty, width, height);
			}
		}
		
		MeshBuilder.textureUv = textures;
    }
}
