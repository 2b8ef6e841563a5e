using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Host;
using UnityEngine;
using Xunit;

// Play() opens a world with a character and builds the PlayingMobile scene as the menu's load would.
public abstract class PlayTest : MenuTest
{
    protected DirectoryInfo worldDir;

    protected PlayTest()
    {
        Scenes.Register("Menu", MenuScene.Build);
        Scenes.Register("PlayingMobile", PlayScene.Build);
    }

    // Makes the world "Test" (or reopens it behind the purchase check) and plays it as "Tester".
    protected void Play(string seed = "42", WorldMode mode = WorldMode.Story, int horDistance = 24, int verDistance = 16)
    {
        worldDir = new DirectoryInfo(Path.Combine(data, "worlds", "Test"));
        WorldManager worlds = UnityEngine.Object.FindObjectOfType<WorldManager>();
        if (File.Exists(Path.Combine(worldDir.FullName, "seed.txt")))
            TerrainLoader.GlobalPersistence = worlds.Load("Test");
        else
            TerrainLoader.GlobalPersistence = new GameObject("Actions").AddComponent<WorldManager>().Create("Test", seed, mode);
        if (!File.Exists(Path.Combine(data, "characters", "Tester.chr")))
            CharPrefs.Create("Tester");
        CharPrefs.Load("Tester");
        Assert.True(Scenes.Load("PlayingMobile"));
        Terrain.ApplyHorDistance(horDistance);
        Terrain.ApplyVerDistance(verDistance);
        Run(1);
        WaitForWorld();
    }

    protected static void Seconds(float seconds)
    {
        Run((int)Math.Round(seconds * 30));
    }

    // Runs frames until the world thread and the main-thread job queue are idle.
    protected static void WaitForWorld()
    {
        Stopwatch watch = Stopwatch.StartNew();
        System.Collections.ICollection jobs = (System.Collections.ICollection)typeof(FGWorker)
            .GetField("jobs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Terrain.GetComponent<FGWorker>());
        int quiet = 0;
        TimeSpan since = TimeSpan.Zero;
        while (quiet < 3 || watch.Elapsed - since < TimeSpan.FromMilliseconds(100))
        {
            Assert.True(watch.Elapsed.TotalSeconds < 60, "the world did not finish loading");
            Run(1);
            bool idle = World.Pending() == 0 && jobs.Count == 0;
            if (idle && quiet == 0)
                since = watch.Elapsed;
            quiet = idle ? quiet + 1 : 0;
            System.Threading.Thread.Sleep(1);
        }
    }

    protected static GameObject Player
    {
        get { return GameObject.FindWithTag("Player"); }
    }

    protected static Transform Camera
    {
        get { return GameObject.FindWithTag("MainCamera").transform; }
    }

    protected static TerrainLoader Terrain
    {
        get { return GameObject.FindWithTag("Terrain").GetComponent<TerrainLoader>(); }
    }

    protected static new IWorld World
    {
        get { return Terrain.world; }
    }

    // The block the player's feet are in (the body's centre is half its height above them).
    protected static Vector3i Feet()
    {
        Vector3 p = Player.transform.position;
        float feet = p.y - Player.GetComponent<CharacterController>().height / 2 + 0.005f;
        return new Vector3i(Mathf.FloorToInt(p.x), Mathf.FloorToInt(feet), Mathf.FloorToInt(p.z));
    }

    // Puts the player on the highest solid block of a column, once the world round it has loaded.
    protected static void StandOn(int x, int z)
    {
        int top = Mathf.FloorToInt(Terrain.generator.GetTerrainHeight(x, z)) + 8;
        Player.transform.position = new Vector3(x + 0.5f, top, z + 0.5f);
        WaitForWorld();
        int y = top;
        while (!World[x, y, z].IsSolid)
            y--;
        Player.transform.position = new Vector3(x + 0.5f, y + 1.01f + Player.GetComponent<CharacterController>().height / 2, z + 0.5f);
        Seconds(0.5f);   // the camera's landing kneel settles
    }

    // Turns the player and tilts the camera, as the mouse would, at the block's centre.
    protected static void AimAt(Vector3i block)
    {
        Vector3 to = new Vector3(block.X + 0.5f, block.Y + 0.5f, block.Z + 0.5f) - Camera.position;
        float yaw = (float)(Math.Atan2(to.x, to.z) * 180 / Math.PI);
        float pitch = (float)(Math.Atan2(to.y, Math.Sqrt(to.x * to.x + to.z * to.z)) * 180 / Math.PI);
        Player.transform.rotation = Quaternion.Euler(0, yaw, 0);
        foreach (InputLook look in Camera.GetComponents<InputLook>())
            typeof(InputLook).GetField("rotationY", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(look, pitch);
        Camera.localRotation = Quaternion.Euler(-pitch, 0, 0);
    }

    // A press on the world: touch -1 is the left mouse button (digs), -2 the right one (places).
    protected static void Press(int touch = -1)
    {
        UICamera.Press(touch, null, new Vector2(Screen.width / 2, Screen.height / 2));
        Run(1);
    }

    protected static void Release(int touch = -1)
    {
        UICamera.Release(touch);
        Run(1);
    }

    // A live copy of a prefab under Resources.
    protected static GameObject Spawn(string path, Vector3 position)
    {
        GameObject prefab = (GameObject)Resources.Load(path);
        Assert.NotNull(prefab);
        return (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
    }

    protected static InventoryCollector Collector
    {
        get { return GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>(); }
    }

    // Puts items in the inventory as a pick-up does and returns their stack; equip takes it in hand.
    protected static InvGameItem Give(string name, int count, bool equip = false, byte data = 0)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(name);
        Assert.NotNull(baseItem);
        InventoryCollector collector = Collector;
        Assert.True(collector.Collect(name, data, count));
        foreach (InvGameItem item in collector.storage)
        {
            if (item != null && item.baseItem == baseItem && item.data == data)
            {
                if (equip)
                    collector.equipment.Equip(item);
                return item;
            }
        }
        return null;
    }

    // An angle in degrees as -180..180.
    protected static float Angle(float degrees)
    {
        return (float)Math.IEEERemainder(degrees, 360);
    }
}
