/*
 * Drives the play scene frame by frame through the PlayTest helpers and checks what the player
 * sees and hears: the torch shader values, step, splash and hurt sounds, the boss music fade, HUD
 * widgets, the message typewriter, screenshot sharing, controller and touch gating, water effects
 * and what survives a scene change. Each test calls Play first, which opens the world and waits
 * for it to load, and most then call StandOn to put the player on solid ground. Time moves only
 * through Run and Seconds, which runs round(seconds × 30) frames, so every timing below counts 30
 * frames to a second. The Twitter and Facebook request lists and the controller are static, so the
 * constructor and Dispose reset them around each test.
 */
using System;
using System.IO;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using Host;
using UnityEngine;
using Xunit;

// Jobs 30-36: the player's light, sounds, HUD, sharing, platform and controller gates, effects and scene helpers.
public class PlayScreenTests : PlayTest, IDisposable
{
    /// <summary>
    /// Clears the static request lists so the sharing asserts see only this test's requests, not
    /// ones left by an earlier test.
    /// </summary>
    public PlayScreenTests()
    {
        TwitterSNS.Requests.Clear();
        FB.Requests.Clear();
    }

    // The controller is static: each test leaves none connected.
    public new void Dispose()
    {
        // Disconnects before the base disposal so the next test starts with touch controls.
        // Because the class lists IDisposable again, xUnit's call through the interface reaches
        // this method even though it hides the base one with new.
        MogaController.Disconnect();
        base.Dispose();
    }

    /// <summary>
    /// Reads the torch strength from the first of PlayerLight's materials; the tests expect 1 when
    /// there is no light source.
    /// </summary>
    static float Light()
    {
        return Player.GetComponent<PlayerLight>().materials[0].GetFloat("_TorchIntensity");
    }

    /// <summary>
    /// Fills the box between two corners with both ends included on every axis, so from must not
    /// exceed to on any axis or that axis sets nothing; for example x -1..1, y 0..0, z -1..6 writes
    /// 3 × 1 × 8 = 24 blocks.
    /// </summary>
    static void SetBlocks(Vector3i from, Vector3i to, BlockType type)
    {
        for (int x = from.X; x <= to.X; x++)
            for (int y = from.Y; y <= to.Y; y++)
                for (int z = from.Z; z <= to.Z; z++)
                    World[x, y, z] = new Block(type);
    }

    [Fact]
    public void TheTorchLightsUpUntilTheHeadIsUnderWaterWhereOnlyTheTridentDoes()
    {
        Play();
        StandOn(0, 0);
        // With nothing in hand the torch intensity sits at 1.
        Assert.Equal(1f, Light(), 3);
        Give("Hand Torch", 1, true);
        Assert.Equal(3.3f, Light(), 3);
        // The second material's extra distance follows the intensity: (3.3 × 15 + 18) / 11 = 67.5
        // / 11 ≈ 6.136.
        Assert.Equal((3.3f * 15 + 18) / 11, Player.GetComponent<PlayerLight>().materials[1].GetFloat("_TorchExtraDistance"), 3);

        Vector3 c = Camera.position;
        // Flooring the camera position gives the block the head is in, so water placed there
        // counts as the head being under water.
        Vector3i head = new Vector3i(Mathf.FloorToInt(c.x), Mathf.FloorToInt(c.y), Mathf.FloorToInt(c.z));
        World[head.X, head.Y, head.Z] = new Block(BlockTypes.Water);
        // One frame lets the light see the water; the torch then drops back to 1.
        Run(1);
        Assert.Equal(1f, Light(), 3);
        Give("Trident", 1, true);
        // Under water the Trident gives 2.1 even though the torch was equipped first.
        Assert.Equal(2.1f, Light(), 3);
        World[head.X, head.Y, head.Z] = new Block(BlockTypes.None);
        Run(1);
        // Out of the water, with the trident in hand, the value is 1 again.
        Assert.Equal(1f, Light(), 3);
    }

