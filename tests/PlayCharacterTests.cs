/*
 * Plays a character in the play scene and checks the crafting book, damage and death, skills,
 * saving and the day cycle against fixed numbers. Each test starts play with Play, lets game time
 * pass with Seconds or Run, drives the game through clicks, item grants and direct calls on the
 * player's components, then reads stats, labels and world state. Health and Stat look up the
 * player's components on every call, so they still work after a respawn or a new Play.
 */
using System.IO;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Host;
using UnityEngine;
using Xunit;

// Jobs 19-23: the crafting book, health, stats and skills, the saved state, day and night.
public class PlayCharacterTests : PlayTest
{
    static PlayerHealth Health
    {
        get { return Player.GetComponent<PlayerHealth>(); }
    }

    /// <summary>
    /// Returns the first CharStat on the player whose key matches, or null when there is none.
    /// </summary>
    static CharStat Stat(string key)
    {
        foreach (CharStat s in Player.GetComponents<CharStat>())
        {
            if (s.key == key)
                return s;
        }
        return null;
    }

    /// <summary>
    /// Opens on Safebox; Next goes to Hand Torch, and two Previous clicks from there land on the
    /// last recipe, so the pages wrap around.
    /// </summary>
    [Fact]
    public void CraftingBookTurnsItsPagesAndShowsALockedRecipeWithItsQuest()
    {
        Play();
        Click("Book");
        Assert.Equal("Safebox", Get<UILabel>("Recipe/Title").text);
        Assert.Equal("Safebox", Get<UISprite>("Recipe/Result").spriteName);
        Assert.Equal("Bark", Get<UISprite>("Recipe/Cell0").spriteName);
        Assert.False(Get<UISprite>("Recipe/Cell4").enabled);
        Click("CraftingBook/Next");
        Assert.Equal("Hand Torch", Get<UILabel>("Recipe/Title").text);
        Assert.Equal("4", Get<UILabel>("Recipe/Result/Count").text);
        Assert.Equal("2", Get<UILabel>("Recipe/Cell3/Count").text);

        Click("Recipe/Cell3");
        Assert.Equal("Bark", Get<UILabel>("Description/Name").text);
        Click("Recipe/Result");
        Assert.Equal("Hand Torch", Get<UILabel>("Description/Name").text);

        // The last recipe, locked until its quest is done.
        Click("CraftingBook/Previous");
        Click("CraftingBook/Previous");
        Assert.False(Shown("CraftingBook/Recipe"));
        // The title uses NGUI colour markup: [FF0000] turns the text red and [-] ends the colour.
        Assert.Equal("Trident [FF0000](Locked)[-]", Get<UILabel>("Locked/Title").text);
        Assert.Equal("Complete the quest Viking Trade\n", Get<UILabel>("Locked/Text").text);
        // The creative page is a Creative world's only.
        Assert.False(Shown("CraftingBook/Creative"));
    }

    /// <summary>
    /// The Creative page shows one row per database item; the third row, #2, is Dirt, and its count
    /// label is empty until some Dirt is held.
    /// </summary>
    [Fact]
    public void CreativePageListsTheItemsAndAddsThemByClickAndByHoldingUpToAFullStack()
    {
        Play(mode: WorldMode.Creative);
        Click("Book");
        Click("CraftingBook/Creative");
        Assert.Equal(Get<InvDatabase>("InventoryScript").items.Count, Commands.Find("CraftingBook/Items").transform.childCount);
        DisplayCreativeItem creative = Get<DisplayCreativeItem>("Items/CreativeItem(Clone)#2");
        Assert.Equal("Dirt", creative.name.text);
        Assert.Equal("", creative.countLable.text);
        Click("Items/CreativeItem(Clone)#2");
        Assert.Equal(1, Collector.Count("Dirt", 0));
        Assert.Equal("1", creative.countLable.text);

        // Held: after a second, one every 0.3 s; a release is a click.
        UICamera.Press(-1, creative.gameObject, Vector2.zero);
        Seconds(2.1f);
        UICamera.Release(-1);
        int held = Collector.Count("Dirt", 0);
        // The first click gave 1. Holding for 2.1 s repeats at about 1.0, 1.3, 1.6 and 1.9 s,
        // giving 4, and frame timing can add a fifth. The release counts as one more click.
        Assert.InRange(held, 1 + 4 + 1, 1 + 5 + 1);
        Seconds(1);
        Assert.Equal(held, Collector.Count("Dirt", 0));

        // The stack stops at 9999.
        Give("Dirt", 9990 - held);
        Click("CraftingBook/Creative");
        Assert.True(creative.Add(16));
        Assert.Equal(9999, Collector.Count("Dirt", 0));
        Click("Items/CreativeItem(Clone)#2");
        Assert.Equal(9999, Collector.Count("Dirt", 0));
    }

