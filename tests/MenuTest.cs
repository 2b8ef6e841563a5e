using System;
using System.IO;
using Blocksters.Terrain.chunk;
using Host;
using UnityEngine;
using Xunit;

// Engine state is static: every test that touches it runs in this one collection, one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

// Each test gets a fresh engine and data folder; Open() builds the Menu scene as the host does.
[Collection("Engine")]
public abstract class MenuTest : IDisposable
{
    protected readonly string data;

    protected MenuTest()
    {
        data = Path.Combine(Path.GetTempPath(), "menu-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        EngineHost.DataPath = data;
        EngineHost.ResourcesPath = Path.Combine(RepoRoot(), "Resources");
        EngineHost.Reset();
        EngineHost.LevelLoader = name => Scenes.Load(name);
        TerrainLoader.GlobalPersistence = null;
        CharPrefs.Load("Default");
    }

    public void Dispose()
    {
        EngineHost.Reset();
        TerrainLoader.GlobalPersistence = null;
        Directory.Delete(data, true);
    }

    protected static void Open()
    {
        Scenes.Register("Menu", MenuScene.Build);
        Assert.True(Scenes.Load("Menu"));
        Run(1);
    }

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            EngineHost.Frame(1f / 30f);
    }

    // A player's click on a shown object, then one frame.
    protected static void Click(string path)
    {
        Assert.True(Shown(path), path + " is not shown");
        Commands.Run("click " + path);
    }

    protected static void Type(string path, string text)
    {
        Commands.Run("type " + path + " " + text);
    }

    protected static GameObject Find(string path)
    {
        GameObject go = Commands.Find(path);
        Assert.NotNull(go);
        return go;
    }

    protected static T Get<T>(string path) where T : Component
    {
        return Find(path).GetComponent<T>();
    }

    protected static bool Shown(string path)
    {
        return Find(path).activeInHierarchy;
    }

    // A world folder as the game writes it.
    protected DirectoryInfo World(string name, string seed, WorldMode mode)
    {
        DirectoryInfo dir = new DirectoryInfo(Path.Combine(data, "worlds", name));
        new FSWorldPersistence(dir, seed) { Mode = mode };
        return dir;
    }

    static string RepoRoot()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
                return dir.FullName;
        }
        return Directory.GetCurrentDirectory();
    }
}
