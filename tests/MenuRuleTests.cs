/*
 * Tests the rules that the menu jobs depend on, calling the world manager and character
 * preferences directly rather than through clicks. One test covers how world folder names are
 * built; the other covers how character values are saved and loaded, with a separate store for a
 * Creative world.
 */
using System;
using System.IO;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

// The rules the menu jobs rest on.
public class MenuRuleTests : MenuTest
{
    [Fact]
    public void WorldNamesAreSanitisedAndNamesWithNothingLeftRefused()
    {
        WorldManager manager = new GameObject("Worlds").AddComponent<WorldManager>();
        // The slash is replaced by a space, and Cyrillic letters are kept as they are.
        manager.Create("Мой/мир", "1", WorldMode.Story);
        Assert.True(Directory.Exists(Path.Combine(data, "worlds", "Мой мир")));
        // Only slashes and asterisks are given; with nothing left after cleaning, the name is
        // refused.
        Exception e = Assert.Throws<Exception>(() => manager.Create("*/*", "1", WorldMode.Story));
        Assert.Equal("\"*/*\" is not a valid world name.", e.Message);
    }

    [Fact]
    public void CharacterValuesRoundTripThroughTheirFileByMode()
    {
        CharPrefs.Create("Ann");
        CharPrefs.Current().SetInt("gold", 5);
        CharPrefs.Current().SetFloat("speed", 1.5f);
        CharPrefs.Current().SetString("hat", "red");
        // While this Creative persistence is set, gold is stored apart from the value written
        // without one: 5 without, 99 with.
        IWorldPersistence creative = new FSWorldPersistence(new DirectoryInfo(Path.Combine(data, "w")), "1") { Mode = WorldMode.Creative };
        TerrainLoader.GlobalPersistence = creative;
        CharPrefs.Current().SetInt("gold", 99);
        CharPrefs.Current().Save();
        // Creating a character whose name already exists throws.
        Assert.Throws<Exception>(() => CharPrefs.Create("Ann"));

        TerrainLoader.GlobalPersistence = null;
        CharPrefs.Load("Ann");
        Assert.Equal(5, CharPrefs.Current().GetInt("gold"));
        Assert.Equal(1.5f, CharPrefs.Current().GetFloat("speed"));
        Assert.Equal("red", CharPrefs.Current().GetString("hat"));
        TerrainLoader.GlobalPersistence = creative;
        Assert.Equal(99, CharPrefs.Current().GetInt("gold"));
        TerrainLoader.GlobalPersistence = null;
    }
}
