// Stand-in for NGUI's inventory example (InvStat, InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemSlot, UIEquipmentSlot) with the members the game added to it.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvStat
{
    public enum Identifier
    {
        Speed,
        Gravity,
        JumpHeight,
        SwimSpeed,
        WaterGravity,
        FlySpeed,
        Armor,
        RedLight,
        GreenLight,
        BlueLight,
        LootDistance,
    }

    // Added stats add their amount; Percent stats scale the sum by amount percent.
    public enum Modifier
    {
        Added,
        Percent,
    }

    public Identifier id;
    public Modifier modifier;
    public float amount;
}

[System.Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Weapon,
        LeftHand,
    }

    // Unique within its database.
    public int id16;
    public string name;
    public string description;
    public Slot slot = Slot.None;
    public UIAtlas iconAtlas;
    public string iconName = "";
    public List<InvStat> stats = new List<InvStat>();

    // The game's additions: whether the item can be picked up, dropped and used up; the prefab
    // dropped in its place (null: the block loot); a mob spawner item; the pet a soul summons.
    public bool collectable;
    public GameObject loot;
    public bool spawner;
    public string soulResource;
}

[System.Serializable]
public class InvGameItem
{
    public delegate void OnCountChangeDelegate(InvGameItem item);

    // The game's addition: raised whenever count changes.
    public event OnCountChangeDelegate OnCountChange;

    // The game's addition: the block data of the item.
    public byte data;

    int mBaseItemID;
    InvBaseItem mBaseItem;
    int mCount = 1;

    public InvGameItem(int id)
    {
        mBaseItemID = id;
    }

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        mBaseItemID = id;
        mBaseItem = baseItem;
    }

    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null)
            {
                mBaseItem = InvDatabase.FindByID(mBaseItemID);
            }
            return mBaseItem;
        }
    }

    // The base item's name, which is what the game looks items up by.
    public string name
    {
        get { return (baseItem != null) ? baseItem.name : null; }
    }

    // The game's addition: how many the stack holds.
    public int count
    {
        get { return mCount; }
        set
        {
            if (mCount != value)
            {
                mCount = value;
                if (OnCountChange != null)
                {
                    OnCountChange(this);
                }
            }
        }
    }

    // The game's addition: baseValue plus this item's stats of that kind and modifier.
    public float AddStats(InvStat.Identifier id, InvStat.Modifier modifier, float baseValue)
    {
        if (baseItem != null)
        {
            foreach (InvStat stat in baseItem.stats)
            {
                if (stat.id == id && stat.modifier == modifier)
                {
                    baseValue += stat.amount;
                }
            }
        }
        return baseValue;
    }

    public override string ToString()
    {
        return name + " x" + mCount + " (" + data + ")";
    }
}

