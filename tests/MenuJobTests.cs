/*
 * Drives the Menu scene through the same commands a player's clicks, typing and touches produce,
 * one fact per job, and checks labels, shown panels, files under the temporary data folder and
 * engine state. Each test first lays out world folders, character files or preference keys, then
 * calls Open and steps time with Run, where one frame is a thirtieth of a second. One test instead
 * runs the whole host twice through Host, feeding its standard input, and then reads the state the
 * second run leaves in the static engine.
 */
using System;
using System.IO;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;
using Host;
using UnityEngine;
using Xunit;

// Jobs 1-8: the Menu scene as a player uses it.
public class MenuJobTests : MenuTest
{
    [Fact]
    public void MenuOpensWithMusicAndAFreeWorldName()
    {
        World("My World 1", "1", WorldMode.Story);
        Open();
        Material background = Get<MeshRenderer>("Menu/Background").material;
        Vector2 offset = background.GetTextureOffset("_MainTex");
        // Thirty frames is one second, long enough for the background's texture offset to have
        // moved.
        Run(30);
        Assert.NotEqual(offset, background.GetTextureOffset("_MainTex"));
        Assert.True(Get<AudioSource>("Menu/Music").isPlaying);

        Click("Menu/Main/NewWorld");
        Run(1);
        Assert.False(Shown("Menu/Main"));
        // "My World 1" already exists, so the suggested name moves on to the next free number.
        Assert.Equal("My World 2", Get<UILabel>("Menu/NewWorld/Name").text);
        Assert.Equal(Language.Get("Desc_Story"), Get<UILabel>("Menu/NewWorld/Description").text);
        Click("Menu/NewWorld/Modes/Hardcore");
        Assert.Equal(Language.Get("Desc_Hardcore"), Get<UILabel>("Menu/NewWorld/Description").text);
    }

    [Fact]
    public void CreateWorldRefusesATakenNameThenCreatesIt()
    {
        World("Castle", "7", WorldMode.Story);
        Open();
        Click("Menu/Main/NewWorld");
        Type("Menu/NewWorld/Name", "Castle");
        Click("Menu/NewWorld/Create");
        Assert.Equal("A world named \"Castle\" already exists.", Get<UILabel>("Menu/Error/Message").text);
        Click("Menu/Error/Ok");

        // The "?" is dropped from the folder name, so the seed is read back from "Farm".
        Type("Menu/NewWorld/Name", "Farm?");
        Type("Menu/NewWorld/Seed", "42");
        Click("Menu/NewWorld/Modes/Creative");
        Click("Menu/NewWorld/Create");
        Assert.Equal("42", File.ReadAllText(Path.Combine(data, "worlds", "Farm", "seed.txt")));
        Assert.Equal(WorldMode.Creative, TerrainLoader.Mode);
        Assert.True(Shown("Menu/Profiles"));
        Assert.False(Shown("Menu/NewWorld"));
    }

    /// <summary>
    /// Access dates put New first, then Old, then Bought, but Bought is expected first because the
    /// key it receives matches Bought's seed.
    /// </summary>
    [Fact]
    public void WorldListPutsPurchasedFirstThenMostRecent()
    {
        Directory.SetLastAccessTime(World("Old", "1", WorldMode.Story).FullName, new DateTime(2020, 1, 1));
        Directory.SetLastAccessTime(World("New", "2", WorldMode.Hardcore).FullName, new DateTime(2024, 1, 1));
        Directory.SetLastAccessTime(World("Bought", "3", WorldMode.Creative).FullName, new DateTime(2019, 1, 1));
        Open();
        // The provisioned key equals the seed given to Bought.
        Get<IAPManager>("Menu/Actions").provisionKey("3");
        Get<UIWorldStorage>("Menu/Main/Worlds").Refresh();
        Run(1);

        var slots = Get<UIWorldStorage>("Menu/Main/Worlds").slots;
        WorldDisplay[] rows = Array.ConvertAll(slots.ToArray(), s => s.GetComponent<WorldDisplay>());
        Assert.Equal(new[] { "Bought", "New", "Old" }, Array.ConvertAll(rows, r => r.label.text));
        // Row 0 is the purchased Creative world: white label, no padlock. Row 1 is the unpurchased
        // Hardcore world: red label, a shown padlock and the skull sprite.
        Assert.Equal(Color.white, rows[0].label.color);
        Assert.True(rows[0].padlock == null);
        Assert.Equal("Creative", rows[0].typeSprite.spriteName);
        Assert.Equal(Color.red, rows[1].label.color);
        Assert.True(rows[1].padlock != null && rows[1].padlock.activeSelf);
        Assert.Equal("SkullDie", rows[1].typeSprite.spriteName);
    }

