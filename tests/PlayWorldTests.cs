/*
 * Plays a world and works its blocks through the player's tools: digging times and drops, placing
 * blocks and special items, saplings and their growth, picking up loot, chests and the inventory,
 * what survives a reload, and block objects such as doors, fences, pipes, ladders and beds. Most
 * tests call Play and then Ahead or OnGround, which stand the player at column 0,0 and prepare a
 * cell two blocks ahead in +Z before aiming at it. Press(-1) is the left button, Press(-2) the
 * right, and every delay counts 30 frames to a second. The reload tests set "Save Every", wait
 * past it, call provisionKey and call Play again, which finds the saved seed file and reopens the
 * world instead of making a new one.
 */
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Host;
using UnityEngine;
using Xunit;

// Jobs 13-18: digging, placing, saplings, loot, the inventory and chests, using blocks.
public class PlayWorldTests : PlayTest
{
    // A block two steps ahead at foot height, aimed at.
    Vector3i Ahead(string type)
    {
        // The new block replaces whatever the world had there, and two frames run before AimAt
        // turns the player and camera to its centre.
        StandOn(0, 0);
        Vector3i f = Feet();
        Vector3i at = new Vector3i(f.X, f.Y, f.Z + 2);
        World[at] = new Block(BlockTypes.GetByName(type));
        Run(2);
        AimAt(at);
        return at;
    }

    [Fact]
    public void HoldingFireBreaksTheAimedBlockAfterItsTimeWithSoundParticlesAndADrop()
    {
        Play("42");
        // Rock is placed two cells ahead at foot height and aimed at.
        Vector3i rock = Ahead("Rock");
        Press(-1);
        Seconds(0.3f + 2.5f);   // the press delay, then most of Rock's 3 s
        Assert.Equal("Rock", World[rock].type.name);
        // 2.5 s of Rock's 3 s is about 0.83, past the 0.7 checked, and the rock is still whole.
        Assert.True(Get<Digger>("Tools/Digger").percentage > 0.7f);
        // The next 0.7 s takes the dig past 3 s, and the release runs one more frame.
        Seconds(0.7f);
        Release(-1);
        Assert.Equal(BlockTypes.None, World[rock].type);
        Assert.Equal("Rock", Get<AudioSource>("Tools/Digger").clip.name);
        Assert.NotNull(GameObject.Find("DigEffect(Clone)"));
        // The drop shows Rock in its hand-block model.
        Assert.Equal("Rock", Object.FindObjectOfType<BlockLoot>().GetComponentInChildren<HandBlock>().selected);
        // At least one particle moves sideways faster than 0.1, counting x and z together.
        Assert.Contains(GameObject.Find("DigEffect(Clone)").GetComponentsInChildren<ItemMotor>(), m => Mathf.Abs(m.velocity.x) + Mathf.Abs(m.velocity.z) > 0.1f);

        // A short press breaks nothing; the next starts afresh.
        World[rock] = new Block(BlockTypes.Rock);
        Run(2);
        AimAt(rock);
        // Neither press is held long enough on its own to reach Rock's 3 s, so the rock stands.
        Press(-1);
        Seconds(1f);
        Release(-1);
        Press(-1);
        Seconds(2.5f);
        Release(-1);
        Assert.Equal("Rock", World[rock].type.name);

        // With split touch controls a finger digs only once held past the firing timeout.
        GameSettings.SplitTouchControls = Input.multiTouchEnabled = true;
        // Press(0) is a finger, not a mouse button.
        Press(0);
        Seconds(0.5f);
        float dug = Get<Digger>("Tools/Digger").percentage;
        Release(0);
        // The setting is reset before the assert so a failing check does not leave it set.
        GameSettings.SplitTouchControls = false;
        // Half a second is under the timeout, so no digging has started.
        Assert.Equal(0f, dug);
    }