    [Fact]
    public void PlayerIsHurtArmourTakesPartDeathShowsThePanelAndRespawnHeals()
    {
        Play();
        CharStat health = Stat("Health");
        // A hit within the first ten seconds of play is ignored, so health stays at 100.
        Health.Attacked(-20, true);
        Assert.Equal(100, health.Value);
        Seconds(10.2f);
        Health.Attacked(-20, true);
        Assert.Equal(80, health.Value);
        // HealthBar's x scale is HealthMax's 3 times 80/100.
        Assert.Equal(2.4f, Commands.Find("HUD/HealthBar").transform.localScale.x, 3);
        Assert.Equal(3f, Commands.Find("HUD/HealthMax").transform.localScale.x);

        // Armour takes its part of a hit, but a hit does at least 5.
        Give("Shield", 1, true);
        // With the Shield, a 20 hit takes only 8 (100 to 80 to 72), while a 10 hit still takes the
        // minimum of 5 (72 to 67).
        Health.Attacked(-20, true);
        Assert.Equal(72, health.Value);
        Health.Attacked(-10, true);
        Assert.Equal(67, health.Value);

        // Respawned: healed, with 5% less experience.
        Player.GetComponent<Experience>().curExp = 60;
        Assert.False(Shown("HUD/Die"));
        Health.Attacked(-100, true);
        Assert.Equal(0, health.Value);
        Click("Die/Respawn");
        Seconds(1.5f);
        Assert.Equal(100, health.Value);
        Assert.False(Shown("HUD/Die"));
        // 60 experience less 5% is 57.
        Assert.Equal(57, Player.GetComponent<Experience>().curExp);
        // Another grace after the respawn.
        Health.Attacked(-20, true);
        Assert.Equal(100, health.Value);
    }

    [Fact]
    public void FallsFasterThan28HurtMoreTheFasterAndCactusHurtsOnceASecond()
    {
        // Waiting 10.2 s first gets past the opening grace period, so fall damage can land.
        Play(verDistance: 48);
        Seconds(10.2f);
        CharStat health = Stat("Health");
        // 46 blocks land at about -29.7 a second; no goblin's spawner is within 64 blocks, no mob hits.
        StandOn(-10, -124);
        Player.transform.position += new Vector3(0, 10, 0);
        Seconds(3);
        Assert.Equal(100, health.Value);
        // A 10-block drop did nothing; 46 blocks should take 28 to 31 health.
        Player.transform.position += new Vector3(0, 46, 0);
        Seconds(5);
        Assert.InRange(health.Value, 69f, 72f);
        // The thresholds add up: at -32 the fall hurts once and twice more.
        health.Value = 100;
        // One FallCheck at -32 takes 100 down to 4, a total of 96 from the thresholds it passes.
        Health.FallCheck(-32);
        Assert.Equal(4, health.Value);

        // Walking into a cactus hurts 5, at most once a second.
        health.Value = 100;
        Vector3i f = Feet();
        // Stacks three cactus blocks at +Z from the feet; an identity rotation faces the player
        // that way, so walking forward runs into them.
        for (int y = 0; y < 3; y++)
            World[f.X, f.Y + y, f.Z + 1] = new Block(BlockTypes.Cactus);
        Player.transform.rotation = Quaternion.identity;
        EngineHost.SetAxis("Vertical", 1);
        Seconds(2.5f);
        EngineHost.SetAxis("Vertical", 0);
        // 2.5 s against the cactus gives two or three hits of 5, since it hurts at most once a
        // second.
        Assert.InRange(health.Value, 85f, 90f);
    }

