using UnityEngine;

/// <summary>
/// An inventory window's slot over one slot of an ItemStorage: shows the item's icon and count,
/// kept in step with the storage slot, and is picked up from and dropped on (UIItemSlot).
/// </summary>
public class UIStorageSlot : UIItemSlot
{
    public ItemStorage storage;
    public int slot;
    public UISprite icon;
    public UILabel label;

    protected override InvGameItem observedItem
    {
        get { return storage[slot]; }
    }

    protected override InvGameItem Replace(InvGameItem item)
    {
        InvGameItem prev = storage[slot];
        storage[slot] = item;
        return prev;
    }

    void Start()
    {
        storage.subscribe(slot, OnItemChange);
        OnItemChange(slot, storage[slot]);
    }

    void OnDestroy()
    {
        storage.unsubscribe(slot, OnItemChange);
    }

    void OnItemChange(int index, InvGameItem item)
    {
        icon.spriteName = item != null ? item.baseItem.iconName : "";
        label.text = item != null ? item.count.ToString() : "";
    }
}
