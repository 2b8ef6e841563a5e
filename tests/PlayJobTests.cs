/*
 * Play-mode tests for the play scene's terrain, saving, moving and looking, built on the PlayTest
 * helpers. Each test starts a world by seed with Play, drives input through EngineHost.SetAxis,
 * EngineHost.SetButton or Commands.Run, and lets time pass with Run (frames) or Seconds. It then
 * checks World blocks, chunk objects under Terrain, or the player's and camera's transforms.
 * Terrain is checked against a fresh ChunkGenerator on the same seed, so it depends only on the
 * seed.
 */
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.generator;
using Host;
using UnityEngine;
using Xunit;

// Jobs 9-12: the play scene's terrain, saving, moving and looking.
public class PlayJobTests : PlayTest
{
    [Fact]
    public void TerrainIsGeneratedFromTheSeedMeshedAndStreamedRoundThePlayer()
    {
        Play("42");
        Vector3i feet = Feet();
        ChunkGenerator generator = new ChunkGenerator("42");
        // A new ChunkGenerator on the same seed must give the same block under the feet as the
        // streamed world does.
        Assert.Equal(generator.get(feet.X, feet.Y - 1, feet.Z).type, World[feet.X, feet.Y - 1, feet.Z].type);
        Assert.True(World[feet.X, feet.Y - 1, feet.Z].IsSolid);
        // The loader object is named "Terrain/Chunk " plus the origin of the chunk that holds the
        // block below the feet.
        Vector3i home = Chunk.OriginOf(feet.X, feet.Y - 1, feet.Z);
        ChunkLoader ground = Get<ChunkLoader>("Terrain/Chunk " + home);
        Assert.True(ground.GetComponent<MeshFilter>().mesh.vertices.Length > 0);

        // Far away: the chunks there come in, the old ones go.
        StandOn(feet.X + 200, feet.Z);
        Assert.True(World[feet.X + 200, Feet().Y - 1, feet.Z].IsSolid);
        Assert.Null(Commands.Find("Terrain/Chunk " + home));
        // Once its chunk is unloaded, the world reads that block as BlockTypes.Unknown rather than
        // its generated type.
        Assert.True(World[feet.X, feet.Y - 1, feet.Z].type == BlockTypes.Unknown);
    }

    // After a move the player's chunk is shown first; moving back drops the chunks there, queued ones too.
    [Fact]
    public void AMoveShowsThePlayersChunkFirstAndAMoveBackLeavesNoneBehind()
    {
        Play("42");
        Vector3 home = Player.transform.position;
        List<Vector3i> shown = new List<Vector3i>();
        // Records chunks in the order they are reported loaded, so shown[0] is the first one to
        // come in after the move.
        Terrain.chunkLoaded += (x, y, z) => shown.Add(new Vector3i(x, y, z));
        Player.transform.position = new Vector3(296, 24, 8);   // the middle of chunk (288, 16, 0)
        Run(1);
        // This gives the loading work wall-clock time. The loop below then runs frames until at
        // least one chunk has been reported.
        System.Threading.Thread.Sleep(500);
        while (shown.Count == 0)
            Run(1);
        Assert.Equal(new Vector3i(288, 16, 0), shown[0]);

        Player.transform.position = home;
        WaitForWorld();
        // Back home, each chunk loader still under Terrain must read a known block at its origin.
        // One reading Unknown was queued for the far position and left behind.
        foreach (ChunkLoader chunk in Terrain.GetComponentsInChildren<ChunkLoader>())
            Assert.True(World[chunk.chunk.Origin].type != BlockTypes.Unknown, chunk.name + " is left behind");
    }

    [Fact]
    public void ChangedBlocksBedsAndChestsComeBackAfterReload()
    {
        // This is set before Play. With a 2 s interval, the 3 s wait below spans at least one
        // autosave.
        PlayerPrefs.SetFloat("Save Every", 2);
        Play("7");
        Vector3i f = Feet();
        World[f.X + 2, f.Y, f.Z] = new Block(BlockTypes.Bed);
        World[f.X, f.Y - 1, f.Z + 2] = new Block(BlockTypes.None);
        World[f.X - 2, f.Y, f.Z] = new Block(BlockTypes.Safebox);
        World.SetChestContent(new Vector3i(f.X - 2, f.Y, f.Z), new List<LootItem> { new LootItem { name = "Dirt", data = 0, count = 5 } });
        Seconds(3);   // the autosave, every "Save Every" seconds

        Object.FindObjectOfType<IAPManager>().provisionKey("7");
        // Play with no seed starts the scene again, so the asserts below read what was saved.
        Play();
        Assert.Equal(BlockTypes.Bed, World[f.X + 2, f.Y, f.Z].type);
        Assert.Equal(BlockTypes.None, World[f.X, f.Y - 1, f.Z + 2].type);
        Assert.Equal(BlockTypes.Safebox, World[f.X - 2, f.Y, f.Z].type);
        // Only the one bed placed above exists, so the saved bed list must hold exactly one.
        Assert.Single(World.GetBeds());
        Assert.Equal(5, World.GetChestContent(new Vector3i(f.X - 2, f.Y, f.Z))[0].count);
    }