    [Fact]
    public void HardcoreDeathSpendsADragonHeartAndDropsTheInventoryThenEndsTheWorld()
    {
        Play(mode: WorldMode.Hardcore);
        Seconds(10.2f);
        Give("Dragon Heart", 2);
        Give("Dirt", 5);
        // The first death spends one Dragon Heart and drops the 5 Dirt as a single loot object.
        Health.Attacked(-200, true);
        Assert.Equal(1, Collector.Count("Dragon Heart", 0));
        Assert.Equal(0, Collector.Count("Dirt", 0));
        BlockLoot dropped = Assert.Single(Object.FindObjectsOfType<BlockLoot>());
        Assert.Equal(5, dropped.count);
        Click("Die/Respawn");
        // Waiting 11.7 s gets past the grace period after respawning, so the next hit kills.
        Seconds(11.7f);

        Collector.Remove("Dragon Heart", 0, 1);
        // With no heart left, death deletes the world folder and the button leads back to the
        // menu, which leaves no player-tagged object.
        Health.Attacked(-200, true);
        Assert.False(Directory.Exists(worldDir.FullName));
        Assert.Equal("Game over", Get<UILabel>("Die/Text").text);
        Assert.Equal("Exit to menu", Get<UILabel>("Die/Respawn/Label").text);
        Click("Die/Respawn");
        Run(2);
        Assert.Null(GameObject.FindWithTag("Player"));
    }

    [Fact]
    public void LevelUpGivesASkillPointThatAButtonSpendsAndManaRecovers()
    {
        Play();
        Experience experience = Player.GetComponent<Experience>();
        CharStat mana = Stat("Mana");
        Assert.False(Shown("Stats/SkillPoints"));
        Assert.Equal("Skill points: 0", Get<UILabel>("Stats/Skills").text);
        Assert.Equal("Fly speed [00FF00]+1.0", Get<UILabel>("Stats/FlySpeed").text);
        Assert.Equal("Dig speed [00FF00]0.0", Get<UILabel>("Stats/DigSpeed").text);
        // 150 experience gives level 1 with 50 left over, so this level cost 100.
        Player.SendMessage("AddjustCurrentExperience", 150);
        Assert.True(Shown("Stats/SkillPoints"));
        Assert.Equal("1", Get<UILabel>("Stats/SkillPoints").text);
        Assert.Equal("Skill points: 1", Get<UILabel>("Stats/Skills").text);
        Assert.Equal("1", Get<UILabel>("Stats/Level").text);
        Assert.Equal("50 / " + experience.maxExp, Get<UILabel>("Stats/Experience").text);
        Assert.Equal(Color.white, Get<UIWidget>("Stats/ManaLevelUp").color);

        Click("Stats/ManaLevelUp");
        // The point raises mana to 110; with no points left, the button loses its white colour and
        // Health stays at 100.
        Assert.Equal("Mana [00FF00]110.0 / 110.0", Get<UILabel>("Stats/Mana").text);
        Assert.False(Shown("Stats/SkillPoints"));
        Assert.NotEqual(Color.white, Get<UIWidget>("Stats/ManaLevelUp").color);
        // No point left: nothing is spent.
        Click("Stats/HealthLevelUp");
        Assert.Equal(100, Stat("Health").MaxValue);

        // Mana comes back by one a second.
        mana.Value = 50;
        // Mana recovers one a second: 50 plus 3 after 3.05 s is 53.
        Seconds(3.05f);
        Assert.Equal(53, mana.Value, 0);
    }

    [Fact]
    public void SkillsStopAtTheirCapsAndSurvivalKeepsManaFull()
    {
        Play(mode: WorldMode.Survival);
        Experience experience = Player.GetComponent<Experience>();
        SkillsModifier skills = Get<SkillsModifier>("Tools");
        experience.skillPoints = 3;
        // Caps are checked before the step: loot distance takes one past 6.
        skills.lootDistance = 5.95f;
        Click("Stats/LootSkillLevelUp");
        Click("Stats/LootSkillLevelUp");
        Assert.Equal(6.05f, skills.lootDistance, 3);
        Assert.Equal(2, experience.skillPoints);
        Assert.NotEqual(Color.white, Get<UIWidget>("Stats/LootSkillLevelUp").color);
        // Dig speed counts down and is shown on a 10 to 0 scale.
        Click("Stats/DigSpeedLevelUp");
        Assert.Equal(0.99f, skills.digSpeed, 3);
        // Dig speed falls from 1 to 0.99, shown as (1 - 0.99) × 10 = 0.1.
        Assert.Equal("Dig speed [00FF00]0.1", Get<UILabel>("Stats/DigSpeed").text);

        // A survival world keeps mana full.
        CharStat mana = Stat("Mana");
        mana.Value = 10;
        // In a Survival world, setting mana to 10 reads back as the full 100.
        Assert.Equal(100, mana.Value);
    }