    [Fact]
    public void SurvivalBreaksEveryBlockInHalfASecondAndASafeboxDropsItsStacks()
    {
        Play("42", WorldMode.Survival);
        Vector3i safe = Ahead("Safebox");
        // Three stacks go into the box, one of them with a count of 0.
        World.SetChestContent(safe, new List<LootItem> { new LootItem { name = "Dirt", count = 5 }, new LootItem { name = "Sand", count = 0 }, new LootItem { name = "Fuel", count = 2 } });
        Press(-1);
        // The 0.3 s press delay plus 0.6 s covers the half-second break.
        Seconds(0.3f + 0.6f);
        Release(-1);
        Assert.Equal(BlockTypes.None, World[safe].type);
        // Breaking the box empties its stored content.
        Assert.Empty(World.GetChestContent(safe));
        List<string> drops = new List<string>();
        foreach (BlockLoot l in Object.FindObjectsOfType<BlockLoot>())
            drops.Add(l.GetComponentInChildren<HandBlock>().selected + " x" + l.count);
        foreach (Loot l in Object.FindObjectsOfType<Loot>())
            drops.Add(l.lootName + " x" + l.count);
        // Sorting makes the check independent of the order FindObjectsOfType returns; the Sand
        // stack of 0 drops nothing, and the box itself drops once.
        drops.Sort();
        Assert.Equal(new[] { "Dirt x5", "Fuel x2", "Safebox x1" }, drops);
    }

    [Fact]
    public void TheHoeRipensWheatStageByStageThenReapsFiveCrops()
    {
        Play("42");
        Vector3i wheat = Ahead("Wheat");
        // Equipping the hoe swaps the digger for the hoe tool.
        Give("Hoe", 1, true);
        Assert.True(Shown("Tools/Hoe"));
        Assert.False(Shown("Tools/Digger"));
        // Each 0.6 s press (0.3 s delay and 0.3 s of work) raises the wheat's data by one, from 1
        // to 3.
        for (int stage = 1; stage <= 3; stage++)
        {
            Press(-1);
            Seconds(0.3f + 0.3f);
            Release(-1);
            Assert.Equal(stage, World[wheat].data);
        }
        // A fourth press on the ripe wheat removes it and leaves one loot of five crops.
        Press(-1);
        Seconds(0.6f);
        Release(-1);
        Assert.Equal(BlockTypes.None, World[wheat].type);
        Loot crop = Object.FindObjectOfType<Loot>();
        Assert.Equal("Wheat Crop", crop.lootName);
        Assert.Equal(5, crop.count);
    }

    [Fact]
    public void TheHeldBlockShowsInTheHandAndATapPlacesItBesideTheAimedFace()
    {
        Play("42");
        Vector3i wall = Ahead("Rock");
        // before is the cell on the player's side of the wall, where a placed block lands.
        Vector3i before = new Vector3i(wall.X, wall.Y, wall.Z - 1);
        InvGameItem dirt = Give("Dirt", 3, true);
        Run(2);
        Assert.True(Shown("Tools/Placer"));
        Assert.Equal("Dirt", Get<HandBlock>("Tools/Hand").selected);
        // The hand mesh has vertices once the held block is built.
        Assert.True(Get<MeshFilter>("Tools/Hand").mesh.vertices.Length > 0);

        // A held press and the left button place nothing.
        Press(-2);
        Seconds(0.5f);
        Release(-2);
        Press(-1);
        Release(-1);
        Assert.Equal(BlockTypes.None, World[before].type);
        // A quick right tap places one dirt, so the stack drops from 3 to 2.
        Press(-2);
        Release(-2);
        Assert.Equal("Dirt", World[before].type.name);
        Assert.Equal(2, dirt.count);

        // An item that is no block puts the placer away.
        Give("Fuel", 1, true);
        Assert.False(Shown("Tools/Placer"));
        Assert.False(Shown("Tools/Hand"));
        Assert.True(Shown("Tools/Digger"));
    }