    [Fact]
    public void StepsSoundOfTheGroundWaterSplashesAndHurtsAreHeard()
    {
        Play();
        StandOn(0, 0);
        Vector3i f = Feet();
        // A bark floor three wide and eight long under the feet, with three cells of air above it,
        // makes a clear path toward +Z, which the identity rotation faces.
        SetBlocks(new Vector3i(f.X - 1, f.Y - 1, f.Z - 1), new Vector3i(f.X + 1, f.Y - 1, f.Z + 6), BlockTypes.Bark);
        SetBlocks(new Vector3i(f.X - 1, f.Y, f.Z - 1), new Vector3i(f.X + 1, f.Y + 2, f.Z + 6), BlockTypes.None);
        Player.transform.rotation = Quaternion.identity;
        EngineHost.SetAxis("Vertical", 1);
        Seconds(1);
        EngineHost.SetAxis("Vertical", 0);
        // The name of the last one-shot clip shows which ground the steps were on.
        Assert.Equal("Wood Step", Get<AudioSource>("Player/Sounds/Steps").lastOneShot.name);

        f = Feet();
        // Water three wide, four high and three deep around the feet also covers the head, and
        // this starts both the splash and the water loop.
        SetBlocks(new Vector3i(f.X - 1, f.Y, f.Z - 1), new Vector3i(f.X + 1, f.Y + 3, f.Z + 1), BlockTypes.Water);
        Run(2);
        Assert.True(Get<AudioSource>("Player/Sounds/Splash").isPlaying);
        Assert.True(Get<AudioSource>("Player/Sounds/Water").isPlaying);
        SetBlocks(new Vector3i(f.X - 1, f.Y, f.Z - 1), new Vector3i(f.X + 1, f.Y + 3, f.Z + 1), BlockTypes.None);
        // Two frames after the water is gone, both sources have stopped.
        Run(2);
        Assert.False(Get<AudioSource>("Player/Sounds/Splash").isPlaying);
        Assert.False(Get<AudioSource>("Player/Sounds/Water").isPlaying);

        Seconds(10);   // nothing hurts in the first ten seconds
        Player.GetComponent<PlayerHealth>().GetAttacked(-10, true);
        // The hurt voice plays at once, with no frame run.
        Assert.True(Get<AudioSource>("Player/Voice").isPlaying);
        Assert.Equal("Hurt", Get<AudioSource>("Player/Voice").clip.name);

        // With the sound off, no step is heard.
        GameObject.FindWithTag("Settings").SendMessage("SetSound", false);
        // The last step clip is kept so the check below can show that walking adds none.
        AudioClip last = Get<AudioSource>("Player/Sounds/Steps").lastOneShot;
        // A sand floor behind the player, reached by turning 180 degrees, would give a different
        // step clip if steps were still heard.
        SetBlocks(new Vector3i(f.X - 1, f.Y - 1, f.Z - 6), new Vector3i(f.X + 1, f.Y - 1, f.Z + 1), BlockTypes.Sand);
        Player.transform.rotation = Quaternion.Euler(0, 180, 0);
        EngineHost.SetAxis("Vertical", 1);
        Seconds(1);
        EngineHost.SetAxis("Vertical", 0);
        // Assert.Same compares references, so it passes only if no step clip played after the
        // sound was switched off.
        Assert.Same(last, Get<AudioSource>("Player/Sounds/Steps").lastOneShot);
    }

    [Fact]
    public void BossMusicFadesInNearTheBossAndOutAwayFromIt()
    {
        Play();
        StandOn(0, 0);
        AudioSource music = Get<AudioSource>("BossMusic");
        Assert.False(music.isPlaying);
        // Ten units away is close enough for the music to start within two frames.
        GameObject boss = Spawn("Mobs/GoblinBoss", Player.transform.position + new Vector3(10, 0, 0));
        Run(2);
        Assert.True(music.isPlaying);
        Assert.Equal("Boss", music.clip.name);

        // A hundred units away starts the fade out: after 1.5 s the music still plays below full
        // volume, and 2 s later it has stopped.
        boss.transform.position = Player.transform.position + new Vector3(0, 0, 100);
        Seconds(1.5f);
        Assert.True(music.isPlaying && music.volume < 1f);
        Seconds(2f);
        Assert.False(music.isPlaying);

        // Back near the boss the music fades in: below 0.8 after 1.1 s and full after 2 more
        // seconds.
        boss.transform.position = Player.transform.position + new Vector3(10, 0, 0);
        Seconds(1.1f);
        Assert.True(music.isPlaying && music.volume < 0.8f);
        Seconds(2f);
        Assert.True(music.volume >= 1f);

        // Without background sound the boss is silent.
        GameObject.FindWithTag("Settings").SendMessage("SetBackSound", false);
        Seconds(4f);
        Assert.False(music.isPlaying);
        // The mob manager's own source holds the plain mob clip, not the boss clip.
        Assert.Equal("Mob", Get<AudioSource>("MOBManager").clip.name);
    }