// A list of base items; an item's id is the database's id in the high 16 bits and the item's id16 in the low ones.
public class InvDatabase : MonoBehaviour
{
    public int databaseID = 0;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    static InvDatabase[] list
    {
        get { return FindObjectsOfType<InvDatabase>(); }
    }

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list)
        {
            if (db.databaseID == (id >> 16))
            {
                foreach (InvBaseItem item in db.items)
                {
                    if (item.id16 == (id & 0xFFFF))
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }

    public static InvBaseItem FindByName(string exact)
    {
        foreach (InvDatabase db in list)
        {
            foreach (InvBaseItem item in db.items)
            {
                if (item.name == exact)
                {
                    return item;
                }
            }
        }
        return null;
    }

    // -1 when the item is in no database.
    public static int FindItemID(InvBaseItem item)
    {
        foreach (InvDatabase db in list)
        {
            if (db.items.Contains(item))
            {
                return (db.databaseID << 16) | item.id16;
            }
        }
        return -1;
    }
}

// The items worn, one a slot.
public class InvEquipment : MonoBehaviour
{
    public delegate void ItemEquippedDelegate(InvBaseItem.Slot slot, InvGameItem item);

    // The game's addition: raised whenever a slot gets another item (or none).
    public event ItemEquippedDelegate ItemEquipped;

    InvGameItem[] mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

    // Puts the item in its base item's slot; an item with no slot is not equipped. Returns the item replaced.
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None)
        {
            Debug.LogWarning("Can't equip " + item + ": it has no slot");
            return null;
        }
        return Replace(item.baseItem.slot, item);
    }

    public InvGameItem Unequip(InvBaseItem.Slot slot)
    {
        return Replace(slot, null);
    }

    // The game's addition.
    public void UnequipAll()
    {
        for (int i = 0; i < mItems.Length; i++)
        {
            if (mItems[i] != null)
            {
                Replace((InvBaseItem.Slot)i, null);
            }
        }
    }

    public bool HasEquipped(InvGameItem item)
    {
        return System.Array.IndexOf(mItems, item) >= 0;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        return mItems[(int)slot];
    }

    // The game's addition: baseValue with every equipped item's stats of that kind: the Added
    // amounts summed onto it, then scaled by the Percent amounts.
    public float ApplyStats(InvStat.Identifier id, float baseValue)
    {
        float percent = 0f;
        foreach (InvGameItem item in mItems)
        {
            if (item != null)
            {
                baseValue = item.AddStats(id, InvStat.Modifier.Added, baseValue);
                percent = item.AddStats(id, InvStat.Modifier.Percent, percent);
            }
        }
        return baseValue * (1f + percent / 100f);
    }

    InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvGameItem prev = mItems[(int)slot];
        mItems[(int)slot] = item;
        if (ItemEquipped != null)
        {
            ItemEquipped(slot, item);
        }
        return prev;
    }
}

// An inventory slot that can be picked up from and dropped onto; the item being carried is shared by all slots.
public abstract class UIItemSlot : MonoBehaviour
{
    static InvGameItem mDraggedItem;
    static UIItemSlot mOrigin;

    protected abstract InvGameItem observedItem { get; }

    // Puts item in the slot and returns what was there.
    protected abstract InvGameItem Replace(InvGameItem item);

    // The game's addition: the item being carried, or null.
    public static InvGameItem GetDraggedItem()
    {
        return mDraggedItem;
    }

    // The game's addition: the carried item left the inventory (dropped into the world).
    public void DropOnDesktop()
    {
        mDraggedItem = null;
    }

    void OnClick()
    {
        if (mDraggedItem != null)
        {
            OnDrop(null);
        }
        else if (observedItem != null)
        {
            Pick();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (mDraggedItem == null && observedItem != null)
        {
            Pick();
        }
    }

    void Pick()
    {
        mOrigin = this;
        mDraggedItem = Replace(null);
    }

    void OnDrop(GameObject go)
    {
        mDraggedItem = Replace(mDraggedItem);
    }

    // Puts the carried item back in the slot it was picked from and returns what was there.
    protected static InvGameItem PutBack(InvGameItem item)
    {
        return mOrigin.Replace(item);
    }
}

// The slot of one kind of the equipment. The equipped item stays in its storage slot: a dropped item of this
// kind is equipped and goes back where it was picked from; one of another kind stays carried; picking unequips.
public class UIEquipmentSlot : UIItemSlot
{
    public InvEquipment equipment;
    public InvBaseItem.Slot slot;
    public UISprite icon;

    protected override InvGameItem observedItem
    {
        get { return equipment.GetItem(slot); }
    }

    void Start()
    {
        equipment.ItemEquipped += (kind, item) => Show();
        Show();
    }

    void Show()
    {
        icon.spriteName = observedItem != null ? observedItem.baseItem.iconName : "";
    }

    protected override InvGameItem Replace(InvGameItem item)
    {
        if (item == null)
        {
            equipment.Unequip(slot);
            return null;
        }
        if (item.baseItem.slot != slot)
        {
            return item;
        }
        equipment.Equip(item);
        return PutBack(item);
    }
}
