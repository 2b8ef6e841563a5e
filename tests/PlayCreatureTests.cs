using System.IO;
using System.Linq;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Host;
using UnityEngine;
using Xunit;

// Jobs 24-29: mobs and their AI, pets, NPCs and quests, beds and world teleport, the riding and flying tools.
public class PlayCreatureTests : PlayTest
{
    static MOBManagement Mobs
    {
        get { return GameObject.FindWithTag("MOBManager").GetComponent<MOBManagement>(); }
    }

    static float Distance(GameObject a, GameObject b)
    {
        return Vector3.Distance(a.transform.position, b.transform.position);
    }

    // The nearest live mob of a kind (its prefab's name).
    static GameObject Nearest(string kind)
    {
        GameObject nearest = null;
        foreach (BehaviourController c in Object.FindObjectsOfType<BehaviourController>())
        {
            if (c.name == kind + "(Clone)" && !c.GetComponent<Health>().dead && (nearest == null || Distance(c.gameObject, Player) < Distance(nearest, Player)))
                nearest = c.gameObject;
        }
        return nearest;
    }

    // A copy of a mob prefab on the ground of the column at a position.
    static GameObject SpawnOnGround(string path, Vector3 at)
    {
        int x = Mathf.FloorToInt(at.x), y = Mathf.FloorToInt(at.y) + 3, z = Mathf.FloorToInt(at.z);
        while (!World[x, y, z].IsSolid)
            y--;
        return Spawn(path, new Vector3(x + 0.5f, y + 1.85f, z + 0.5f));
    }

    [Fact]
    public void TheGeneratorsSpawnersBringASheepAGoblinAndAVikingNearTheStart()
    {
        Play("42");
        // A new world's player stands in column (0,0), each kind of mob near.
        Vector3i f = Feet();
        Assert.True(f.X == 0 && f.Z == 0);
        foreach (string kind in new string[] { "Sheep", "Goblin", "Viking" })
            Assert.True(Distance(Nearest(kind), Player) < 30, kind);
        GameObject goblin = Mobs.closestEnemyMob(Player.transform.position);
        goblin.GetComponent<Health>().dead = true;
        Assert.NotSame(goblin, Mobs.closestEnemyMob(goblin.transform.position));

        // A spawner's data is its MOBTypes: a bat spawner brings a bat, once.
        World[f.X + 3, f.Y, f.Z] = new Block(BlockTypes.DesertBirdSpawner, MOBTypes.Bat);
        WaitForWorld();
        World[f.X + 3, f.Y + 4, f.Z] = new Block(BlockTypes.Rock);   // the chunk loads again
        WaitForWorld();
        GameObject bat = Nearest("Bat");
        Assert.Single(Object.FindObjectsOfType<BehaviourController>(), c => c.name == "Bat(Clone)");
        Assert.True(Distance(bat, Player) < 10);

        // The mobs go with their chunk and come back with it.
        StandOn(f.X + 200, f.Z);
        Assert.True(bat == null);
        StandOn(f.X, f.Z);
        Assert.NotNull(Nearest("Bat"));
    }

    [Fact]
    public void AGoblinChasesAndHitsThePlayerAndWandersAgainOnceThePlayerHasRunAway()
    {
        Play("195");
        StandOn(100, -68);   // 30 blocks and more from any spawner
        GameObject goblin = Spawn("Mobs/Goblin", Player.transform.position + new Vector3(6, 0, 0));
        CharStat health = Player.GetComponent<PlayerHealth>().health;
        for (int i = 0; i < 40 && health.Value == 100; i++)
            Seconds(0.5f);
        Assert.True(health.Value < 100 && Distance(goblin, Player) < 4);

        // 25 blocks off, beyond its range (15), it walks about.
        StandOn(100, -43);
        Seconds(1.5f);
        Assert.True(Distance(goblin, goblin.GetComponent<BehaviourController>().target) > 15);
        Vector3 heading = goblin.transform.forward;
        Seconds(7);
        Assert.True(Vector3.Dot(heading, goblin.transform.forward) < 0.9999f);
        Assert.True(Distance(goblin, Player) > 15);
    }

