/*
 * Adds, counts and removes items in an ItemStorage, uses up items held in the equipment's weapon
 * and left-hand slots, and spawns dropped loot in the world. Collect first adds to a slot with the
 * same name and data. If there is none, it fills the first null slot. When either succeeds it
 * raises OnCollect with that slot's item. CanGroup, EmptyCount and Count also treat an item with
 * no base item as empty.
 */
using UnityEngine;
using System;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using Blocksters.Terrain.renderer;

public class InventoryCollector : MonoBehaviour
{
    public ItemStorage storage;
    public UIItemSlot equipSlot;
    public GameObject drops;

    public GameObject[] playerPanelSlots;

    public GameObject[] craftTables;

    public InvEquipment equipment;
    
    public GameObject inventory;

    public event OnCollectDelegate OnCollect;
    public delegate void OnCollectDelegate(InvGameItem item);

	/// <summary>
	/// Only name and data decide the match; count does not affect the result.
	/// </summary>
	public bool CanGroup(string name, byte data, int count)
    {
        foreach (var item in storage)
        {
			if (item == null || item.baseItem == null)
            {
				continue;
			}
			if (item.baseItem.name == name && item.data == data)
            {
				return true;
			}
		}
		return false;
	}
	
	public int EmptyCount()
    {
		int retval = 0;
        foreach (var item in storage)
        {
			if (item == null || item.baseItem == null)
            {
				retval++;
            }
        }
		return retval;
	}

	/// <summary>
	/// A data of -1 matches any data value; the result is the summed count over all matching slots.
	/// </summary>
	public int Count(string name, int data)
    {
		int retval = 0;
        foreach (var item in storage)
        {
			if (item == null || item.baseItem == null){				
				continue;
			}
			if (item.baseItem.name == name) {
				if (item.data == data || data == -1) {
					retval += item.count;
				}
			}
		}
		return retval;
	}
	
	public InvGameItem equiped()
	{
        return equipment.GetItem(InvBaseItem.Slot.Weapon);
	}

		
	/// <summary>
	/// Takes one from a collectable weapon-slot stack and unequips it at zero; any exception inside
	/// is caught and ignored.
	/// </summary>
	public void Consume()
	{
        try
        {
			InvGameItem item = equipment.GetItem(InvBaseItem.Slot.Weapon);
			if (item != null && item.baseItem.collectable){
				item.count--;

				if (item.count <= 0) {
					equipment.Unequip(InvBaseItem.Slot.Weapon);
				}
			}
		}
		catch (Exception e){
		}
	}

	public void ConsumeLeftHand()
	{
		try {
			InvGameItem item = equipment.GetItem(InvBaseItem.Slot.LeftHand);
			if (item != null && item.baseItem.collectable) {
				
				item.count--;
				
				if (item.count <= 0) {
					equipment.Unequip(InvBaseItem.Slot.LeftHand);
				}
			}		
		} 
		catch (Exception e) {
		}
	}
	
	/// <summary>
	/// Takes count units from matching slots in slot order, clearing each slot it empties. Example:
	/// stacks of 3 and 5 with count 4 clear the first slot, leaving count 1, then reduce the second
	/// stack to 4. If the matching stacks hold less than count, all of them are cleared.
	/// </summary>
	public void Remove(string name, int data, int count)
	{
        for(int key = 0; key < storage.size; key++){
			
            var item = storage[key];
            if (item == null)
            {
				continue;
			}
			if (item.baseItem.name != name)
            {
				continue;
			}
			if (item.data != data && data != -1)
            {
				continue;
			}
			
			// Strictly greater, so a stack equal to the remaining count is cleared instead of
			// being left at zero.
			if (item.count > count){
				item.count -= count;
				return;
			}
			else {
                count -= item.count;
                storage[key] = null;
			}
		}
	}
	
	public bool CollectBlock (Block block, int count)
	{
        return Collect(block.type.name, block.data, count);
	}
	
	public bool Collect(string name, byte data, int count)
    {
		Debug.Log("Collected block: " + name +  " Data: " + data);  

        InvGameItem item;
		if (AddToExisting(name, data, count, out item))
        {
            if (OnCollect != null)
            {
                OnCollect(item);
            }
			return true;
		}
        if (AddToEmpty(name, data, count, out item))
        {
            if (OnCollect != null)
            {
                OnCollect(item);
            }
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The whole count goes onto the first slot with the same name and data.
	/// </summary>
	bool AddToExisting(string name, byte data, int count, out InvGameItem invItem)
    {
        foreach (var item in storage)
        {
			if (item == null){
				continue;
			}
			
			if (item.baseItem.name == name && item.data == data)
            {
                item.count += count;
                invItem = item;
				return true;
			}
		}
        invItem = null;
		return false;
	}
	
	/// <summary>
	/// Returns false when the name is not in InvDatabase or when no slot is null.
	/// </summary>
	bool AddToEmpty(string name, byte data, int count, out InvGameItem newItem)
    {
        InvBaseItem item = InvDatabase.FindByName(name);
        if (item == null){ 
            Debug.LogError("Tried to collect block " + name + " but it was not in item database");
            newItem = null;
			return false;
        }
		
		for (int key = 0; key < storage.size; key++)
        {
			InvGameItem invItem = storage[key];
			if (invItem == null){
                newItem = new InvGameItem(InvDatabase.FindItemID(item));
                newItem.data = data;
                newItem.count = count;
                storage[key] = newItem;
				return true;
			}
		}
        newItem = null;
		return false;
	}

    public void DropLoot(Vector3i currentBlock, InvGameItem item, bool pickup)
    {
        DropLoot(currentBlock, item.name, item.data, item.count, pickup);
    }

    /// <summary>
    /// Items with a loot prefab spawn it at the block's centre in x and z. Others spawn the generic
    /// drops object at the block corner, showing the block itself. Unknown or non-collectable names
    /// drop nothing.
    /// </summary>
    public void DropLoot(Vector3i currentBlock, string name, byte data, int count, bool pickup)
    {
		InvBaseItem item = InvDatabase.FindByName(name);
		if (item == null) {
			return;
		}
		if (!item.collectable) {
			return;
		}
		
        if (item.loot != null)
        {
            try
            {
                // For slab block types, data is rewritten with RYBUtil.setFace(data, 2); an
                // exception from the lookup leaves data as it was passed.
                BlockType bt = BlockTypes.GetByName(name);
                if (bt.shape == BlockType.Shape.Slab)
                {
                    data = RYBUtil.setFace(data, 2);
                }
            }
            catch (Exception e)
            {

            }
			GameObject obj = (GameObject)Instantiate(item.loot, new Vector3(currentBlock.X + 0.5f, (float)currentBlock.Y, currentBlock.Z + 0.5f), transform.rotation);
			// BroadcastMessage calls the matching method on every component of the spawned object
			// and its children, such as Loot.SetData and Loot.SetCount.
			obj.BroadcastMessage("SetData", data);
			obj.BroadcastMessage("SetCount", count);	
            obj.BroadcastMessage("SetPickup", pickup);
        } 
        else 
        {			
			GameObject obj = (GameObject) Instantiate(drops, new Vector3(currentBlock.X, (float)currentBlock.Y, currentBlock.Z), transform.rotation);
			Block blockToDrop = new Block(BlockTypes.GetByName(name), data);
			obj.BroadcastMessage("SelectBlock", blockToDrop);
			obj.BroadcastMessage("SetCount", count);
            obj.BroadcastMessage("SetPickup", pickup);

		}
    }
}
