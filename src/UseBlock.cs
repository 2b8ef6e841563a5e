/*
 * Maps used blocks to actions. Use checks each configured entry whose name equals the block type's
 * name and whose data equals the block's data, and sends that entry's message, with the block, to
 * its target object.
 */
using UnityEngine;
using System;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class UseBlock : MonoBehaviour
{
    [Serializable]
    public class BlockAction
    {
        public string name;
        public int data;
        public GameObject target;
        public string message;
    }

    public BlockAction[] blockAction;
    // Use is called when the player uses a block
    public void Use(Block block)
    {
        string name = block.type.name;
        // No break follows a match, so every matching entry fires, in array order.
        foreach (var v in blockAction) {
            if (v.name == name && block.data == v.data) {
                Debug.Log("Using block " + name);
                v.target.SendMessage(v.message, block, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
