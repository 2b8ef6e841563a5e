using System;
using UnityEngine;
using Blocksters.Terrain.chunk;

/// <summary>
/// Takes the hand tool that the item in the weapon slot calls for: the tool listed under the
/// item's name, else the block placer when the item is a block, else none; the digger is held
/// unless the taken tool digs in its place. The hand shows the held block.
/// </summary>
public class EquippedTool : MonoBehaviour
{
    [Serializable]
    public class ItemTool
    {
        public string item;
        public GameObject tool;
    }

    public InvEquipment equipment;
    public ItemTool[] itemTools = new ItemTool[0];
    public GameObject blockTool;
    public GameObject digger;
    public GameObject handTool;

    void Start()
    {
        equipment.ItemEquipped += OnItemEquipped;
        OnItemEquipped(InvBaseItem.Slot.Weapon, equipment.GetItem(InvBaseItem.Slot.Weapon));
    }

    void OnItemEquipped(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot != InvBaseItem.Slot.Weapon)
            return;
        string name = item != null ? item.baseItem.name : null;
        BlockType type = null;
        try
        {
            type = BlockTypes.GetByName(name);
        }
        catch (Exception)
        {
        }
        GameObject taken = type != null ? blockTool : null;
        foreach (ItemTool t in itemTools)
        {
            if (t.item == name)
                taken = t.tool;
        }
        foreach (ItemTool t in itemTools)
        {
            if (t.tool != taken)
                t.tool.SetActive(false);
        }
        if (blockTool != taken)
            blockTool.SetActive(false);
        if (taken == null || taken.GetComponent<Placer>() == null)
            handTool.SetActive(false);
        digger.SetActive(taken == null || taken.GetComponent<Digger>() == null);
        if (taken != null)
            taken.SetActive(true);
        if (type != null && handTool.activeSelf)
            handTool.BroadcastMessage("SelectBlock", new Block(type, item.data));
    }
}
