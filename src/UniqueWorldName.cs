/*
 * Fills the label with the first "My World N" name, counting N up from 1, that no existing world
 * uses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UniqueWorldName : MonoBehaviour {
	public WorldManager worldManager;
	public UILabel label;

	void Start()
	{
		var worlds = worldManager.List();
		var existingNames = new HashSet<string>(worlds.Select(w => w.name));
		var name = "My World 1";
	
		// If 1 and 2 are taken, this yields "My World 3".
		var idx = 2;
		while(existingNames.Contains(name))
		{
			name = "My World " + idx;
			idx++;
		}

		label.text = name;
	}
}