    [Fact]
    public void SpecialPlacersTakeTheirItemsAndKeepTheirRules()
    {
        Play("42");
        Vector3i wall = Ahead("Rock");
        Vector3i before = new Vector3i(wall.X, wall.Y, wall.Z - 1);
        // Wheat goes on dirt only.
        Give("Wheat", 2, true);
        Assert.True(Shown("Tools/FarmPlacer"));
        // With sand under the target cell, the farm placer refuses the wheat.
        World[before.X, before.Y - 1, before.Z] = new Block(BlockTypes.Sand);
        Run(2);
        Press(-2);
        Release(-2);
        Assert.Equal(BlockTypes.None, World[before].type);
        // With dirt under it, the same tap places the wheat.
        World[before.X, before.Y - 1, before.Z] = new Block(BlockTypes.Dirt);
        Run(2);
        Press(-2);
        Release(-2);
        Assert.Equal(BlockTypes.Wheat, World[before].type);

        // A door faces the side it was put against (south, 4).
        World[before] = new Block(BlockTypes.None);
        Give("Wood Door", 1, true);
        Assert.True(Shown("Tools/OrientedPlacer"));
        Assert.False(Shown("Tools/FarmPlacer"));
        Run(2);
        Press(-2);
        Release(-2);
        Assert.Equal("Wood Door", World[before].type.name);
        // getFace reads the facing from the block's data byte, and 4 is the expected face.
        Assert.Equal(4, Blocksters.Terrain.renderer.RYBUtil.getFace(World[before].data));
        // Placing the door also spawns its door object.
        Assert.NotNull(GameObject.Find("Door(Clone)"));
    }

    [Fact]
    public void ADropFallsHoversAndFliesIntoTheInventoryWhenThePlayerReachesIt()
    {
        Play("42");
        StandOn(0, 0);
        Vector3i f = Feet();
        // A dirt block one above foot height and three cells ahead, with air under it and rock
        // below that, gives the drop a fall of one cell.
        Vector3i high = new Vector3i(f.X, f.Y + 1, f.Z + 3);
        World[high] = new Block(BlockTypes.Dirt);
        World[high.X, f.Y, high.Z] = new Block(BlockTypes.None);
        World[high.X, f.Y - 1, high.Z] = new Block(BlockTypes.Rock);
        Run(2);
        AimAt(high);
        Press(-1);
        // 1.5 s digs the dirt, and its drop appears where it was.
        Seconds(1.5f);
        Release(-1);
        BlockLoot drop = Object.FindObjectOfType<BlockLoot>();
        Assert.Equal("Dirt", drop.GetComponentInChildren<HandBlock>().selected);
        Seconds(2f);
        // At rest on the ground (the body's middle is half a block above the drop's corner).
        float rest = drop.transform.position.y;
        // The body's middle sits half a block above the drop's corner, so rest + 0.5 must be at
        // most 0.2 above the ground level f.Y.
        Assert.InRange(rest + 0.5f, f.Y, f.Y + 0.2f);
        Run(2);
        Assert.True(drop.GetComponent<ItemMotor>().grounded);
        // Once grounded, the drop keeps the same height while its model bobs over five frames.
        Assert.Equal(rest, drop.transform.position.y);
        Transform model = drop.transform.Find("Model");
        float bob = model.localPosition.y;
        Run(5);
        Assert.NotEqual(bob, model.localPosition.y);
        // Three cells away, the drop has not yet been picked up.
        Assert.Equal(0, Collector.Count("Dirt", 0));

        // Moving 1.5 closer brings the player within reach, and two frames later the dirt is
        // counted.
        Player.transform.position += new Vector3(0, 0, 1.5f);
        Run(2);
        Assert.Equal(1, Collector.Count("Dirt", 0));
        Seconds(1f);
        // The drop flies to the player and is destroyed within a second.
        Assert.True(drop == null, "the drop did not reach the player");
        // A loot prefab spawned at the player is collected within two frames.
        Spawn("Loot/Fuel", Player.transform.position);
        Run(2);
        Assert.Equal(1, Collector.Count("Fuel", 0));
    }