    [Fact]
    public void PlayerWalksJumpsAndStopsAtBlocks()
    {
        Play("42");
        StandOn(0, 0);
        // Thirty frames let the player settle on the ground before the start position is taken.
        Run(30);
        Vector3 start = Player.transform.position;
        Player.transform.rotation = Quaternion.identity;
        EngineHost.SetAxis("Vertical", 1);
        Seconds(1);
        EngineHost.SetAxis("Vertical", 0);
        Seconds(0.5f);
        Vector3 walked = Player.transform.position;
        Assert.True(walked.z - start.z > 1f, "walked " + (walked - start));
        // With identity rotation, forward is +z. The walk must cover over 1 along z while drifting
        // under 0.5 along x.
        Assert.True(Mathf.Abs(walked.x - start.x) < 0.5f);

        StandOn(0, 0);
        Run(30);
        float ground = Player.transform.position.y;
        EngineHost.SetButton("Jump", true);
        Run(8);
        EngineHost.SetButton("Jump", false);
        // Eight frames with Jump held must lift the player over 0.3; two seconds later it must be
        // back within 0.1 of the ground.
        Assert.True(Player.transform.position.y > ground + 0.3f);
        Seconds(2);
        Assert.True(Mathf.Abs(Player.transform.position.y - ground) < 0.1f);

        // A wall two blocks ahead stops the walk.
        Vector3i f = Feet();
        // The wall is 4 high and spans x-2..x+2 at z+2. The player must stop between z+1.5 and
        // z+2.
        for (int y = 0; y < 4; y++)
            for (int x = -2; x <= 2; x++)
                World[f.X + x, f.Y + y, f.Z + 2] = new Block(BlockTypes.Rock);
        Run(5);
        EngineHost.SetAxis("Vertical", 1);
        Seconds(2);
        EngineHost.SetAxis("Vertical", 0);
        Assert.True(Player.transform.position.z < f.Z + 2, "went through the wall: " + Player.transform.position);
        Assert.True(Player.transform.position.z > f.Z + 1.5f);
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCamera()
    {
        Play("42");
        float yaw = Player.transform.eulerAngles.y;
        EngineHost.SetAxis("Mouse X", 3);
        EngineHost.SetAxis("Mouse Y", 2);
        Run(10);
        EngineHost.SetAxis("Mouse X", 0);
        EngineHost.SetAxis("Mouse Y", 0);
        Run(10);
        Assert.True(Angle(Player.transform.eulerAngles.y - yaw) > 5f);
        float pitch = Angle(Camera.localEulerAngles.x);
        // Positive Mouse Y gives a negative camera x angle. The limit check below allows half a
        // degree past -60.
        Assert.True(pitch < -5f, "camera pitch " + pitch);

        // Looking up stops at the limit.
        EngineHost.SetAxis("Mouse Y", 50);
        Run(30);
        Assert.True(Angle(Camera.localEulerAngles.x) >= -60.5f);
    }

    [Fact]
    public void AWalkSpeedPointMakesTheWalkFaster()
    {
        Play("42");
        StandOn(0, 0);
        CharacterMotor motor = Player.GetComponent<CharacterMotor>();
        EngineHost.SetAxis("Vertical", 1);
        Seconds(1);
        float speed = motor.movement.velocity.magnitude;
        // Experience is sent by message so the move-speed button can spend a point. One point must
        // add 0.05 to the walking speed, to 3 decimals.
        Player.SendMessage("AddjustCurrentExperience", 150);
        Click("Stats/MoveSpeedLevelUp");
        Seconds(1);
        Assert.Equal(speed + 0.05f, motor.movement.velocity.magnitude, 3);
    }

    [Fact]
    public void OnAPhoneAFingerDragTurnsTheViewAndTiltDoesOnceChosenUntilCalibrated()
    {
        // Switches input to the phone platform before the scene starts, so the touch and tilt
        // commands apply.
        Program.Platform(true);
        Play("42");
        float yaw = Player.transform.eulerAngles.y;
        Commands.Run("touch world 640 360");
        Commands.Run("drag 700 360");
        Commands.Run("untouch");
        Assert.True(Angle(Player.transform.eulerAngles.y - yaw) > 5f);
        // A finger put down while another holds the view turns it once that one lets go.
        Commands.Run("touch world 640 360");
        Commands.Run("touch world 640 360 1");
        Commands.Run("untouch");
        yaw = Player.transform.eulerAngles.y;
        Commands.Run("drag 700 360 world 1");
        Commands.Run("untouch 1");
        Assert.True(Angle(Player.transform.eulerAngles.y - yaw) > 5f);

        // Tilt turns the view once chosen in the settings; calibrated, that tilt is rest.
        Commands.Run("tilt 0.5 0 0");
        Click("HUD/OpenSettings");
        Commands.Run("touch \"Settings/Rotation Control\" 100 0");
        Commands.Run("untouch");
        // Choosing rotation control switches TouchLook off, and the 0.5 tilt then turns the view.
        // After Calibrate that tilt is rest, so the yaw must stay the same to 3 decimals.
        Assert.False(Player.GetComponent<TouchLook>().enabled);
        yaw = Player.transform.eulerAngles.y;
        Run(10);
        Assert.True(Angle(Player.transform.eulerAngles.y - yaw) > 5f);
        Click("Settings/Calibrate");
        yaw = Player.transform.eulerAngles.y;
        Run(10);
        Assert.Equal(yaw, Player.transform.eulerAngles.y, 3);
    }
}
