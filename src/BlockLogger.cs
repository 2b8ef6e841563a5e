/*
 * Logs each block type's name with its zero-based list index in two-digit hex, once at start.
 */
using UnityEngine;

public class BlockLogger : MonoBehaviour {
	// Use this for initialization
	void Start () {
		var i = 0;
		var output = string.Empty;
		foreach (var t in Blocksters.Terrain.chunk.BlockTypes.blocks) {
			output += string.Format("{0} = 0x{1:x2}\n", t.name, i);
			++i;
		}
		
		Debug.Log(output);
		
	}
}