    [Fact]
    public void LevelSkillsPositionAndTimeAreSavedEveryFewSecondsAndRestored()
    {
        // Saving every 2 seconds means the 3 seconds played include at least one save of level,
        // skills, position and time.
        PlayerPrefs.SetFloat("Save Every", 2);
        Play("42");
        Player.SendMessage("AddjustCurrentExperience", 150);
        Click("Stats/SwordAttackLevelUp");
        float sword = Get<SkillsModifier>("Tools").swordDamage;
        StandOn(0, 0);
        Seconds(3);
        Vector3 position = Player.transform.position;
        float time = Object.FindObjectOfType<DayTimeManager>().time;

        // The key is provisioned before the same world is played again.
        Object.FindObjectOfType<IAPManager>().provisionKey("42");
        Play();
        Run(2);
        Experience experience = Player.GetComponent<Experience>();
        Assert.Equal(1, experience.curLvl);
        Assert.Equal(50, experience.curExp);
        Assert.Equal(0, experience.skillPoints);
        Assert.Equal(sword, Get<SkillsModifier>("Tools").swordDamage);
        Assert.True((Player.transform.position - position).magnitude < 0.5f, "at " + Player.transform.position + " saved " + position);
        Assert.InRange(Object.FindObjectOfType<DayTimeManager>().time, time - 0.01f, time + 0.01f);
    }

    [Fact]
    public void ACorruptDigSpeedIsResetOnLoad()
    {
        CharPrefs.Create("Tester");
        CharPrefs.Load("Tester");
        // First Start set to 0 makes the game read the saved values: the out-of-range dig speed of
        // 0.05 goes back to 1, while the sword value of 4 is kept.
        CharPrefs.Current().SetInt("First Start", 0);
        CharPrefs.Current().SetFloat("Digging Speed modifier", 0.05f);
        CharPrefs.Current().SetFloat("Sword modifier", 4);
        CharPrefs.Current().Save();
        Play();
        Run(2);
        SkillsModifier skills = Get<SkillsModifier>("Tools");
        Assert.Equal(1f, skills.digSpeed);
        Assert.Equal(4f, skills.swordDamage);
    }

    [Fact]
    public void DayTurnsToNightLightFollowsTheSunAndSleepInABedSkipsTime()
    {
        Play();
        DayTimeManager day = Object.FindObjectOfType<DayTimeManager>();
        float start = day.timeInHours;
        Assert.InRange(start, 6f, 6.2f);
        Seconds(7.2f);
        // 7.2 s moves the clock by about 0.24 hours, so one game hour passes in about 30 seconds
        // of play.
        Assert.InRange(day.timeInHours - start, 0.23f, 0.25f);
        Assert.False(Shown("DayTime/Night"));
        float morning = RenderSettings.fogColor.r;

        // Sleep takes a fraction of a day: 0.25 adds 6 hours and makes the fog's red brighter,
        // then 0.5 adds 12 more, passes midnight, counts a day and shows the night overlay.
        day.Sleep(0.25f);
        Run(1);
        Assert.InRange(day.timeInHours - start, 6.23f, 6.25f);
        Assert.True(RenderSettings.fogColor.r > morning);
        day.Sleep(0.5f);
        Run(1);
        Assert.Equal(1, day.daysPassed);
        Assert.True(Shown("DayTime/Night"));
        Assert.True(RenderSettings.fogColor.r < morning);

        // A bed sleeps a third of a day away and heals.
        Vector3i f = Feet();
        World[f.X + 2, f.Y, f.Z] = new Block(BlockTypes.Bed);
        Run(2);
        AimAt(new Vector3i(f.X + 2, f.Y, f.Z));
        Stat("Health")._currentValue = 50;
        float before = day.time;
        Press();
        Release();
        Seconds(2.2f);
        // Using the bed skips about a third of a day, 0.33 to 0.35 of day.time, and heals to 100.
        Assert.InRange(day.time - before, 0.33f, 0.35f);
        Assert.Equal(100, Stat("Health").Value);

        // Under water the fog thickens.
        Assert.Equal(0.2f, RenderSettings.fogDensity);
        // Water at the block above the feet puts the head under water, so fog density rises from
        // 0.2 to 0.3.
        World[f.X, f.Y + 1, f.Z] = new Block(BlockTypes.Water);
        Run(1);
        Assert.Equal(0.3f, RenderSettings.fogDensity, 3);
    }
}
