/*
 * Keeps a chest's item slots in step with the world's saved chest content at one block position.
 * LoadChest reads the stored LootItem list and fills it with any leftover entries from the older
 * key-value stores: PlayerPrefs for the chest and CharPrefs for the inventory. If anything moved,
 * it writes the list back, then turns each entry into an InvGameItem slot. While loading is set,
 * slot changes are not saved. After that, every slot change writes the whole list back to the
 * world at the same position.
 */
using UnityEngine;
using Blocksters.MathLib;
using System.Collections.Generic;
using Blocksters.Terrain;

public class ChestStorage : ItemStorage
{
    public TerrainLoader terrain;
    /// <summary>
    /// Legacy inventory keys are read from slot legacyInvStart up to, but not including,
    /// legacyInvSlots, so slots 29 to 43 by default.
    /// </summary>
    public string legacyInvName = "Inventory";
	public int legacyInvSlots = 44;
	public int legacyInvStart = 29;

    public string legacyChestName;
	public int legacyChestSlots;

	/// <summary>
	/// lootList lines up with the slots by index; an entry with count 0 stands for an empty slot.
	/// </summary>
	List<LootItem> lootList = new List<LootItem>();

	Vector3i position;
	bool loading;
	
	private void RemoveLegacyChestItem(string name, int index)
	{
		PlayerPrefs.DeleteKey(name + "_name_" + index);
		PlayerPrefs.DeleteKey(name + "_count_" + index);
		PlayerPrefs.DeleteKey(name + "_data_" + index);
	}
	/// <summary>
	/// Scans from index up to lastSlot and returns the first entry with a positive count, leaving
	/// index on that slot so the caller can delete its keys. If none is found, index ends at
	/// lastSlot and an empty LootItem with count 0 is returned.
	/// </summary>
	private LootItem GetItemFromLegacyChest(string name, ref int index, int lastSlot)
	{
		while (index < lastSlot) {						
			string itemName = PlayerPrefs.GetString(name + "_name_" + index, null);		
			int itemCount = PlayerPrefs.GetInt(name + "_count_" + index, 0);
			byte itemData = (byte)PlayerPrefs.GetInt(name + "_data_" + index, 0);
			if (itemCount > 0) {
                return new LootItem() { name = itemName, data = itemData, count = itemCount };
			}
			index++;
		}
        return new LootItem();
	}
	private void RemoveLegacyInv(string name, int index)
	{
		CharPrefs.Current().DeleteKey(name + "_name_" + index);
		CharPrefs.Current().DeleteKey(name + "_count_" + index);
		CharPrefs.Current().DeleteKey(name + "_data_" + index);
	}
	
	/// <summary>
	/// Same scan as GetItemFromLegacyChest, but over the current character's CharPrefs store.
	/// </summary>
	private LootItem GetItemFromLegacyInv(string name, ref int index, int lastSlot)
	{
		while (index < lastSlot) {						
			string itemName = CharPrefs.Current().GetString(name + "_name_" + index, null);		
			int itemCount = CharPrefs.Current().GetInt(name + "_count_" + index, 0);
			byte itemData = (byte)CharPrefs.Current().GetInt(name + "_data_" + index, 0);
			if (itemCount > 0) {
                return new LootItem() { name = itemName, data = itemData, count = itemCount };
            }
			index++;
		}
        return new LootItem();
	}
	
	
	/// <summary>
	/// Fills entries of current that have count 0, taking from the legacy chest first and then the
	/// legacy inventory, then appends entries until current holds size items. The result tells the
	/// caller whether current changed and must be saved. Survival worlds skip this.
	/// </summary>
	bool loadLegacyChest(List<LootItem> current)
	{
		if (TerrainLoader.Mode == Blocksters.Terrain.chunk.WorldMode.Survival) {
			return false;
		}

		bool updated = false;
		int chestStart = 0;
		int invStart = legacyInvStart;
        for (int index = 0; index < current.Count; index++)
        {
            LootItem item = current[index];
			if (item.count == 0) {
                item = GetItemFromLegacyChest(legacyChestName, ref chestStart, legacyChestSlots);
				if (item.count > 0) {
					updated = true;
					// Deleting the keys makes the next scan at chestStart read a count of 0 and
					// step past this slot.
					RemoveLegacyChestItem(legacyChestName, chestStart);
					current[index]  = item;
					continue;
				}
                item = GetItemFromLegacyInv(legacyInvName, ref invStart, legacyInvSlots);
                if (item.count > 0)
                {
					updated = true;
					RemoveLegacyInv(legacyInvName, invStart);
					current[index]  = item;
					continue;
				}
			
				// A count-0 entry that neither source can fill means both are drained, so the
				// remaining slots would find nothing either.
				return updated;
			}
		}

		// Example: with size 43 and 40 stored entries, up to 3 legacy items are appended here.
		for (int index = current.Count; index < size; index++) {
            LootItem item = GetItemFromLegacyChest(legacyChestName, ref chestStart, legacyChestSlots);
            if (item.count > 0)
            {
				updated = true;
				RemoveLegacyChestItem(legacyChestName, chestStart);
				current.Add(item);
				continue;
			}
			item = GetItemFromLegacyInv(legacyInvName, ref invStart, legacyInvSlots);
            if (item.count > 0)
            {
				updated = true;
				RemoveLegacyInv(legacyInvName, invStart);
				current.Add(item);
				continue;
			}
			
			return updated;
		}

		return updated;
	}

	public void LoadChest(Vector3i position)
	{
        // loading stops ItemChangeSave from rewriting the chest on each of the slot assignments
        // below.
        loading = true;
		Debug.Log(string.Format("Loading chest at position {0},{1},{2}", position.X, position.Y, position.Z));
		this.position = position;
		lootList = terrain.world.GetChestContent(position);		
		if (loadLegacyChest(lootList))
        {
			terrain.world.SetChestContent(position, lootList);
        }

        //Convert
        int index = 0;
        // Entries map to slots by position; slots past the end of lootList are cleared by the loop
        // after this one.
        foreach (var item in lootList){
            if (item.count == 0)
            {
                this[index++] = null;
            }
            else
            {
                InvBaseItem baseItem = InvDatabase.FindByName(item.name);
                InvGameItem gameItem = new InvGameItem(InvDatabase.FindItemID(baseItem), baseItem);
                gameItem.count = item.count;
                gameItem.data = item.data;
                this[index++] = gameItem;

            }
        }		
      
        while (index < size)
        {
            this[index++] = null;
        }
        loading = false;

	}
	protected override void Load()
	{
		
	}

	/// <summary>
	/// Builds the LootItem for the changed slot and writes the whole list back. The list is padded
	/// with empty entries first, so any key below size is in range even when the stored list was
	/// shorter.
	/// </summary>
	protected override void ItemChangeSave(int key, InvGameItem item)
	{
		if (loading) {
			return;
		}

        LootItem loot;
		if (item == null) {
            // An emptied slot is stored with an empty name and count 0.
            loot = new LootItem() {name = string.Empty};
		} 
		else {
            loot = new LootItem() { name = item.baseItem.name, count = item.count, data = item.data };
		}

		while (lootList.Count < size)
        {
			lootList.Add(new LootItem(){name = string.Empty});
		}
		lootList[key] = loot;
		terrain.world.SetChestContent(position, lootList);
		
	}
}
