using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

// Jobs 14 and 17 through the inventory window, and taps on objects.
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

    [Fact]
    public void EquipSlotsTakeTheirKindPickingUnequipsAndADropOutsideLeavesTheItemInTheWorld()
    {
        Play("42");
        StandOn(0, 0);
        Give("Shield", 1);
        Give("Dirt", 3);
        Click("HUD/OpenInventory");
        Assert.Equal("Dirt", Get<UISprite>("InventoryWindow/Slot1/Icon").spriteName);
        // Dirt dragged onto the hand's slot is in hand and stays in its storage slot; picked from there, it is put away.
        Drag("InventoryWindow/Slot1", "InventoryWindow/Weapon");
        Assert.Equal("Dirt", Get<UISprite>("InventoryWindow/Weapon/Icon").spriteName);
        Assert.True(Shown("Tools/Placer"));
        Assert.Equal("Dirt", Get<HandBlock>("Tools/Hand").selected);
        Assert.Equal("3", Count(1));
        Click("InventoryWindow/Weapon");
        Assert.Null(UIItemSlot.GetDraggedItem());
        Assert.Null(Collector.equipment.GetItem(InvBaseItem.Slot.Weapon));
        Assert.False(Shown("Tools/Placer"));
        Assert.Equal("3", Count(1));
        // Taken again, the block shows in the hand again.
        Drag("InventoryWindow/Slot1", "InventoryWindow/Weapon");
        Assert.True(Get<MeshFilter>("Tools/Hand").mesh != null);
        Click("InventoryWindow/Weapon");

        // The shield is no hand item: it stays carried until the left hand's slot takes it, with its armour.
        Click("InventoryWindow/Slot0");
        Assert.Equal("", Count(0));
        Click("InventoryWindow/Weapon");
        Assert.Equal("Shield", UIItemSlot.GetDraggedItem().name);
        Assert.Null(Collector.equipment.GetItem(InvBaseItem.Slot.Weapon));
        Click("InventoryWindow/LeftHand");
        Assert.Null(UIItemSlot.GetDraggedItem());
        Assert.Equal("1", Count(0));
        Assert.Equal(12, Player.GetComponent<PlayerHealth>().armor);

        // Dropped outside the window, the stack lies in the world.
        Drag("InventoryWindow/Slot1", null);
        Assert.Equal("", Count(1));
        Assert.Equal(3, GameObject.Find("BlockLoot(Clone)").GetComponentInChildren<BlockLoot>().count);
        Click("InventoryWindow/Close");
        Assert.False(Shown("InventoryWindow"));
        Assert.False(Get<Inventory>("InventoryScript").isWindowOpen());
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
}