    // An empty cell two steps ahead over the given ground, its ground aimed at.
    Vector3i OnGround(string ground)
    {
        StandOn(0, 0);
        Vector3i f = Feet();
        Vector3i at = new Vector3i(f.X, f.Y, f.Z + 2);
        World[at.X, at.Y - 1, at.Z] = new Block(BlockTypes.GetByName(ground));
        World[at] = new Block(BlockTypes.None);
        // The cell on the player's side is cleared too.
        World[at.X, at.Y, at.Z - 1] = new Block(BlockTypes.None);
        Run(2);
        // The aim is at the ground block under the empty cell, so a right tap places on its top
        // face.
        AimAt(new Vector3i(at.X, at.Y - 1, at.Z));
        return at;
    }

    [Fact]
    public void AnOakSaplingGrowsATrunkStepByStepThenItsCrownAndWax()
    {
        Play("42");
        Vector3i at = OnGround("Grass");
        Give("Oak Tree Plant", 1, true);
        // One-second steps let the growth finish within the test; the default, checked in a later
        // test, is 60.
        Get<PlantPlacer>("Tools/OakPlacer").growEvery = 1;
        Press(-2);
        Release(-2);
        Assert.Equal("Oak Tree Plant", World[at].type.name);
        GameObject plant = GameObject.Find("OakPlant");
        // The grow object sits at the cell's corner position.
        Assert.Equal(new Vector3(at.X, at.Y, at.Z), plant.transform.position);

        // Two seconds before it starts, then a trunk layer each second.
        Seconds(2.5f + 3f);
        for (int y = 0; y < 3; y++)
            Assert.Equal(BlockTypes.Bark, World[at.X, at.Y + y, at.Z].type);
        Assert.Equal(BlockTypes.None, World[at.X, at.Y + 3, at.Z].type);
        // After 12 s more, the grow object has destroyed itself.
        Seconds(12f);
        Assert.True(plant == null, "the plant did not finish");
        // Then the crown and three wax blocks.
        int leaves = 0, wax = 0;
        // The scan covers 18 layers up and 13 × 13 columns round the trunk.
        for (int y = 0; y < 18; y++)
            for (int x = -6; x <= 6; x++)
                for (int z = -6; z <= 6; z++)
                {
                    BlockType type = World[at.X + x, at.Y + y, at.Z + z].type;
                    leaves += type == BlockTypes.OakLeaves ? 1 : 0;
                    wax += type == BlockTypes.Paraffin ? 1 : 0;
                }
        Assert.Equal(3, wax);
        Assert.True(leaves > 20, leaves + " leaves");
    }

    [Fact]
    public void ASaplingGrowsOnlyOnItsGroundAndNotOnceItsBlockIsGone()
    {
        Play("42");
        Vector3i at = OnGround("Sand");
        Give("Oak Tree Plant", 1, true);
        Press(-2);
        Release(-2);
        Assert.Equal("Oak Tree Plant", World[at].type.name);
        // On sand the oak block is still placed, but no grow object starts.
        Assert.Null(GameObject.Find("OakPlant"));

        World[at] = new Block(BlockTypes.None);
        Run(2);
        // A cactus on the same sand does start one.
        Give("Cactus Plant", 1, true);
        Press(-2);
        Release(-2);
        GameObject cactus = GameObject.Find("CactusPlant");
        Assert.NotNull(cactus);
        World[at] = new Block(BlockTypes.None);
        // With its block removed, 3.5 s later the grow object is gone and no block has grown.
        Seconds(3.5f);
        Assert.True(cactus == null, "a sapling gone before its first step still grows");
        Assert.Equal(BlockTypes.None, World[at].type);
    }