    [Fact]
    public void HudShowsCrosshairFpsDigCooldownBlinkAndNotifications()
    {
        Play();
        StandOn(0, 0);
        Assert.True(Shown("HUD/Crosshair/Cross"));
        UILabel fps = Get<UILabel>("HUD/FPS");
        // The label opens with a frame rate of 30.00, which matches the 30 frames a second that
        // Seconds assumes, and then the loaded chunk count, each on its own line.
        Assert.StartsWith("30.00 FPS\n" + World.ChunkCount + " Chunks\n", fps.text);
        Assert.Equal(Color.green, fps.color);

        Vector3i f = Feet();
        // A rock one level down, just ahead of the feet, is the dig target.
        World[f.X, f.Y - 1, f.Z + 1] = new Block(BlockTypes.Rock);
        AimAt(new Vector3i(f.X, f.Y - 1, f.Z + 1));
        Press();
        Run(10);
        Cooldown ring = Get<Cooldown>("HUD/Cooldown");
        // Ten frames into the dig the ring has started to fill and is fully opaque.
        Assert.True(ring.sprite.fillAmount > 0f);
        Assert.Equal(1f, ring.sprite.color.a, 3);
        // With a smooth fade, the end of the dig fades the ring out once.
        ring.smoothFade = true;
        Release();
        Seconds(0.5f);
        // Half a second (15 frames) after the release, the ring's alpha is exactly 0.
        Assert.Equal(0f, ring.sprite.color.a);

        // The hint blinks once a second.
        UISlicedSprite blink = Get<UISlicedSprite>("HUD/Attention");
        Color before = blink.color;
        int changes = 0;
        // Forty-five frames are 1.5 s, so a once-a-second blink changes the colour once or twice;
        // before is refreshed after each frame so each change is counted once.
        for (int i = 0; i < 45; i++, before = blink.color)
        {
            Run(1);
            changes += blink.color != before ? 1 : 0;
        }
        Assert.InRange(changes, 1, 2);

        // A second message while the first shows is dropped.
        Notify.Notification("Hello", Color.red);
        Run(2);
        Notify.Notification("Again", Color.red);
        Run(2);
        UILabel note = Get<UILabel>("HUD/Notify/Text");
        // Two frames after the second call, the label still shows the first text.
        Assert.Equal("Hello", note.text);
        Seconds(1f);
        Assert.Equal(Color.red, note.color);
        // One second in, the note is still red at the origin; three seconds later its alpha is 0
        // and it has moved away.
        Assert.Equal(Vector3.zero, note.transform.position);
        Seconds(3f);
        Assert.Equal(0f, note.color.a);
        Assert.NotEqual(Vector3.zero, note.transform.position);
        // Once the first note has faded, the same text is accepted.
        Notify.Notification("Again", Color.red);
        Run(2);
        Assert.Equal("Again", note.text);
    }