    [Fact]
    public void LockedWorldOpensTheUnlockWindowAndTheStoreLeavesItLocked()
    {
        World("Island", "99", WorldMode.Story);
        Open();
        // World(Clone) is the only row, since just one world folder exists.
        Click("Menu/Main/Worlds/World(Clone)");
        Assert.False(Shown("Menu/Main"));

        Click("Menu/Unlock/Buy");
        Assert.Contains("world_key", StoreStandIn.Requests);
        Assert.True(Shown("Menu/Unlock"));
        Assert.Null(TerrainLoader.GlobalPersistence);
        // While the world stays locked, loading it by name throws and no persistence is set.
        Assert.Throws<IOException>(() => Get<WorldManager>("Menu/Actions").Load("Island"));

        // A purchase the store completes (only a test makes one) unlocks the world.
        StoreStandIn.MarkPurchasedForTest("world_key");
        Run(1);
        Click("Menu/Main/Worlds/World(Clone)");
        Assert.True(Shown("Menu/Profiles"));
        Assert.Equal("99", TerrainLoader.GlobalPersistence.seed);
    }

    [Fact]
    public void DeleteWorldAsksFirst()
    {
        DirectoryInfo cave = World("Cave", "5", WorldMode.Story);
        Open();
        Click("Menu/Main/Worlds/World(Clone)/Delete");
        Assert.False(Shown("Menu/Main"));
        Assert.Equal("Delete the world \"Cave\"?", Get<UILabel>("Menu/Question/Label").text);
        Click("Menu/Question/No");
        Assert.True(Directory.Exists(cave.FullName));

        Click("Menu/Main/Worlds/World(Clone)/Delete");
        Click("Menu/Question/Yes");
        Assert.False(Directory.Exists(cave.FullName));
        Assert.True(Shown("Menu/Main"));
        Assert.Empty(Get<UIWorldStorage>("Menu/Main/Worlds").slots);
    }

    [Fact]
    public void CharactersAreDeletedCreatedAndPickedIntoThePlayScene()
    {
        CharPrefs.Create("Bob");
        string level = null;
        Open();
        // Replaces the scene loader set up for every test, so the requested level name is captured
        // instead of a scene being loaded.
        EngineHost.LevelLoader = name => level = name;
        Click("Menu/Main/NewWorld");
        Click("Menu/NewWorld/Create");
        Run(1);
        Click("Menu/Profiles/List/Profile(Clone)/Delete");
        Assert.Equal("Delete the character \"Bob\"?", Get<UILabel>("Menu/Question/Label").text);
        Click("Menu/Question/Yes");
        Assert.False(File.Exists(Path.Combine(data, "characters", "Bob.chr")));

        Click("Menu/Profiles/List/NewProfile(Clone)");
        Type("Menu/ProfileName/Name", "Alice");
        Click("Menu/ProfileName/Create");
        Assert.True(File.Exists(Path.Combine(data, "characters", "Alice.chr")));
        Assert.True(Shown("Menu/Loading"));
        Assert.NotNull(GameObject.Find("Fade"));
        // Ninety frames is three seconds, enough for the fade to finish and the level to be
        // requested.
        Run(90);
        Assert.Equal("PlayingMobile", level);
    }

    [Fact]
    public void SettingsAreAppliedSavedAndResetKeepsPurchases()
    {
        // Stored before Open, so the menu reads it at start and leaves the music off.
        PlayerPrefs.SetInt("Sound", 0);
        Open();
        Run(35);
        Assert.False(Get<AudioSource>("Menu/Music").isPlaying);
        // Only a normal atlas: terrain quality is capped at its level.
        Assert.Equal(400, Get<MenuSettings>("Menu/Preferences").earthShader.maximumLOD);

        Click("Menu/Main/Settings");
        Assert.False(Get<UICheckbox>("Menu/Settings/Sound").isChecked);
        Click("Menu/Settings/Sound");
        Run(1);
        Assert.True(Get<AudioSource>("Menu/Music").isPlaying);
        Commands.Run("touch Menu/Settings/Volume 100 0");
        Assert.Equal(0.5f, AudioListener.volume);

        // Reset must clear preferences such as Volume but keep this provisioned key.
        Get<IAPManager>("Menu/Actions").provisionKey("9");
        Click("Menu/Settings/Reset");
        Click("Menu/Question/Yes");
        Assert.False(PlayerPrefs.HasKey("Volume"));
        Assert.True(Get<IAPManager>("Menu/Actions").isProvisioned("9"));
        Assert.True(Shown("Menu/Settings"));
    }

