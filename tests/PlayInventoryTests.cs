using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

// Jobs 14 and 17 through the inventory window: its slots, the equip slots, taps on objects, the windows' close buttons.
public class PlayInventoryTests : PlayTest
{
    // The left button held down on a slot, moved onto another slot (or the world: null) and let go.
    static void Drag(string from, string to)
    {
        UICamera.Press(-1, Find(from), Vector2.zero);
        UICamera.Move(-1, to == null ? null : Find(to), new Vector2(40, 40));
        UICamera.Release(-1);
        Run(1);
    }

    static string Count(int slot)
    {
        return Get<UILabel>("InventoryWindow/Slot" + slot + "/Count").text;
    }

    static InvEquipment Equipment
    {
        get { return GameObject.FindWithTag("Inventory").GetComponent<InvEquipment>(); }
    }

    [Fact]
    public void DirtDraggedOntoTheHandSlotIsTakenInHandAndStaysInItsSlot()
    {
        Play("42");
        StandOn(0, 0);
        Give("Sand", 2);
        Give("Dirt", 3);
        Click("HUD/OpenInventory");
        Assert.Equal("3", Count(1));
        Assert.Equal("Dirt", Get<UISprite>("InventoryWindow/Slot1/Icon").spriteName);

        Drag("InventoryWindow/Slot1", "InventoryWindow/Weapon");
        Assert.Equal("Dirt", Get<UISprite>("InventoryWindow/Weapon/Icon").spriteName);
        Assert.Equal("3", Count(1));
        Assert.True(Shown("Tools/Placer"));
        Assert.Equal("Dirt", Get<HandBlock>("Tools/Hand").selected);
    }

    [Fact]
    public void EquipSlotsTakeTheirKindPickingUnequipsAndADropOutsideLeavesTheItemInTheWorld()
    {
        Play("42");
        StandOn(0, 0);
        Give("Shield", 1);
        Give("Dirt", 3);
        Click("HUD/OpenInventory");
        Click("InventoryWindow/Slot0");
        Assert.Equal("", Count(0));
        // The shield is no hand item: it stays carried until the left hand's slot takes it, with its armour.
        Click("InventoryWindow/Weapon");
        Assert.Equal("Shield", UIItemSlot.GetDraggedItem().name);
        Assert.Null(Equipment.GetItem(InvBaseItem.Slot.Weapon));
        Click("InventoryWindow/LeftHand");
        Assert.Null(UIItemSlot.GetDraggedItem());
        Assert.Equal("1", Count(0));
        Assert.Equal(12, Player.GetComponent<PlayerHealth>().armor);

        // Picking from an equip slot puts the item away; it stays in its storage slot.
        Drag("InventoryWindow/Slot1", "InventoryWindow/Weapon");
        Click("InventoryWindow/Weapon");
        Assert.Null(UIItemSlot.GetDraggedItem());
        Assert.Null(Equipment.GetItem(InvBaseItem.Slot.Weapon));
        Assert.False(Shown("Tools/Placer"));
        Assert.Equal("3", Count(1));

        // Dropped outside the window, the stack lies in the world.
        Drag("InventoryWindow/Slot1", null);
        Assert.Equal("", Count(1));
        Assert.Equal(3, GameObject.Find("BlockLoot(Clone)").GetComponentInChildren<BlockLoot>().count);
    }

    [Fact]
    public void ATapReachesAnNpcUnlessABlockStandsBetween()
    {
        Play("42");
        StandOn(0, 0);
        Vector3i f = Feet();
        Spawn("Mobs/Viking", Player.transform.position + new Vector3(0, 0, 3));
        Run(1);
        QuestManager quests = GameObject.FindWithTag("Quests").GetComponent<QuestManager>();
        World[f.X, f.Y, f.Z + 2] = new Block(BlockTypes.Rock);
        AimAt(new Vector3i(f.X, f.Y, f.Z + 3));
        Press();
        Release();
        Assert.False(quests["Meet the Vikings"].IsActive());
        World[f.X, f.Y, f.Z + 2] = new Block(BlockTypes.None);
        Press();
        Release();
        Assert.True(quests["Meet the Vikings"].IsActive());
    }

    [Fact]
    public void WindowsOpenedFromTheHudCloseWithTheirCloseButtons()
    {
        Play();
        Inventory inventory = Get<Inventory>("InventoryScript");
        foreach (string[] w in new string[][] { new[] { "Book", "CraftingBook" }, new[] { "OpenBeds", "Beds" }, new[] { "OpenWorlds", "Worlds" },
                                                new[] { "OpenQuestList", "QuestList" }, new[] { "OpenInventory", "InventoryWindow" }, new[] { null, "Picture" } })
        {
            if (w[0] == null)
                inventory.SendMessage("ShowPicture");
            else
                Click("HUD/" + w[0]);
            Assert.True(inventory.isWindowOpen());
            Click(w[1] + "/Close");
            Assert.False(Shown(w[1]));
            Assert.False(inventory.isWindowOpen());
        }
    }
}