    [Fact]
    public void AttacksNeedRangeFacingAndAClearLineAndTargetsFollowTheKind()
    {
        Play("42");
        StandOn(0, 0);
        Vector3 p = Player.transform.position;
        GameObject goblin = Spawn("Mobs/Goblin", p + new Vector3(0, 0, 2));
        Spawn("Mobs/Sheep", p + new Vector3(0, 0, 8));
        GameObject pet = Spawn("Pets/Wolf", p + new Vector3(0, 0, 4));
        Run(1);
        Seconds(1.1f);
        // An enemy goes for the closest of animals, NPCs, the pet and the player; a pet never for the player.
        BehaviourController c = goblin.GetComponent<BehaviourController>();
        Assert.Same(Player, c.target);
        Assert.Same(goblin, pet.GetComponent<BehaviourController>().target);

        goblin.transform.position = p + new Vector3(0, 0, 2);
        goblin.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        Assert.True(c.CanAttack());
        goblin.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        Assert.False(c.CanAttack());
        goblin.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        goblin.transform.position = p + new Vector3(0, 0, 3.2f);
        Assert.False(c.CanAttack());
        goblin.transform.position = p + new Vector3(0, 0, 2.5f);
        Vector3i between = new Vector3i(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), Mathf.FloorToInt(p.z) + 1);
        World[between.X, between.Y, between.Z] = new Block(BlockTypes.Rock);
        Assert.False(c.CanAttack());
        World[between.X, between.Y, between.Z] = new Block(BlockTypes.None);
        Assert.True(c.CanAttack());
    }

    [Fact]
    public void TheWolfSoulSummonsAPetThatFollowsThePlayerAndGainsExperienceFromAKill()
    {
        Play("195");
        StandOn(100, -68);   // 30 blocks and more from any spawner
        Give("Wolf Soul", 1, true);
        Run(1);
        Click("HUD/Summon");
        GameObject pet = GameObject.FindWithTag("Pet");
        Assert.True(Distance(pet, Player) > 4);
        pet.GetComponent<Health>().curHealth = 40;

        // Again: the pet goes; a third time it comes back, its health kept.
        Click("HUD/Summon");
        Run(1);
        Assert.True(pet == null);
        Click("HUD/Summon");
        pet = GameObject.FindWithTag("Pet");
        Assert.Equal(40, pet.GetComponent<Health>().curHealth);

        // It kills the nearest animal, for experience.
        Seconds(3);
        GameObject sheep = SpawnOnGround("Mobs/Sheep", pet.transform.position + (pet.transform.position - Player.transform.position).normalized * 2);
        sheep.GetComponent<Health>().maxHealth = sheep.GetComponent<Health>().curHealth = 5;
        for (int i = 0; i < 30 && sheep != null; i++)
            Seconds(0.5f);
        Assert.True(sheep == null);
        Assert.True(pet.GetComponent<PetExperience>().curExp > 0);

        // Left far behind (beyond 30), it comes to the player's side.
        StandOn(100, -18);
        Seconds(1);
        Assert.True(Distance(pet, Player) < 6);
    }

    [Fact]
    public void PetExperienceLevelsItUpToThirtyAndIsKeptByName()
    {
        Play("42");
        GameObject pet = Spawn("Pets/Wolf", Player.transform.position + new Vector3(0, 0, 30));
        Run(2);
        PetExperience exp = pet.GetComponent<PetExperience>();
        BehaviourController c = pet.GetComponent<BehaviourController>();
        Health health = pet.GetComponent<Health>();
        float attack = c.attackDamage, hp = health.maxHealth;

        // Past the threshold: a level, more attack and health, 5% more to the next.
        exp.AddjustCurrentExperience(100);
        Assert.Equal(0, exp.curLvl);
        exp.AddjustCurrentExperience(1);
        Assert.Equal(1, exp.curLvl);
        Assert.Equal(1, exp.curExp);
        Assert.Equal(105, exp.maxExp);
        Assert.Equal(attack + 5, c.attackDamage);
        Assert.Equal(hp + 20, health.maxHealth);
        Assert.Equal("Lvl 1", exp.label.text);
        Assert.Equal(1, CharPrefs.Current().GetInt(pet.name + " Current Level", 0));

        // Losing is 5%, rounded down; levels stop at 30 with the bar full.
        exp.AddjustCurrentExperience(40);
        exp.LostExp();
        Assert.Equal(39, exp.curExp);
        exp.AddjustCurrentExperience(100000);
        Assert.Equal(30, exp.curLvl);
        Assert.Equal(exp.maxExp, exp.curExp);
        Assert.Equal(exp.barLength, exp.expBar.transform.localScale.x);
    }

    [Fact]
    public void AVikingIsNamedAndGivesItsQuestsInOrder()
    {
        Play("42");
        GameObject viking = Nearest("Viking");
        string name = viking.GetComponent<NPCNames>().nameLable.text;
        Assert.StartsWith("Erik ", name);
        Assert.Contains(name.Substring(5), File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "NPCNames.xml")));
        Seconds(1.1f);
        Assert.True(viking.transform.Find("Quest").gameObject.activeSelf && viking.transform.Find("Talk").gameObject.activeSelf);

        // Through the talk button alone (NPCButton): an angry NPC takes no click; a click takes the first quest, the
        // second waits for it.
        viking.GetComponent<CharacterQuest>().quests.Clear();
        viking.GetComponent<Health>().angry = true;
        UICamera.Click(viking);
        QuestManager quests = GameObject.FindWithTag("Quests").GetComponent<QuestManager>();
        Assert.False(quests["Meet the Vikings"].IsActive());
        viking.GetComponent<Health>().angry = false;
        UICamera.Click(viking);
        Assert.Equal("Meet the Vikings", Get<QuestEntry>("HUD/QuestList/List/QuestRow(Clone)").label.text);
        Assert.True(Find("HUD/QuestList/Background").transform.localScale.y > 0f);
        Seconds(1.1f);
        Assert.False(viking.transform.Find("Talk").gameObject.activeSelf);
    }

    [Fact]
    public void APlacedBedAndABoughtWorldOfTheSameModeAreListedAndTeleportThere()
    {
        Play("42");
        StandOn(0, 0);
        Vector3i f = Feet();
        Vector3i wall = new Vector3i(f.X, f.Y, f.Z + 2);
        World[wall] = new Block(BlockTypes.Rock);
        Run(2);
        AimAt(wall);
        Give("Bed", 1, true);
        Run(2);
        Press(-2);
        Release(-2);
        Vector3i bed = new Vector3i(f.X, f.Y, f.Z + 1);
        Assert.Equal(BlockTypes.Bed, World[bed].type);
        // The one bed is spent and the hand empty; the right button placed it and did not sleep.
        Assert.Null(Collector.equiped());
        Assert.True(Object.FindObjectOfType<DayTimeManager>().timeInHours < 7f);

        // Far off, the bed list takes the player back: just above it, falling since.
        StandOn(f.X + 30, f.Z);
        Click("HUD/OpenBeds");
        UICamera.Click(Find("HUD/Beds/List/BedRow(Clone)"));
        Run(1);
        Assert.False(Shown("HUD/Beds"));
        Vector3 at = Player.transform.position;
        Assert.True(at.x == bed.X + 0.5f && at.z == bed.Z + 0.5f && at.y > bed.Y + 1.5f && at.y <= bed.Y + 2);

        // Only bought worlds of this mode are listed.
        WorldManager manager = Object.FindObjectOfType<WorldManager>();
        manager.Create("Other", "7", WorldMode.Story).Save("last.pos", Vector3.zero);
        manager.Create("Built", "8", WorldMode.Creative);
        manager.Create("Unpaid", "9", WorldMode.Story);
        foreach (string seed in new[] { "7", "8", "42" })
            manager.iap.provisionKey(seed);
        Click("HUD/OpenWorlds");
        UIWorldItem[] worlds = GameObject.Find("HUD/Worlds/List").GetComponentsInChildren<UIWorldItem>();
        Assert.Equal(new[] { "Other", "Test" }, System.Array.ConvertAll(worlds, w => w.label.text).OrderBy(n => n));
        // The background stretches over the two rows.
        Assert.Equal(2f, Find("HUD/Worlds/Background").transform.localScale.y);
        UIWorldItem other = System.Array.Find(worlds, w => w.label.text == "Other");
        UICamera.Click(other.gameObject);
        Run(1);
        Assert.False(Shown("HUD/Worlds"));
        WaitForWorld();
        Assert.Equal("7", TerrainLoader.GlobalPersistence.seed);
        // The player stands in its column (0,0).
        Assert.True(Feet().X == 0 && Feet().Z == 0 && World[0, Feet().Y - 1, 0].type != BlockTypes.None);
    }

    [Fact]
    public void JetPackAndFlyingLiftThePlayerWhileFuelOrManaLast()
    {
        Play("42");
        StandOn(0, 0);
        CharacterMotor motor = Player.GetComponent<CharacterMotor>();
        float gravity = motor.flying.gravity;

        // The jet pack flies on Graviton, one every 30 s.
        Give("Jet Pack", 1, true);
        Run(2);
        Assert.False(motor.flying.flying);
        Give("Graviton", 2);
        Seconds(3.1f);
        Assert.True(motor.flying.flying);
        Assert.Equal(-2, motor.flying.gravity);
        Seconds(27);
        Assert.Equal(1, Collector.Count("Graviton", 0));
        Collector.equipment.Unequip(InvBaseItem.Slot.Weapon);
        Assert.False(motor.flying.flying);
        Assert.Equal(gravity, motor.flying.gravity);

        // Flight costs 5 mana a second (1 comes back) and ends with it.
        CharStat mana = Player.GetComponent<FlyController>().mana;
        mana.Value = 12f;
        Click("HUD/Flying");
        Assert.True(motor.flying.flying);
        Seconds(3.1f);
        Assert.False(motor.flying.flying);
        Assert.False(Get<UICheckbox>("HUD/Flying").isChecked);
        mana.Value = 0;
        Click("HUD/Flying");
        Assert.False(motor.flying.flying);
    }

    [Fact]
    public void TheDivingSuitPumpsAirOnFuel()
    {
        Play("42");
        StandOn(0, 0);
        Breathe breathe = Player.GetComponent<Breathe>();
        CharStat breath = Player.GetComponent<PlayerHealth>().breath;
        float air = breathe.airBreathAdj;
        Give("Fuel", 1);
        Give("Diving Suit", 1, true);
        Run(2);
        // At full breath the pump idles.
        Assert.False(Get<SubmarineTool>("Tools/Submarine").enginePump);
        Assert.Equal(-100, breathe.liquidBreathAdj);
        breath.Value = 50;
        Seconds(3.1f);
        Assert.True(Get<SubmarineTool>("Tools/Submarine").enginePump);
        Assert.Equal(100, breathe.airBreathAdj);
        Collector.equipment.Unequip(InvBaseItem.Slot.Weapon);
        Assert.Equal(air, breathe.airBreathAdj);
    }

    [Fact]
    public void TheBoatItemPutsThePlayerInABoatThatTheAxesDriveAndTurn()
    {
        Play("42");
        StandOn(0, 0);
        InvGameItem item = Give("Boat", 1, equip: true);
        Run(1);
        Transform boat = Find("Boat").transform;
        Assert.False(Player.GetComponent<CharacterMotor>().enabled);
        float heading = boat.eulerAngles.y;
        Vector3 start = boat.position;
        EngineHost.SetAxis("Vertical", 1);
        Seconds(1);
        Vector3 moved = boat.position - start;
        Assert.True(Vector3.Dot(moved, Quaternion.Euler(0, heading, 0) * Vector3.forward) > 1f);
        Assert.Equal(boat.position.x, Player.transform.position.x, 2);
        EngineHost.SetAxis("Vertical", 0);
        EngineHost.SetAxis("Horizontal", 1);
        Seconds(1);
        Assert.Equal(50f, Angle(boat.eulerAngles.y - heading), 0);

        Player.GetComponentInChildren<EquippedTool>().equipment.Unequip(item.baseItem.slot);
        Assert.False(boat.gameObject.activeSelf);
        Assert.True(Player.GetComponent<CharacterMotor>().enabled);
    }

    [Fact]
    public void TntBlowsASphereOfBlocks()
    {
        Play("42");
        Vector3i f = Feet();
        Vector3i at = new Vector3i(f.X + 12, f.Y - 3, f.Z);
        World[at.X, at.Y, at.Z] = new Block(BlockTypes.GetByName("TNT"));
        GameObject tnt = Spawn("Blocks/TNT", new Vector3(at.X + 0.5f, at.Y + 0.5f, at.Z + 0.5f));
        Seconds(6.5f);   // first look after 3 s, then the delay of 4 s
        Assert.Equal("TNT", World[at.X, at.Y, at.Z].type.name);
        Seconds(1.5f);
        Assert.Equal(BlockTypes.None, World[at.X, at.Y, at.Z].type);
        Assert.Equal(BlockTypes.None, World[at.X + 5, at.Y, at.Z].type);   // 25 < 27
        Assert.NotEqual(BlockTypes.None, World[at.X, at.Y - 6, at.Z].type);
        Seconds(3.5f);
        Assert.True(tnt == null);

        // TNT whose block is dug away before the fuse goes with it.
        World[at.X, at.Y - 6, at.Z] = new Block(BlockTypes.Rock);
        tnt = Spawn("Blocks/TNT", new Vector3(at.X + 0.5f, at.Y - 5.5f, at.Z + 0.5f));
        Seconds(3.5f);
        Assert.True(tnt == null);

        // TNT without its blinking marker blows all the same, and goes.
        World[at.X, at.Y - 6, at.Z] = new Block(BlockTypes.GetByName("TNT"));
        tnt = Spawn("Blocks/TNT", new Vector3(at.X + 0.5f, at.Y - 5.5f, at.Z + 0.5f));
        tnt.GetComponent<Tnt>().selection = null;
        Seconds(11f);
        Assert.Equal(BlockTypes.None, World[at.X, at.Y - 6, at.Z].type);
        Assert.True(tnt == null);
    }

    [Fact]
    public void TheBossCallsGoblinsBreathesFireFliesAfterAHighTargetAndDies()
    {
        Play("195");
        StandOn(0, 0);
        GameObject boss = SpawnOnGround("Mobs/GoblinBoss", Player.transform.position - new Vector3(0, 0, 2));
        BehaviourController c = boss.GetComponent<BehaviourController>();
        // Near the player it breathes fire and calls two goblins.
        bool breathed = false;
        for (int i = 0; i < 20; i++)
        {
            Seconds(0.5f);
            breathed |= c.breathEffect.activeSelf;
        }
        Assert.True(breathed);
        Assert.Equal(2, Object.FindObjectsOfType<BehaviourController>().Count(m => m.name == "Goblin(Clone)"));

        // A player 7 blocks above it: it flies.
        Vector3i f = Feet();
        for (int y = 0; y < 7; y++)
            World[f.X, f.Y + y, f.Z] = new Block(BlockTypes.Rock);
        StandOn(f.X, f.Z);
        Seconds(3);
        Assert.True(boss.GetComponent<AICharacterMotor>().flying.flying);

        // Dead, it pays its target, the player; its goblins die with it.
        Experience experience = Player.GetComponent<Experience>();
        int exp = experience.curExp;
        boss.GetComponent<Health>().AddjustCurrentHealth(-1000);
        Seconds(4);
        Assert.True(boss == null);
        Assert.True(experience.curExp >= exp + 10);
        Seconds(2.5f);
        Assert.DoesNotContain(Object.FindObjectsOfType<BehaviourController>(), m => m.name == "Goblin(Clone)");
    }
}
