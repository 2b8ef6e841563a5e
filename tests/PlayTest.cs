using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Host;
using UnityEngine;
using Xunit;

// Each test gets a fresh engine and data folder (MenuTest); Play() opens a world with a character and
// builds the PlayingMobile scene as the menu's load would, then waits for the terrain round the player.
public abstract class PlayTest : MenuTest
{
    protected DirectoryInfo worldDir;

    protected PlayTest()
    {
        Scenes.Register("Menu", MenuScene.Build);
        Scenes.Register("PlayingMobile", PlayScene.Build);
    }

    // Makes (or reopens) the world "Test" and plays it as the character. A small view distance keeps
    // the streaming short; the game's own ApplyHor/VerDistance set it before the first frame.
    protected void Play(string seed = "42", WorldMode mode = WorldMode.Story, int horDistance = 24, int verDistance = 16)
    {
        worldDir = new DirectoryInfo(Path.Combine(data, "worlds", "Test"));
        // As the menu does: a new world is created; a saved one reopens behind the purchase check, with the key
        // the test bought itself.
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

    // Runs frames until the world thread has nothing left to load and the terrain's main-thread
    // job queue is empty (bounded: 60 s of real time).
    protected static void WaitForWorld()
    {
        Stopwatch watch = Stopwatch.StartNew();
        System.Collections.ICollection jobs = (System.Collections.ICollection)typeof(FGWorker)
            .GetField("jobs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Terrain.GetComponent<FGWorker>());
        // Quiet for 3 frames and 100 ms, so a chunk still being meshed on the world thread is seen.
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

    // Puts the player on the ground of a block column: first above the generated height, so the
    // world loads round it, then on the highest solid block there.
    protected static void StandOn(int x, int z)
    {
        int top = Mathf.FloorToInt(Terrain.generator.GetTerrainHeight(x, z)) + 8;
        Player.transform.position = new Vector3(x + 0.5f, top, z + 0.5f);
        WaitForWorld();
        int y = top;
        while (!World[x, y, z].IsSolid)
            y--;
        // The body's centre is the object's position: half its height above the feet.
        Player.transform.position = new Vector3(x + 0.5f, y + 1.01f + Player.GetComponent<CharacterController>().height / 2, z + 0.5f);
        Run(1);
    }

    // Turns the player and tilts the camera, as the mouse would, so the camera looks at the block's centre.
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

    // A press on the world (no widget under the pointer): touch -1 is the left mouse button (digs),
    // -2 the right one (places); Release ends it. Each runs one frame.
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

    // A live copy of a scene prefab (Resources path: "Mobs/Goblin", "Pets/Wolf", "Blocks/TNT", "Loot/Fuel" ...) at a position.
    protected static GameObject Spawn(string path, Vector3 position)
    {
        GameObject prefab = (GameObject)Resources.Load(path);
        Assert.NotNull(prefab);
        return (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
    }

    // Puts count of the named item in the inventory (as a pick-up does) and returns its stack;
    // equip puts it in the hand.
    protected static InvGameItem Give(string name, int count, bool equip = false, byte data = 0)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(name);
        Assert.NotNull(baseItem);
        InventoryCollector collector = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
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