    [Fact]
    public void MessageWindowHidesTheHudAndTypesItsTextSlowerAfterPunctuation()
    {
        Play();
        GameObject message = EngineHost.Roots().Find(g => g.name == "Message");
        UILabel text = Get<UILabel>("Message/Text");
        text.text = "Hi. Yo";
        text.GetComponent<Typewriter>().charsPerSecond = 5;   // a letter each 0.2 s, 0.8 s after a full stop
        // Showing the window hides the HUD at once, with no frame run.
        message.SetActive(true);
        Assert.False(Shown("HUD/FPS"));
        Seconds(1f);
        // At 0.2 s a letter, "Hi." is complete after 0.6 s, and the 0.8 s pause after the full
        // stop holds it until 1.4 s; the three characters of " Yo" end at 2.0 s, which matches the
        // two one-second checks.
        Assert.Equal("Hi.", text.text);
        Seconds(1f);
        Assert.Equal("Hi. Yo", text.text);
        message.SetActive(false);
        Assert.True(Shown("HUD/FPS"));
        // After the window closes, the help page text equals Help.txt from the resources folder.
        Assert.Equal(File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "Help.txt")), Get<GUIText>("HUD/Page").text);
    }

    [Fact]
    public void ScreenshotIsSharedOnTwitterWhileFacebookPostsNothing()
    {
        Play();
        Click("HUD/ScreenShot");
        Run(1);
        // data is the inherited save folder, and the screenshot is written there as a PNG.
        string path = data + "/screenShot.png";
        Assert.Equal("file://" + path, Get<UIButtonLink>("Picture/Link").url);
        Texture shot = Get<UITexture>("Picture/Texture").mainTexture;
        // The texture shown is as wide as the screen, and the saved file decodes to an image as
        // high as the screen.
        Assert.Equal(Screen.width, shot.width);
        Texture2D saved = new Texture2D(0, 0);
        Assert.True(saved.LoadImage(File.ReadAllBytes(path)));
        Assert.Equal(Screen.height, saved.height);
        Click("Picture/Buttons/Twitter");
        Assert.Equal(Language.Get("twitter picture"), Get<UILabel>("Picture/Caption").text);
        Click("Picture/Buttons/Share");
        // The one Twitter request carries the image's file size in bytes and the localized
        // caption.
        Assert.Equal(new[] { "PostImage " + new FileInfo(path).Length + " bytes: " + Language.Get("twitter picture") }, TwitterSNS.Requests);

        // Facebook's sign-in fails: no message, nothing posted.
        Click("Picture/Buttons/Facebook");
        Click("Picture/Buttons/Share");
        // Only the sign-in request is made; because it fails, nothing is posted and no message bar
        // appears.
        Assert.Equal(new[] { "Login email,publish_actions, publish_stream" }, FB.Requests);
        Assert.False(Shown("Picture/MessageBar"));

        Click("Picture/Close");
        // A destroyed Unity object compares equal to null with ==, so this shows that closing the
        // picture destroys the screenshot texture.
        Assert.True(shot == null);

        Click("HUD/Follow");
        // Follow adds the second Twitter request, after the earlier post.
        Assert.Equal("FollowUser 0", TwitterSNS.Requests[1]);
    }

    [Fact]
    public void ControllerConnectSwapsTouchForGamepadControlsAndGatesHudParts()
    {
        Play();
        // Find returns null here, so the touch-only HUD part is gone on this platform.
        Assert.Null(Commands.Find("HUD/TouchOnly"));   // a desktop: touch-only parts are gone
        Assert.True(Shown("HUD/FullOnly"));
        Assert.Null(Commands.Find("HUD/GooglePlayOnly"));   // only the full version's flag counts
        Assert.False(Shown("HUD/Vibration"));
        Assert.True(Shown("HUD/NoMoga"));
        Assert.False(Shown("HUD/MogaOnly"));

        // Console commands drive the static controller; the window shows one frame later.
        Commands.Run("moga connect 1");
        Run(1);
        Assert.True(Shown("HUD/MogaWindow"));
        Assert.Equal("Pro", Get<UISlicedSprite>("HUD/MogaWindow/Sprite").spriteName);
        Assert.True(Player.GetComponent<MOGAInput>().enabled);
        Assert.True(Player.GetComponent<MOGALook>().enabled);
        Assert.False(Player.GetComponent<TouchControl>().enabled);
        StandOn(0, 0);
        Vector3 start = Player.transform.position;
        Commands.Run("moga axis Y -1");
        Seconds(1);
        // With axis Y at -1, the player moves forward along the camera by more than one unit in a
        // second.
        Assert.True(Vector3.Dot(Player.transform.position - start, Camera.forward) > 1f);
        Commands.Run("moga axis Y 0");
        StandOn(0, 0);
        float ground = Player.transform.position.y;
        Commands.Run("moga key BUTTON_A down");
        Run(8);
        // Holding A for eight frames lifts the player more than 0.3 above standing height.
        Assert.True(Player.transform.position.y > ground + 0.3f);
        Commands.Run("moga key BUTTON_A up");
        // Gates check when shown again.
        Commands.Find("HUD/NoMoga").SetActive(false);
        Commands.Find("HUD/NoMoga").SetActive(true);
        Commands.Find("HUD/MogaOnly").SetActive(true);
        Run(1);
        // Shown again while a controller is connected, NoMoga hides itself and MogaOnly stays.
        Assert.False(Shown("HUD/NoMoga"));
        Assert.True(Shown("HUD/MogaOnly"));

        Commands.Run("moga disconnect");
        Run(1);
        Assert.False(Shown("HUD/MogaWindow"));
        // Disconnecting hands control back to touch.
        Assert.False(Player.GetComponent<MOGALook>().enabled);
        Assert.True(Player.GetComponent<TouchControl>().enabled);
        Commands.Run("moga connect 1");
        Run(1);
        // A reconnect shows the window's label.
        Assert.True(Shown("HUD/MogaWindow/Label"));
    }

    [Fact]
    public void OnATouchPhoneTouchPartsStayAndTheCrosshairNeedsAWeaponOrController()
    {
        // Selects the touch-phone platform before Play builds the scene.
        Program.Platform(true);
        Play();
        Assert.True(Shown("HUD/TouchOnly"));
        Assert.True(Shown("HUD/Vibration"));
        Seconds(3.1f);
        // Each wait is 3.1 s, or 93 frames; with no weapon crosshair and no controller the cross
        // stays hidden.
        Assert.False(Shown("HUD/Crosshair/Cross"));
        Commands.Find("HUD/Crosshair/Bow").SetActive(true);
        Seconds(3.1f);
        Assert.True(Shown("HUD/Crosshair/Cross"));
        Commands.Find("HUD/Crosshair/Bow").SetActive(false);
        // After the bow part is turned off, a connected controller is enough to show the cross.
        MogaController.Connect(0);
        Seconds(3.1f);
        Assert.True(Shown("HUD/Crosshair/Cross"));
    }

    [Fact]
    public void WaterWavesCausticsBillboardsAndTilt()
    {
        Play();
        Material water = Get<WaterBrain>("Effects/Water").material;
        Material waves = Get<Water>("Effects/Waves").material;
        float wave = waves.GetVector("_WaveOffset").z;
        Texture caustic = water.GetTexture("_Caustics");
        Run(4);
        Assert.NotEqual(0f, water.GetVector("_WaveOffset").x);   // WaterBrain's scroll stands
        // Within four frames the caustic texture is swapped for another.
        Assert.NotSame(caustic, water.GetTexture("_Caustics"));
        // The z offset has changed by frame four, and its starting value lies in -1..1.
        Assert.True(waves.GetVector("_WaveOffset").z != wave && Mathf.Abs(wave) <= 1f);

        Transform billboard = Commands.Find("Effects/Billboard").transform;
        Player.transform.position += new Vector3(5, 0, 3);
        Run(1);
        Vector3 to = (Camera.position - billboard.position).normalized;
        // A dot product above 0.999 puts the billboard's forward within about 2.6 degrees of the
        // direction to the camera after the player moves.
        Assert.True(Vector3.Dot(to, billboard.forward) > 0.999f);
        // Angle maps Euler angles into -180..180, so 350 reads as -10; the tilt must be nonzero
        // and at most 10 degrees either way.
        Assert.InRange(Mathf.Abs(Angle(Commands.Find("Effects/RandomTilt").transform.localEulerAngles.z)), 0.0001f, 10f);
    }

    [Fact]
    public void KeptObjectOutlivesTheSceneAndABookClosesItsDescriptionWithIt()
    {
        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        // Standard error is captured while the scene loads and restored in finally, so a failed
        // load does not leave it redirected.
        Console.SetError(log);
        try
        {
            Play();
        }
        finally
        {
            Console.SetError(error);
        }
        // The captured error output must include this block line.
        Assert.Contains("Rock = 0x02\n", log.ToString());
        // The help page read is unloaded.
        TextAsset help = Get<TextDisplay>("HUD/Page").text;
        // The page holds its own asset, not the instance Resources.Load returns now, yet the text
        // is the same.
        Assert.NotSame(help, Resources.Load("Help"));
        Assert.Equal(help.text, ((TextAsset)Resources.Load("Help")).text);

        GameObject description = Commands.Find("CraftingBook/Description");
        Click("Book");
        Click("Recipe/Result");
        Assert.True(Shown("CraftingBook/Description"));
        Click("CraftingBook/Close");
        Click("Book");
        // description was fetched while the book was open, so activeSelf is checked on it
        // directly; closing the book turned it off.
        Assert.False(description.activeSelf);

        Application.LoadLevel("Menu");
        Run(2);
        // After the menu loads, Keep outlives the scene change and the player does not.
        Assert.NotNull(Commands.Find("Menu"));
        Assert.NotNull(Commands.Find("Keep"));
        Assert.Null(Commands.Find("Player"));
    }
}