    // Settings moved, then the host ends: the next start and play take them.
    [Fact]
    public void SettingsAreSavedOnQuitAndReachTheNextStartAndPlay()
    {
        // The Dark pack's texture is 512 pixels wide; the last assertion checks that the applied
        // pack reaches the play scene.
        Directory.CreateDirectory(Path.Combine(data, "Themes", "Dark"));
        Png(Path.Combine(data, "Themes", "Dark", "textures.png"), 512);
        Host("wait 1.2", "click Menu/Main/Settings", "touch Menu/Settings/Volume 100 0", "untouch",
             "touch \"Menu/Settings/View Distance\" 0 0", "drag 40 0", "untouch", "click Menu/Settings/Sound", "quit");
        // A second start of the host with no settings commands, so the volume and sound checked
        // next come from what the first run stored.
        Host("wait 1.2");
        Assert.Equal(0.5f, Get<UISlider>("Menu/Settings/Volume").sliderValue);
        Assert.False(Get<AudioSource>("Menu/Music").isPlaying);

        Click("Menu/Main/Settings");
        Click("Menu/Settings/TexturePacks/Pack(Clone)/Apply");
        Click("Menu/Settings/Back");
        Click("Menu/Main/NewWorld");
        Click("Menu/NewWorld/Create");
        Click("Menu/Profiles/List/NewProfile(Clone)");
        Type("Menu/ProfileName/Name", "Ann");
        Click("Menu/ProfileName/Create");
        Run(90);
        Assert.Equal(100f, GameObject.FindWithTag("MainCamera").GetComponent<Camera>().farClipPlane, 3);
        Assert.Equal(512, GameObject.FindWithTag("Terrain").GetComponent<TerrainLoader>().chunkPrefab.GetComponent<MeshRenderer>().material.mainTexture.width);
        Assert.Equal(300, Get<MeshRenderer>("Effects/Water").material.shader.maximumLOD);
    }

    // The host's run with these lines as its input.
    void Host(params string[] lines)
    {
        // Commands are joined with newlines, one per input line, and the host reads them as its
        // console input.
        Console.SetIn(new StringReader(string.Join("\n", lines)));
        Program.Main(new string[] { "--data", data });
    }

    [Fact]
    public void TexturePacksAndTheDataFolderTextureReplaceTheBlockTexture()
    {
        Png(Path.Combine(data, "textures.png"), 128);
        Directory.CreateDirectory(Path.Combine(data, "Themes", "Bright"));
        Png(Path.Combine(data, "Themes", "Bright", "textures.png"), 512);
        Open();
        Run(2);
        Texture2D blocks = Get<ThemeManager>("Menu/Theme").texture;
        // At start the block texture comes from textures.png in the data folder itself, 128 pixels
        // wide.
        Assert.Equal(128, blocks.width);
        Rect tile = MeshBuilder.textureUv[17];
        Assert.Equal(0.065625f, tile.x, 5);
        Assert.Equal(0.05625f, tile.width, 5);

        Click("Menu/Main/Settings");
        Run(1);
        Assert.Equal("Bright", Get<UILabel>("Menu/Settings/TexturePacks/Pack(Clone)/Name").text);
        Click("Menu/Settings/TexturePacks/Pack(Clone)/Apply");
        Run(1);
        // The same Texture2D reference now reports 512, so applying a pack changes the texture in
        // place rather than swapping in a new object.
        Assert.Equal(512, blocks.width);
    }

    // A PNG's signature and header, which give the size.
    static void Png(string path, int size)
    {
        // Thirty-three bytes: the 8-byte PNG signature, the IHDR chunk's 4-byte length and 4-byte
        // type, its 13 data bytes and a 4-byte CRC; everything not written stays zero.
        byte[] b = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
        // Width and height are big-endian 32-bit values at offsets 16 and 20, and only their two
        // low bytes are set, so sizes up to 65535 fit; 512 gives 0x02 then 0x00 at both.
        b[18] = b[22] = (byte)(size >> 8);
        b[19] = b[23] = (byte)size;
        File.WriteAllBytes(path, b);
    }
}