    [Fact]
    public void ASavedSaplingStartsGrowingAgainAfterReloadOnItsGroundOnly()
    {
        // Saving every second makes sure the sapling is written before the reload.
        PlayerPrefs.SetFloat("Save Every", 1);
        Play("42");
        Vector3i at = OnGround("Grass");
        Give("Oak Tree Plant", 1, true);
        Press(-2);
        Release(-2);
        // An oak block set straight into the world on sand beside it checks that a chunk redraw
        // starts no grow object for it.
        World[at.X + 2, at.Y - 1, at.Z] = new Block(BlockTypes.GetByName("Sand"));
        World[at.X + 2, at.Y, at.Z] = new Block(BlockTypes.GetByName("Oak Tree Plant"));
        Seconds(1.5f);
        Assert.Single(Object.FindObjectsOfType<OakPlant>());   // a redrawn chunk starts none

        Object.FindObjectOfType<IAPManager>().provisionKey("42");
        // Play finds the saved seed file and loads the world instead of making it.
        Play();
        Seconds(2.5f);   // past the plant's first check of its block
        OakPlant[] plants = Object.FindObjectsOfType<OakPlant>();
        Assert.Single(plants);
        Assert.Equal(new Vector3(at.X, at.Y, at.Z), plants[0].transform.position);
        // growEvery is back at 60, since this test did not change it.
        Assert.Equal(60f, plants[0].growEvery);
    }

    [Fact]
    public void ATapOnAChestOpensItsWindowAndItsStacksMoveToTheInventory()
    {
        Play("42");
        Vector3i safe = Ahead("Safebox");
        // One stack of four fuel goes into the box.
        World.SetChestContent(safe, new List<LootItem> { new LootItem { name = "Fuel", count = 4 } });
        // A left tap on the box opens its window instead of digging.
        Press();
        Release();
        Assert.True(Shown("HUD/Chest"));
        Assert.Equal("4", Get<UILabel>("Chest/Slot0/Count").text);
        Click("Chest/Slot0");
        Click("HUD/OpenInventory");
        // Clicking the chest slot and then an inventory slot moves the four fuel over.
        Click("InventoryWindow/Slot0");
        Assert.Equal(4, Collector.Count("Fuel", 0));
        // The chest keeps its slot, with a count of 0.
        Assert.Equal(0, World.GetChestContent(safe)[0].count);
    }

    [Fact]
    public void TheInventoryAndTheHeldItemComeBackAfterReload()
    {
        // Saves run every two seconds, so the 3 s wait below lets at least one run after the
        // changes.
        PlayerPrefs.SetFloat("Save Every", 2);
        Play("7");
        Give("Dirt", 5, true);
        Give("Sand", 2);
        // Five dirt less two leaves three.
        Collector.Remove("Dirt", 0, 2);
        Seconds(3);

        Object.FindObjectOfType<IAPManager>().provisionKey("7");
        Play();
        Assert.Equal(3, Collector.Count("Dirt", 0));
        Assert.Equal(2, Collector.Count("Sand", 0));
        // The held item comes back too, so the placer shows again.
        Assert.Equal("Dirt", Collector.equiped().baseItem.name);
        Assert.True(Shown("Tools/Placer"));
    }

    [Fact]
    public void CollectingStacksFirstThenTakesAFreeSlotAndAFullInventoryRefuses()
    {
        Play("42");
        InventoryCollector c = Collector;
        // Dirt with data 0 and dirt with data 1 take two slots, and the second data-0 batch of 3
        // joins the first stack, making 5.
        Assert.True(c.Collect("Dirt", 0, 2));
        Assert.True(c.Collect("Dirt", 1, 1));
        Assert.True(c.Collect("Dirt", 0, 3));
        Assert.Equal(5, c.Count("Dirt", 0));
        // Data -1 counts every data value: 5 + 1 = 6.
        Assert.Equal(6, c.Count("Dirt", -1));
        Assert.Equal(c.storage.size - 2, c.EmptyCount());
        // Each extra dirt gets a new data value, so it fills a fresh slot until none are left.
        for (int i = 0; c.EmptyCount() > 0; i++)
            Assert.True(c.Collect("Dirt", (byte)(10 + i), 1));
        // A new item finds no slot, but dirt with data 0 still stacks onto the first slot, making
        // 6.
        Assert.False(c.Collect("Sand", 0, 1));
        Assert.True(c.Collect("Dirt", 0, 1));

        // Taking more than a stack empties it and takes the rest from the next, which is emptied
        // too when the rest is just what it holds.
        c.Remove("Dirt", -1, 7);
        Assert.Null(c.storage[0]);
        Assert.Null(c.storage[1]);
    }

