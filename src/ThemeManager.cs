using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.generator;
using System.IO;
using UnityEngine;

public class ThemeManager : MonoBehaviour
{
	public Texture2D texture;
	
	public string filename = "textures.png";
	
	void Awake()
	{
		StartCoroutine(ChangeTexture());
	}
	
	private IEnumerator ChangeTexture()
	{
		string fullpath = Path.Combine(Application.persistentDataPath, filename); // This is the dir on Android or iOS (depends on writability...)
		string androidPath = Path.Combine("/sdcard/BlockStory", filename); // This is the path on Android device (A8)
		if (File.Exists(fullpath))
        {
            Debug.Log("Loading file " + fullpath + " for texture " + texture.name);
            WWW loader = new WWW("file://" + fullpath);
            // Waits until the file has been read before copying its image data into the texture.
            yield return loader;
            loader.LoadImageIntoTexture(texture);
        }
		else if (Application.platform == RuntimePlatform.Android && File.Exists(androidPath))
        {
            Debug.Log("Loading file " + androidPath + " for texture " + texture.name);
            WWW loader = new WWW("file://" + androidPath);
            yield return loader;
            loader.LoadImageIntoTexture(texture);
        }
	}
}
