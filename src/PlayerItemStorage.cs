/*
 * Stores each inventory slot in the current character's prefs under keys of the storage name, a
 * field tag and the slot index: name, count, data and an equipped flag. Awake runs Init, restores
 * the slots and re-equips flagged items, then calls SaveOnChange, which here also subscribes to
 * equipment events. Each item change rewrites all four keys of its slot, while each equip event
 * rewrites the flag of every slot.
 */
using UnityEngine;

public class PlayerItemStorage : ItemStorage
{
	public string storageName;
	public InvEquipment equipment;
	public int selected = -1;
	
	
	
	override protected void Load ()
	{
		// Falls back to the GameObject name only when the field is null, not when it is empty.
		string storageName = this.storageName ?? this.gameObject.name;
		Debug.Log("Loading storage " + storageName);
		for (int i = 0; i < slots.Length; i++)
		{
			string itemName = CharPrefs.Current().GetString(storageName + "_name_" + i);	
			int count = CharPrefs.Current().GetInt(storageName + "_count_" + i, 1);
			int data = CharPrefs.Current().GetInt(storageName + "_data_" + i, 0);
			int isEquipped = CharPrefs.Current().GetInt(storageName + "_eq_" + i, 0);
			
			// A slot saved as cleared has count 0 and is skipped; a missing count key defaults to
			// 1.
			if ((itemName != null) && (InvDatabase.FindByName(itemName) != null) && (count > 0)) {
				InvBaseItem item = InvDatabase.FindByName(itemName);
				int gameItemID = InvDatabase.FindItemID(item);
				InvGameItem gameItem = new InvGameItem(gameItemID);
				gameItem.count = count;
				// Stored as int, so the value is truncated to a byte.
				gameItem.data = (byte)data;
				this[i] = gameItem;
				
				if (isEquipped > 0) {
					Debug.Log("Equiping ");
					equipment.Equip(gameItem);
				}
			}
		}
	}
	
	/// <summary>
	/// Init must come first so slots exists when Load fills it.
	/// </summary>
	void Awake() {
		Init();
		Load();
		SaveOnChange();
	}
	
	override protected void SaveOnChange() {
		base.SaveOnChange();
		if (equipment != null) {
			equipment.ItemEquipped += ItemEquipChange;
		}
	}
	
	void ItemEquipChange(InvBaseItem.Slot slot, InvGameItem equippedItem)
	{
		string storageName = this.storageName ?? this.gameObject.name;
		for (int i = 0; i < slots.Length; i++)
		{
			InvGameItem item = slots[i].item;
			int isEquipped = ((item != null) && (equipment != null) && equipment.HasEquipped(item)) ? 1 : 0;
			CharPrefs.Current().SetInt(storageName + "_eq_" + i, isEquipped);
		}
	}
	
	override protected void ItemChangeSave(int key, InvGameItem item)
	{
		string storageName = this.storageName ?? this.gameObject.name;
		// A null item is saved as an empty name with count and data 0.
		CharPrefs.Current().SetString(storageName + "_name_" + key, (item == null) ? string.Empty : item.baseItem.name);
		CharPrefs.Current().SetInt(storageName + "_count_" + key, (item == null) ? 0 : item.count);
		CharPrefs.Current().SetInt(storageName + "_data_" + key, (item == null) ? 0 : item.data);
		bool equipped = (item != null) && (equipment != null) && equipment.HasEquipped(item);
		int isEquipped = equipped ? 1 : 0;
		if (equipped) {
			Debug.Log("saving this as true, " + storageName + "_eq_" + key + " with a " + isEquipped);
		}
		CharPrefs.Current().SetInt(storageName + "_eq_" + key, isEquipped);
	}
		
}