    static int Count(string name)
    {
        // Counts the active objects whose name matches exactly, and Unity names prefab copies with
        // "(Clone)".
        int n = 0;
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            n += go.name == name ? 1 : 0;
        return n;
    }

    [Fact]
    public void DoorsPairFencesAndPipesJoinTheirNeighboursAndABlockIsUsedByNameAndData()
    {
        PlayerPrefs.SetFloat("Save Every", 1);
        Play("42");
        StandOn(0, 0);
        Vector3i f = Feet();
        // The south face, 4, is packed into the data byte.
        byte south = Blocksters.Terrain.renderer.RYBUtil.setFace(0, 4);
        World[f.X, f.Y, f.Z + 3] = new Block(BlockTypes.GetByName("Wood Door"), south);
        Run(2);
        // A second door is set one cell to the west, beside the first.
        World[f.X - 1, f.Y, f.Z + 3] = new Block(BlockTypes.GetByName("Wood Door"), south);
        Run(2);
        // Each door keeps one leaf.
        Assert.Equal(2, Count("Door(Clone)"));
        Assert.Equal(1, Count("Left"));
        Assert.Equal(1, Count("Right"));

        // Three fences and three pipes are set in rows, with two frames run after each pair.
        for (int x = 0; x < 3; x++)
        {
            World[f.X + x, f.Y, f.Z - 3] = new Block(BlockTypes.GetByName("Fence"));
            World[f.X + x, f.Y, f.Z + 5] = new Block(BlockTypes.GetByName("Electric Pipe"));
            Run(2);
        }
        // Three fences share two planks, and three pipes share two couplers.
        Assert.Equal(2, Count("Plank(Clone)"));
        Assert.Equal(2, Count("Coupler(Clone)"));
        // A dug block takes its object with it.
        World[f.X + 2, f.Y, f.Z + 5] = new Block(BlockTypes.None);
        Run(2);
        // Removing the end pipe leaves two pipe objects.
        Assert.Equal(2, Count("Pipe(Clone)"));
        // Reloaded, the blocks get their objects back.
        Seconds(1.5f);
        Object.FindObjectOfType<IAPManager>().provisionKey("42");
        Play();
        // After the reload the two pipes left share one coupler, and the fences get back three
        // fence objects and two planks.
        Assert.Equal(1, Count("Coupler(Clone)"));
        Assert.Equal(3, Count("Fence(Clone)"));
        Assert.Equal(2, Count("Plank(Clone)"));
        // A fence dug out takes its planks, not its neighbours.
        World[f.X + 1, f.Y, f.Z - 3] = new Block(BlockTypes.None);
        Run(2);
        Assert.Equal(2, Count("Fence(Clone)"));

        World[f] = new Block(BlockTypes.GetByName("Ladder"));
        Run(2);
        // A ladder in the feet's cell puts the motor into climbing.
        Assert.True(Player.GetComponent<CharacterMotor>().climb.climb);
        World[f] = new Block(BlockTypes.None);

        // A block is used only when its data matches the action's: this bed (data 1) does not sleep.
        World[f.X, f.Y, f.Z + 2] = new Block(BlockTypes.Bed, 1);
        Run(2);
        AimAt(new Vector3i(f.X, f.Y, f.Z + 2));
        float hour = Object.FindObjectOfType<DayTimeManager>().time;
        Press(-2);
        Release(-2);
        Seconds(2.2f);
        // Over 2.2 s the day clock moves by 0 to 0.1, so no sleep skipped time.
        Assert.InRange(Object.FindObjectOfType<DayTimeManager>().time - hour, 0f, 0.1f);
    }
}
