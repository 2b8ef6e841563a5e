/*
 * Unloads each listed asset from memory once, when the component starts.
 */
using System;
using UnityEngine;

public class Cleanup : MonoBehaviour
{
	public UnityEngine.Object[] assets;
	
	void Start()
	{
		foreach(UnityEngine.Object asset in assets)
		{
			Resources.UnloadAsset(asset);
		}
		
	}
}
