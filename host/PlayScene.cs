// The PlayingMobile scene (the world the menu loads), built from the game's own components as the scene file would wire them.
using System.Collections.Generic;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class PlayScene
    {
        public static void Build()
        {
            Material terrainMat = Theme(null);
            // Block surfaces use material 0 (opaque) or 1 (see-through: leaves, plants, liquids), whose shader is the
            // water's (the settings' Water Quality).
            Material[] blockMats = { terrainMat, Mat("Terrain/Water") };
            Material selector = Mat("Terrain/Selector");
            Material sky = Mat("Skybox/Day");
            GameObject lootSounds = Obj("LootSounds", null, "LootSounds");
            Add<AudioSource>(lootSounds);

            // Settings and game state: the object the code finds by the name "InventoryScript".
            GameObject settingsGo = Obj("InventoryScript", null, "Settings");
            GameSettings settings = Add<GameSettings>(settingsGo);
            Inventory inventory = Add<Inventory>(settingsGo);
            Add<InvDatabase>(settingsGo, d => d.items = Items());
            GameObject actions = Obj("Actions");
            IAPManager iap = Add<IAPManager>(actions);
            WorldManager worldManager = Add<WorldManager>(actions, w => w.iap = iap);
            Add<HardcoreMode>(settingsGo, h => h.manager = worldManager);
            MogaManager moga = Add<MogaManager>(Obj("MOGA"));
            Add<KeepOnLoad>(Obj("Keep"));
            // The files the scene reads (the help page, the NPC names): Cleanup unloads them once the scene has them.
            Add<Cleanup>(Obj("Cleanup"), c => c.assets = new Object[] { Resources.Load("Help"), Resources.Load("NPCNames") });
            Add<BlockLogger>(Obj("BlockLogger"));

            // Prefabs (Resources paths in brackets): the chunk, the dig effect and its particles, block loot,
            // item loot ("Loot/<item>"), mobs ("Mobs/<name>"), the pet ("Pets/Wolf") and block objects
            // ("Blocks/<block>": door, fence, pipe, TNT).
            GameObject chunk = EngineHost.Asset(Obj("Chunk"));
            Add<MeshFilter>(chunk);
            Add<MeshRenderer>(chunk).material = terrainMat;
            ChunkLoader chunkPrefab = Add<ChunkLoader>(chunk);
            GameObject particle = Prefab("Particle");
            Add<MeshFilter>(particle);
            Add<MeshRenderer>(particle).material = terrainMat;
            Add<ItemMotor>(particle);
            Add<ParticlesTexture>(particle, p => p.materials = blockMats);
            GameObject digEffect = Prefab("DigEffect");
            Add<BlockDestroyParticle>(digEffect, d => { d.effectObject = particle; d.velocity = new Vector3(2, 3, 2); d.count = 8; d.size = 0.25f; d.startingRadius = 1f; });
            GameObject blockLoot = Prefab("BlockLoot");
            // The drop moves as a whole (its motor); its model bobs under it. It spawns at the cell's corner, so its
            // body, trigger and model (the corner-based cube at the body's size) sit in the cell's middle.
            Vector3 middle = new Vector3(0.5f, 0.5f, 0.5f);
            GameObject lootModel = Obj("Model", blockLoot);
            lootModel.transform.localPosition = new Vector3(0.375f, 0.375f, 0.375f);
            lootModel.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
            Add<MeshFilter>(lootModel);
            Add<MeshRenderer>(lootModel).material = terrainMat;
            Add<AABBCharacterController>(blockLoot, c => c.center = middle);
            Add<ItemMotor>(blockLoot);
            Add<LootHowering>(lootModel, h => { h.motor = blockLoot.GetComponent<ItemMotor>(); h.initialLocalPos = lootModel.transform.localPosition; });
            // The drop's pickup trigger; it sits on a lasting particle root (no particles), which DestroyLoot ends.
            Add<BoxCollider>(blockLoot, c => { c.isTrigger = true; c.center = middle; });
            Add<BlockDestroyParticle>(blockLoot, d => d.count = 0);
            BlockLoot blockLootScript = Add<BlockLoot>(blockLoot, b => { b.minDistance = 1.5f; b.speed = 5f; b.lootSoundSource = lootSounds; b.countlabel = Label("Count", blockLoot, ""); });
            Add<HandBlock>(lootModel, h => { h.materials = blockMats; h.cubeMesh = new Mesh(); });
            // Items that are no block drop as item loot named after them.
            foreach (InvBaseItem item in settingsGo.GetComponent<InvDatabase>().items)
            {
                if (item.iconName == "item")
                    item.loot = ItemLoot(item.name);
            }
            // The kinds of mob in MOBTypes order: a spawner block's data indexes them (0 is no mob).
            GameObject[] mobs = { null,
                                  Mob(digEffect, "Bat", "Animal", BehaviourController.LibraryType.Byrds, BehaviourController.MobType.Animal, "BYRDS_ChickenBehaviour"),
                                  Mob(digEffect, "DesertBird", "Animal", BehaviourController.LibraryType.Byrds, BehaviourController.MobType.Animal, "BYRDS_ChickenBehaviour"),
                                  Mob(digEffect, "Sheep", "Animal", BehaviourController.LibraryType.Countryside, BehaviourController.MobType.Animal, "COUNTRYSIDE_SheepBehaviour"),
                                  Mob(digEffect, "Goblin", "Enemy", BehaviourController.LibraryType.Fantasy, BehaviourController.MobType.Enemy, "FANTASY_GoblinWarriorBehaviour"),
                                  Mob(digEffect, "Viking", "NPC", BehaviourController.LibraryType.NPC, BehaviourController.MobType.NPC, "NPC_VikingBehaviour"),
                                  Mob(digEffect, "GoblinBoss", "Enemy", BehaviourController.LibraryType.Epic, BehaviourController.MobType.Enemy, "EPIC_BossBehaviour") };
            GameObject boss = mobs[(int)MOBTypes.Goblin_Boss];
            Add<BossSoundCheck>(boss);
            GameObject breathEffect = Obj("Breath", boss);
            Add<DragonBreath>(breathEffect, d => d.source = Add<AudioSource>(breathEffect, a => a.clip = Clip("Breath")));
            boss.GetComponent<BehaviourController>().breathEffect = breathEffect;
            EngineHost.Asset(breathEffect);   // part of the prefab, shown in its copies until their DragonBreath starts
            GameObject pet = Mob(digEffect, "Wolf", "Pet", BehaviourController.LibraryType.Pets, BehaviourController.MobType.Pet, "PETS_WolfBehaviour", "Pets/Wolf");
            Add<PetTarget>(pet);
            Add<PetExperience>(pet, e => { e.expBar = Obj("ExpBar", pet); e.label = Label("Level", pet, ""); e.levelUpEffect = digEffect; });
            Blocks(terrainMat, selector, digEffect);

            // The terrain: streamed chunks under it.
            GameObject terrainGo = Obj("Terrain", null, "Terrain");
            Add<FGWorker>(terrainGo);
            TerrainLoader terrain = Add<TerrainLoader>(terrainGo, t => { t.chunkPrefab = chunkPrefab; t.manager = worldManager; });
            Add<BlockObjects>(terrainGo, b => b.terrain = terrain);

            // Mobs, quests, the fade.
            GameObject mobManager = Obj("MOBManager", null, "MOBManager");
            Add<MOBManagement>(mobManager, m => m.mobs = System.Array.ConvertAll(mobs, g => new MOBManagement.Mob { resource = g == null ? null : "Mobs/" + g.name }));
            Add<AudioSource>(mobManager);
            Add<MobsSoundController>(mobManager, s => s.sounds = new AudioClip[] { Clip("Mob") });
            GameObject quests = Obj("Quests", null, "Quests");
            QuestManager questManager = Add<QuestManager>(quests);
            // The Vikings' quests (every live Viking is a copy of the prefab, so named): the second once the first is done.
            Quest meet = Add<Quest>(Obj("Quest", Obj("Meet the Vikings", quests)), q => q.mobs.Add("Viking(Clone)"));
            Add<Quest>(Obj("Quest", Obj("Viking Trade", quests)), q => { q.mobs.Add("Viking(Clone)"); q.order = 1; q.requiredQuests = new Quest[] { meet }; });
            mobs[(int)MOBTypes.Viking].GetComponent<NPCButton>().questNames = System.Array.ConvertAll(quests.GetComponentsInChildren<Quest>(), q => q.questName);
            GameObject epic = Obj("BossMusic", null, "Epic");
            Add<AudioSource>(epic, a => a.loop = true);
            Add<BossSoundController>(epic, b => b.sounds = new AudioClip[] { Clip("Boss") });
            GameObject fade = Obj("Fade", null, "Fade", 24);
            Add<FadeDie>(fade);

            // Inventory: storage, equipment and the collector that fills them.
            GameObject inventoryGo = Obj("Inventory", null, "Inventory");
            InvEquipment equipment = Add<InvEquipment>(inventoryGo);
            PlayerItemStorage storage = Add<PlayerItemStorage>(inventoryGo, s => { s.storageName = "Inventory"; s.equipment = equipment; });
            InventoryCollector collector = Add<InventoryCollector>(inventoryGo, c =>
            {
                c.storage = storage;
                c.equipment = equipment;
                c.drops = blockLoot;
                c.inventory = inventoryGo;
                c.playerPanelSlots = new GameObject[0];
                c.craftTables = new GameObject[0];
            });

            // The player.
            GameObject player = Obj("Player", null, "Player");
            Add<CharacterController>(player, c => { c.height = 1.8f; c.radius = 0.3f; });
            Add<TerrainCharacterController>(player, c => c.terrain = terrain);
            // A fall can outrun the 28 per second at which PlayerHealth starts to hurt.
            CharacterMotor motor = Add<CharacterMotor>(player, m => { m.soundReciever = player; m.useFixedUpdate = false; m.movement.maxFallSpeed = 40f; m.applyModifiers = true; });
            CharStat health = Stat<CharStat>(player, "Health", 100);
            CharStat breath = Stat<CharStat>(player, "Breath", 100);
            // Mana is a survival stat: a survival world keeps it full.
            CharStat mana = Stat<SurvivalCharStat>(player, "Mana", 100);
            Experience experience = Add<Experience>(player);
            TouchControl touch = Add<TouchControl>(player, t => { t.motor = motor; t.joystickMove.area = Obj("MoveArea", player); });
            Add<PlayerMana>(player, m => m.mana = mana);
            Add<RecoverStat>(player, r => { r.stat = mana; r.recoverSpeed = 1f; r.equipment = equipment; });
            Add<Breathe>(player, b => { b.breath = breath; b.motor = motor; });
            Add<Allergy>(player, a => { a.controller = player.GetComponent<TerrainCharacterController>(); a.blockAllergy = new Allergy.BlockAllergy[] { new Allergy.BlockAllergy { blockType = "Cactus", damage = -5 } }; });
            terrain.player = player.transform;

            // The camera, and the hand tools that the world's clicks reach. The head is at eye height; the camera's springs rest at its origin (PositionOffset zero, as the boat leaves it).
            GameObject head = Obj("Head", player);
            head.transform.localPosition = new Vector3(0, 0.7f, 0);
            GameObject cameraGo = Obj("Main Camera", head, "MainCamera");
            Add<Camera>(cameraGo);
            Add<AudioListener>(cameraGo);
            // The head: the block it is in (the light and the underwater view follow it).
            TerrainNavigator navigator = Add<TerrainNavigator>(cameraGo, n => { n.terrain = terrain; n.block = new Block(BlockTypes.None); });
            // Its bob: a step each rise of the vertical bob, from a walking pace (speed squared 4) up.
            CameraEffect cameraEffect = Add<CameraEffect>(cameraGo, e => { e.motor = motor; e.BobRate = new Vector4(0.45f, 0.9f, 0, 0); e.BobAmplitude = new Vector4(0.5f, 1f, 0, 0); e.BobStepThreshold = 4f; e.headBobEnabled = false; });
            // The plain head bob; CameraEffect (its superset, shakes included) bobs through its springs here.
            Add<CameraBobbling>(cameraGo, b => b.motor = motor).enabled = false;
            GameObject tools = Obj("Tools", cameraGo, "Tools");
            SkillsModifier skills = Add<SkillsModifier>(tools);
            Add<EventFallthrough>(tools, e => { e.lootObj = blockLoot; e.player = player.transform; e.inventory = inventory; e.moga = moga; });
            Add<MouseLook>(cameraGo, l => { l.axes = InputLook.RotationAxes.MouseY; l.inventory = inventory; l.toolsEffect = true; l.handTools = tools.transform; });
            Add<TouchLook>(cameraGo, l => { l.axes = InputLook.RotationAxes.MouseY; l.inventory = inventory; });
            // The MOGA look and input wait, disabled, for MOGACheck to switch them on when a controller connects.
            MOGALook mogaLookY = Add<MOGALook>(cameraGo, l => { l.axes = InputLook.RotationAxes.MouseY; l.inventory = inventory; l.moga = moga; });
            mogaLookY.enabled = false;
            TouchLook touchLookY = cameraGo.GetComponent<TouchLook>();
            Add<XPlayLook>(cameraGo, l => { l.axes = InputLook.RotationAxes.MouseY; l.inventory = inventory; }).enabled = false;
            touch.playerCamera = cameraGo.transform;
            MouseLook mouse = Add<MouseLook>(player, l => { l.axes = InputLook.RotationAxes.MouseX; l.inventory = inventory; });
            TouchLook touchLook = Add<TouchLook>(player, l => { l.axes = InputLook.RotationAxes.MouseX; l.inventory = inventory; });
            MOGALook mogaLookX = Add<MOGALook>(player, l => { l.axes = InputLook.RotationAxes.MouseX; l.inventory = inventory; l.moga = moga; });
            mogaLookX.enabled = false;

            GameObject hud = Obj("HUD");
            // The dig ring starts clear; a dig fades it in, the end of the dig out.
            GameObject cooldown = Obj("Cooldown", hud);
            Cooldown ring = Add<Cooldown>(cooldown, c => { c.sprite = Add<UIFilledSprite>(Obj("Ring", cooldown)); c.icon = Add<UISlicedSprite>(Obj("Icon", cooldown)); c.maxAlpha = 1f; c.color = new Color(1f, 1f, 1f, 0f); c.uppearFadeLenggth = 0.2f; c.dissapearFadeLenggth = 0.2f; });
            GameObject hand = Obj("Hand", tools);
            Add<MeshFilter>(hand);
            Add<MeshRenderer>(hand).material = terrainMat;
            Add<HandBlock>(hand, h => { h.materials = blockMats; h.cubeMesh = new Mesh(); });
            // The block in the hand shows while a placer is held (EquippedTool); the digger has its arm.
            hand.SetActive(false);
            GameObject arm = Obj("Arm", tools);
            Tool<Digger>("Digger", tools, selector, d =>
            {
                d.terrain = terrain; d.inventoryCollector = collector; d.particleEffect = digEffect; d.handTool = arm; d.selectorMaterial = selector; d.indicator = ring;
                d.digSounds = Clips("Dirt", "Farmer", "Gravel", "Jungle", "Rock", "Rockier", "Sand", "Snow", "Wood", "Lava");
            });
            Tool<Hoe>("Hoe", tools, selector, d => { d.terrain = terrain; d.inventoryCollector = collector; d.particleEffect = digEffect; d.selectorMaterial = selector; d.indicator = ring; d.digSounds = new AudioClip[0]; }).SetActive(false);
            // The boat, taken with its item: its own motor, steered as a tank, carries the player (on it, 0.5 above its centre).
            GameObject boat = Obj("Boat");
            Add<CharacterController>(boat, c => c.height = 0.8f);
            Add<TerrainCharacterController>(boat, c => c.terrain = terrain);
            CharacterMotor boatMotor = Add<CharacterMotor>(boat, m => { m.useFixedUpdate = false; m.swimming.isBoat = true; });
            Add<FPSInputControllerMecanic>(boat);
            Add<Boat>(boat, b => { b.boatMotor = boatMotor; b.offset = 0.5f; b.cameraoffset = new Vector3(0, 1, 0); b.smoothRotation = true; b.smoothRotationSpeed = 2f; });
            // Each tool taken with its item (EquippedTool) waits put away.
            List<EquippedTool.ItemTool> held = new List<EquippedTool.ItemTool>();
            System.Action<string, GameObject> take = (item, tool) => { tool.SetActive(false); held.Add(new EquippedTool.ItemTool { item = item, tool = tool }); };
            Placers(tools, selector, terrain, collector, equipment, hand, mouse, take);
            take("Boat", boat);
            GameObject use = Obj("Use", tools);
            // With a mouse the left button's tap uses and the right button places; a finger does both.
            Add<Use>(use, u => { u.terrain = terrain; u.onlyLeftClick = !Input.multiTouchEnabled; });
            // Using a bed sleeps the night away; using a chest opens it where Use found it.
            Add<UseBlock>(tools, u => u.blockAction = new UseBlock.BlockAction[] { new UseBlock.BlockAction { name = "Bed", target = player, message = "Sleep" },
                                                                                   new UseBlock.BlockAction { name = "Safebox", target = use, message = "OpenChest" } });
            Add<ChestOpener>(use, o => o.use = use.GetComponent<Use>());
            GameObject summoner = Obj("Summoner", tools);
            Add<Summoner>(summoner, s => { s.player = player.transform; s.equipment = equipment; s.tool = Obj("Model", summoner); s.summonEffect = digEffect; s.useButton = Button("Summon", hud, summoner, "Summon"); s.useButton.SetActive(false); });
            take("Wolf Soul", summoner);
            GameObject jetpack = Obj("JetPack", tools);
            Add<JetPackTool>(jetpack, j => { j.model = Obj("Model", jetpack); j.audioSource = Add<AudioSource>(jetpack, a => a.clip = Clip("Jet Pack")); j.inventory = collector; j.label = Label("Fuel", jetpack, ""); j.coalCountObj = j.label.gameObject; });
            take("Jet Pack", jetpack);
            GameObject submarine = Obj("Submarine", tools);
            Add<SubmarineTool>(submarine, s => { s.breath = player.GetComponent<Breathe>(); s.stat = breath; s.model = Obj("Model", submarine); s.audioSource = Add<AudioSource>(submarine, a => a.clip = Clip("Diving Suit")); s.inventory = collector; s.label = Label("Fuel", submarine, ""); s.coalCountObj = s.label.gameObject; });
            take("Diving Suit", submarine);
            // The hand torch (its light is the item's, PlayerLight); the player's sounds put it out in water.
            GameObject torch = Obj("Torch", tools);
            take("Hand Torch", torch);
            Add<EquippedTool>(tools, e => { e.equipment = equipment; e.itemTools = held.ToArray(); e.blockTool = tools.transform.Find("Placer").gameObject; e.digger = tools.transform.Find("Digger").gameObject; e.handTool = hand; });
            Add<TeleportTool>(Obj("TeleportTool", tools, "TeleportTool"));
            Add<WorldTeleportTool>(Obj("WorldTeleportTool", tools, "WorldTeleportTool"));

            // The player's own controllers, which need the camera and the tools.
            GameObject jump = Obj("Jump", hud);
            JumpController jumpButton = Add<JumpController>(jump, j => j.motor = motor);
            Add<FPSInputController>(player, f => { f.playerCamera = cameraGo.transform; f.inventory = inventory; f.jumpButton = jumpButton; });
            Add<MOGAInput>(player, m => { m.motor = motor; m.playerCamera = cameraGo.transform; m.inventory = inventory; m.moga = moga; }).enabled = false;
            GameObject flyEffect = Obj("FlyEffect", player);
            // Flight drains mana faster than it recovers (1 a second).
            Add<FlyController>(player, f => { f.mana = mana; f.flySound = Add<AudioSource>(flyEffect, a => a.clip = Clip("Fly")); f.flyEffect = flyEffect; f.manaConsumingSpeed = 5f; f.flyingIndicator = Add<UICheckbox>(Obj("Flying", hud), c => { c.startsChecked = false; c.eventReceiver = player; c.functionName = "OnFly"; }); });
            DayTimeManager dayTime = DayAndNight(player, terrain, sky, blockMats);
            Add<PlayerLight>(player, l => { l.equipment = equipment; l.motor = navigator; l.materials = blockMats; });
            PlayerSounds(player, terrain, motor, cameraEffect, torch);
            PlayerHealth playerHealth = Add<PlayerHealth>(player, h =>
            {
                h.equipment = equipment; h.health = health; h.breath = breath; h.mana = mana;
                h.worldLoader = terrain; h.cameraEffect = cameraEffect; h.Player = player.transform; h.motor = motor; h.settings = settings;
                h.dayTime = dayTime; h.hardcore = settingsGo.GetComponent<HardcoreMode>(); h.inventory = collector;
                h.damageSounds = new AudioClip[] { Clip("Hurt") }; h.dieSounds = new AudioClip[] { Clip("Die") };
                h.soundSource = Source("Voice", player); h.earthQuakeSoundSource = Source("EarthQuake", player); h.shieldsTools = new GameObject[0];
                h.guiShaking = Add<GUIShaking>(hud);
                h.earthQuakeMinFreaquency = 600; h.earthQuakeMaxFreaquency = 1200;
            });
            player.GetComponent<Allergy>().health = playerHealth;
            player.GetComponent<Breathe>().health = playerHealth;
            TerrainAwareSpawner spawner = Add<TerrainAwareSpawner>(player, s => s.terrain = terrain);
            StatsCollector stats = Stats(hud, settingsGo, playerHealth, health, breath, mana, experience, skills, dayTime, equipment);
            PlayerStateSave save = Add<PlayerStateSave>(player, s =>
            {
                s.skills = skills; s.player = player.transform; s.touchLook = new TouchLook[] { touchLook, touchLookY }; s.terrain = terrain;
                s.stats = stats; s.time = dayTime; s.settings = settings; s.inventory = inventory; s.playerSpawner = spawner;
            });
            spawner.state = save;
            blockLootScript.stats = stats;
            blockLootScript.player = player.transform;

            Hud(hud, terrain, health, mana, motor, new TouchLook[] { touchLook, touchLookY }, moga, new MOGALook[] { mogaLookX, mogaLookY });
            Windows(hud, inventory, terrain, worldManager, questManager, tools, playerHealth, fade, collector);

            // Effects.
            GameObject effects = Obj("Effects");
            GameObject water = Obj("Water", effects);
            // WaterBrain waves the material the liquid blocks draw with (Water's surface material, the see-through
            // one): its wave scale and speeds (x, y the first layer, z, w the second); Water waves the Waves' own copy.
            Material waterMat = blockMats[BlockTypes.Water.GetSurface(0, 0).Material];
            waterMat.SetFloat("_WaveScale", 0.07f);
            waterMat.SetVector("_Speed", new Vector4(19, 9, -16, -7));
            Add<MeshRenderer>(water).material = waterMat;
            Add<WaterBrain>(water, w => { w.material = waterMat; w.caustics = new Texture[] { new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64) }; });
            GameObject waves = Obj("Waves", effects);
            Material wavesMat = new Material(waterMat) { name = "Waves" };
            Add<MeshRenderer>(waves).material = wavesMat;
            Add<Water>(waves, w => { w.material = wavesMat; w.waveSpeed = 1f; });
            Add<FacePlayer>(Obj("Billboard", effects));
            Add<RandomRotation>(Obj("RandomTilt", effects));
            GameObject ghost = Obj("MotionBlur", cameraGo);
            Add<MeshFilter>(ghost);
            Add<MeshRenderer>(ghost);
            Add<MotionBlurGhost>(ghost);
            Add<Waypoint>(Obj("Waypoint", effects));
        }

        static Material Mat(string shader)
        {
            return new Material(Shader.Find(shader)) { name = shader };
        }

        // A sound of a few seconds (a played source is busy that long).
        static AudioClip Clip(string name)
        {
            return new AudioClip { name = name, length = 3 };
        }

        static AudioClip[] Clips(params string[] names)
        {
            return System.Array.ConvertAll(names, Clip);
        }

        // A prefab asset, registered under its name for Resources.Load.
        static GameObject Prefab(string name, string path = null)
        {
            GameObject go = EngineHost.Asset(Obj(name));
            EngineHost.RegisterResource(path ?? name, go);
            return go;
        }

        // The game's items: every block, then the tools and things the code names.
        static List<InvBaseItem> Items()
        {
            List<InvBaseItem> items = new List<InvBaseItem>();
            foreach (BlockType type in BlockTypes.blocks)
            {
                if (type != BlockTypes.None && type != BlockTypes.Unknown)
                    items.Add(new InvBaseItem { id16 = items.Count, name = type.name, slot = InvBaseItem.Slot.Weapon, collectable = true, iconName = type.name });
            }
            foreach (string name in new string[] { "Hand Torch", "Candle", "Trident", "Graviton", "Fuel", "Dragon Heart", "Wheat Crop", "Shield", "Wolf Soul", "Hoe", "Jet Pack", "Diving Suit", "Boat" })
                items.Add(new InvBaseItem { id16 = items.Count, name = name, slot = name == "Shield" ? InvBaseItem.Slot.LeftHand : InvBaseItem.Slot.Weapon, collectable = true, iconName = "item",
                                            soulResource = name == "Wolf Soul" ? "Pets/Wolf" : null });
            // Every icon is on the one item atlas.
            UIAtlas atlas = Add<UIAtlas>(Obj("Icons"));
            items.ForEach(i => i.iconAtlas = atlas);
            // The light the hand's item adds (red, green, blue): the torch's warm light, the candle's small one, the trident's blue one.
            foreach (InvBaseItem item in items)
            {
                float[] rgb = item.name == "Hand Torch" ? new float[] { 1.5f, 1.2f, 0.6f } : item.name == "Candle" ? new float[] { 0.6f, 0.5f, 0.3f } : item.name == "Trident" ? new float[] { 0.3f, 0.6f, 1.2f } : null;
                for (int i = 0; rgb != null && i < 3; i++)
                    item.stats.Add(new InvStat { id = InvStat.Identifier.RedLight + i, modifier = InvStat.Modifier.Added, amount = rgb[i] });
            }
            // The armour: the shield in the left hand takes 12 off a hit (PlayerHealth.Attacked).
            items.Find(i => i.name == "Shield").stats.Add(new InvStat { id = InvStat.Identifier.Armor, modifier = InvStat.Modifier.Added, amount = 12 });
            return items;
        }

        static GameObject ItemLoot(string name)
        {
            GameObject loot = Prefab(name + " Loot", "Loot/" + name);
            Add<ItemMotor>(loot);
            Add<LootHowering>(Obj("Model", loot), h => h.motor = loot.GetComponent<ItemMotor>());
            Add<Loot>(loot, l => { l.lootName = name; l.minDistance = 1.5f; l.speed = 5f; l.collider = Add<BoxCollider>(loot, c => c.isTrigger = true); l.countLabel = Label("Count", loot, ""); });
            return loot;
        }

        static CharStat Stat<T>(GameObject player, string name, float max) where T : CharStat
        {
            return Add<T>(player, s => { s.key = name; s._baseMaxValue = max; s._currentValue = max; });
        }

        // A mob prefab under Resources "Mobs/<name>": body, blank model, motor, health and its behaviour tree.
        static GameObject Mob(GameObject effect, string name, string tag, BehaviourController.LibraryType library, BehaviourController.MobType type, string tree, string path = null)
        {
            GameObject mob = Prefab(name, path ?? "Mobs/" + name);
            mob.tag = tag;
            Add<CharacterController>(mob, c => { c.height = 1.6f; c.radius = 0.4f; });
            Add<TerrainCharacterController>(mob);
            Add<AICharacterMotor>(mob);
            Add<Health>(mob);
            // Blank clips under the names the trees play.
            Add<Animation>(mob, a => a.clips = System.Array.ConvertAll(new string[] { "idle", "walk", "run", "attack", "hit", "die" }, n => new AnimationClip { name = n, length = 1 }));
            Add<AudioSource>(mob);
            Obj("Model", mob);
            Add<BehaviourController>(mob, b => { b.libraryType = library; b.mobType = type; b.tree = tree; b.attackDamage = 5; b.experienceGain = 10; b.animation = mob.GetComponent<Animation>();
                                                   b.dieEffect = effect; b.childEffect = effect; b.teleportEffect = effect; b.childRange = 4; });
            if (tag == "NPC")
            {
                mob.layer = 20;   // a tap reaches it through Use's ray (its hitLayers)
                Add<NPCNames>(mob, n => { n.nameLable = Label("Name", mob, ""); n.nameList = (TextAsset)Resources.Load("NPCNames"); n.firstName = "Erik"; });
                Add<CharacterQuest>(mob, q => { q.button = Add<UISlicedSprite>(Obj("Quest", mob)); q.quests = new List<Quest>(); });
                Add<NPCButton>(mob, b => { b.health = mob.GetComponent<Health>(); b.button = Add<UISlicedSprite>(Obj("Talk", mob)); b.questNames = new string[0]; b.quests = new Quest[0]; });
            }
            return mob;
        }

        // A hand tool: the selector cube it draws at the aimed block, its sound and the component.
        static GameObject Tool<T>(string name, GameObject tools, Material selector, System.Action<T> set) where T : Component
        {
            GameObject go = Obj(name, tools);
            Add<MeshFilter>(go);
            Add<MeshRenderer>(go).material = selector;
            Add<AudioSource>(go);
            Add<T>(go, set);
            return go;
        }

        // The placer and the special placers (one a sapling kind, in PlantType order), each taken while its item is held (EquippedTool).
        static void Placers(GameObject tools, Material selector, TerrainLoader terrain, InventoryCollector collector, InvEquipment equipment, GameObject hand, MouseLook mouse,
                            System.Action<string, GameObject> take)
        {
            System.Action<Placer> set = p => { p.terrain = terrain; p.collector = collector; p.equipment = equipment; p.handTool = hand; p.selectorMaterial = selector; p.mouse = mouse; p.placeSound = Clip("Place"); };
            GameObject placer = Tool<Placer>("Placer", tools, selector, set);
            placer.SetActive(false);
            take("Wheat", Tool<FarmPlacer>("FarmPlacer", tools, selector, set));
            take("Ladder", Tool<LadderPlacer>("LadderPlacer", tools, selector, set));
            take("Electric Pipe", Tool<PipePlacer>("PipePlacer", tools, selector, set));
            take("Generator", Tool<GeneratorPlacer>("GeneratorPlacer", tools, selector, set));
            take("Wood Door", Tool<OrientedPlacer>("OrientedPlacer", tools, selector, set));
            string[] saplings = { "Oak Tree Plant", "Apple Tree Plant", "Cactus Plant", "Acacia Plant", "Birch Plant", "Palm Plant", "Poplar Plant", "Baobab Plant", "Jungle Tree Plant", "Spruce Plant", "Pine Plant", "Jungle Bush Plant" };
            for (int i = 0; i < saplings.Length; i++)
            {
                PlantPlacer.PlantType kind = (PlantPlacer.PlantType)i;
                take(saplings[i], Tool<PlantPlacer>(kind + "Placer", tools, selector, p => { set(p); p.plantType = kind; }));
            }
            take("Hoe", tools.transform.Find("Hoe").gameObject);
        }

        static DayTimeManager DayAndNight(GameObject player, TerrainLoader terrain, Material sky, Material[] ground)
        {
            GameObject day = Obj("DayTime");
            WeatherController weather = Add<WeatherController>(day);
            return Add<DayTimeManager>(day, d =>
            {
                d.skyMaterial = sky; d.worldLoader = terrain; d.weather = weather; d.player = player.transform;
                d.nightEffect = Obj("Night", day); d.groundMaterials = ground;
                d.sunColors = new DayTimeManager.SunColors { NightAmbientLight = new Color(0.2f, 0.2f, 0.4f), MorningAmbientLight = new Color(1f, 0.9f, 0.8f), MiddayAmbientLight = Color.white, DuskAmbientLight = new Color(1f, 0.7f, 0.5f) };
                d.fogColor = new Color(0.5f, 0.5f, 0.5f); d.underWaterFogColor = new Color(0f, 0f, 1f); d.underMudFogColor = new Color(0.5f, 0.5f, 0.5f); d.underLavaFogColor = Color.red; d.underAcidFogColor = Color.green;
            });
        }

        static void PlayerSounds(GameObject player, TerrainLoader terrain, CharacterMotor motor, CameraEffect cameraEffect, GameObject torch)
        {
            GameObject sounds = Obj("Sounds", player);
            Add<PlayerSoundController>(player, p =>
            {
                p.terrain = terrain; p.motor = motor; p.cameraEffect = cameraEffect;
                p.walkSounds = new PlayerSoundController.WalkSounds
                {
                    grassStep = Clips("Grass Step"), dirtStep = Clips("Dirt Step"), stoneStep = Clips("Stone Step"), sandStep = Clips("Sand Step"), woodStep = Clips("Wood Step"),
                    snowStep = Clips("Snow Step"), glassStep = Clips("Glass Step"), iceStep = Clips("Ice Step"), ironStep = Clips("Iron Step"), climbStep = Clips("Climb Step")
                };
                p.walkSoundsSource = Add<AudioSource>(Obj("Steps", sounds));
                p.jumpSound = Clip("Jump");
                p.backgroundSounds = Clips("Day");
                p.backgroundSoundsSource = Source("Background", sounds);
                p.morningSounds = Clips("Morning");
                p.morningSoundsSource = Source("Morning", sounds);
                p.waterSoundsSource = Source("Water", sounds);
                p.waterSplashSoundSource = Source("Splash", sounds);
                p.torch = torch;
            });
        }

        // A sound source with its own sound, named after it.
        static GameObject Source(string name, GameObject parent)
        {
            GameObject go = Obj(name, parent);
            Add<AudioSource>(go, a => a.clip = Clip(name));
            return go;
        }

        // The stats window: values, skill points and the buttons that spend them.
        static StatsCollector Stats(GameObject hud, GameObject settings, PlayerHealth health, CharStat healthStat, CharStat breath, CharStat mana, Experience experience,
                                    SkillsModifier skills, DayTimeManager time, InvEquipment equipment)
        {
            GameObject window = Obj("Stats", hud);
            // The values sit on the settings object, where the loot finds them; the labels in the window.
            StatsCollector stats = Add<StatsCollector>(settings, s =>
            {
                s._colliderSize = 1.5f;
                s.health = health; s.healthStat = healthStat; s.breathStat = breath; s.manaStat = mana; s.experience = experience; s.stat = experience;
                s.skills = skills; s.time = time; s.equipment = equipment;
                s.healthStats = Label("Health", window, ""); s.manaStats = Label("Mana", window, ""); s.flySpeedStats = Label("FlySpeed", window, "");
                s.swordAttackStats = Label("Sword", window, ""); s.magicAttackStats = Label("Magic", window, ""); s.bowAttackStats = Label("Bow", window, "");
                s.digSpeedStats = Label("DigSpeed", window, ""); s.lootStats = Label("Loot", window, ""); s.controlStats = Label("Walk", window, "");
                s.bowStats = Label("BowForce", window, ""); s.gunStats = Label("Gun", window, ""); s.breathStats = Label("Breath", window, "");
                s.skillPointsLabel = Label("SkillPoints", window, "");
                // The buttons that spend a skill point, named after the message they send; greyed while they can't.
                System.Func<string, UIWidget[]> up = names => System.Array.ConvertAll(names.Split(' '), n => (UIWidget)Add<UISlicedSprite>(Button(n, window, settings, n)));
                s.buttons = up("HealthLevelUp ManaLevelUp BreathSkillLevelUp SwordAttackLevelUp MagicAttackLevelUp BowAttackLevelUp BowShootPowerLevelUp GunAttackLevelUp");
                s.lootButtons = up("LootSkillLevelUp"); s.walkButtons = up("MoveSpeedLevelUp"); s.flyButtons = up("FlySkillLevelUp"); s.digButtons = up("DigSpeedLevelUp");
                s.activeColor = Color.white; s.notActiveColor = new Color(0.5f, 0.5f, 0.5f);
            });
            Add<PlayerStatistics>(window, p => { p.experience = experience; p.time = time; p.currentLevel = Label("Level", window, ""); p.experienceStats = Label("Experience", window, ""); p.daysPassed = Label("Days", window, ""); });
            Add<SkillDisplay>(Label("Skills", window, "").gameObject, d => { d.experience = experience; d.translationKey = "Skill_Points"; });
            return stats;
        }

        // The HUD: crosshair, FPS, notifications, messages, text page, stat bars, tilt calibration, follow button, platform gates.
        static void Hud(GameObject hud, TerrainLoader terrain, CharStat health, CharStat mana, CharacterMotor motor, TouchLook[] touchLooks,
                        MogaManager moga, MOGALook[] mogaLooks)
        {
            GameObject crosshair = Obj("Crosshair", hud);
            // Gun and bow stand for those weapons in the hand, not held at the start.
            Add<Crosshair>(crosshair, c => { c.crosshair = Obj("Cross", crosshair); c.gun = Obj("Gun", crosshair); c.bow = Obj("Bow", crosshair); c.gun.SetActive(false); c.bow.SetActive(false); });
            Add<HUDFPS>(Label("FPS", hud, "").gameObject, f => f.terrain = terrain);
            GameObject notify = Obj("Notify", hud);
            // At rest the note is see-through and above its place; the tweens (the colour one on the label) bring it in and out.
            Vector3 above = new Vector3(0, 100, 0);
            Add<Notify>(notify, n =>
            {
                n.lable = Label("Text", notify, ""); n.lable.color = new Color(1, 1, 1, 0); n.controller = Add<UIButtonTween>(notify, b => b.includeChildren = true);
                n.colorTween = Add<TweenColor>(n.lable.gameObject, t => { t.from = new Color(1, 1, 1, 0); t.enabled = false; });
                n.positionTween = Add<TweenPosition>(notify, t => { t.from = above; t.to = Vector3.zero; t.enabled = false; });
            });
            notify.transform.localPosition = above;
            GameObject attention = Obj("Attention", hud);
            Add<Attention>(attention, a => { a.button = Add<UISlicedSprite>(attention); a.normalColor = Color.white; a.attentionColor = Color.yellow; });
            // A message window hides the main HUD while shown, so it sits beside it.
            GameObject message = Obj("Message");
            Add<MessageWindow>(message, m => m.mainGUI = hud);
            UILabel typed = Label("Text", message, "");
            typed.font = Add<UIFont>(Obj("Font", hud));
            typed.lineWidth = 400;
            Add<Typewriter>(typed.gameObject, t => t.drag = Add<UIDraggablePanel>(message));
            message.SetActive(false);
            Add<TextDisplay>(Obj("Page", hud), t => { t.text = (TextAsset)Resources.Load("Help"); t.Format = "{0}"; });
            Add<StatValueDisplay>(Add<UIFilledSprite>(Obj("HealthBar", hud)).gameObject, d => d.stat = health);
            Add<StatMaxValueDisplay>(Add<UIFilledSprite>(Obj("HealthMax", hud)).gameObject, d => d.stat = health);
            Add<StatValueDisplay>(Add<UIFilledSprite>(Obj("ManaBar", hud)).gameObject, d => d.stat = mana);
            Add<TiltCalibration>(Obj("TiltCalibration", hud), t => t.control = motor.GetComponent<TouchControl>());

            GameObject follow = Obj("Follow", hud);
            Add<TwitterFollow>(follow, t => t.userId = "0");
            Add<UIButtonMessage>(follow, b => { b.target = follow; b.functionName = "Follow"; });

            // Platform and controller gates.
            Add<IfPlatform>(Obj("TouchOnly", hud), i => i.platforms = new RuntimePlatform[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer });
            Add<IfVendor>(Obj("FullOnly", hud), i => i.Full = true);
            Add<IfVendor>(Obj("GooglePlayOnly", hud), i => i.GooglePlay = true);
            Add<IfSupportsVibration>(Obj("Vibration", hud));
            Add<ifMOGA>(Obj("NoMoga", hud));
            Add<ifNoMOGA>(Obj("MogaOnly", hud));
            GameObject mogaWindow = Obj("MogaWindow", hud);
            mogaWindow.SetActive(false);
            Add<MOGACheck>(hud, m =>
            {
                m.input = motor.GetComponent<MOGAInput>(); m.touchLook = touchLooks; m.touchControl = motor.GetComponent<TouchControl>();
                m.moga = moga; m.look = mogaLooks; m.buttons = new UISlicedSprite[0]; m.mogaWindow = mogaWindow;
                m.sprite = Add<UISlicedSprite>(Obj("Sprite", mogaWindow)); m.settingsSprite = Add<UISlicedSprite>(Obj("SettingsSprite", mogaWindow)); m.lable = Label("Label", mogaWindow, "");
            });
            Button("Close", mogaWindow, hud, "CloseMogaWindow");
        }

        // The windows that stop play while open: crafting book, chest, beds, worlds, quests, picture, death, inventory.
        static void Windows(GameObject hud, Inventory inventory, TerrainLoader terrain, WorldManager worldManager, QuestManager questManager, GameObject tools, PlayerHealth health, GameObject fade,
                            InventoryCollector collector)
        {
            GameObject book = Obj("CraftingBook");
            Add<UIButtonActivate>(Obj("Book", hud), a => a.target = book);
            Add<RecipeItemDescription>(book, d => { d.panel = Obj("Description", book); d.itemIcon = Add<UISlicedSprite>(Obj("Icon", d.panel)); d.itemName = Label("Name", d.panel, ""); d.itemDescription = Label("Text", d.panel, ""); });
            // The description opens when an item is clicked.
            book.GetComponent<RecipeItemDescription>().panel.SetActive(false);
            // Closing the book closes the item description with it.
            Add<Disabler>(book, d => d.disableWith = book.GetComponent<RecipeItemDescription>().panel);
            GameObject page = Obj("Recipe", book);
            Add<DisplayRecipe>(page, r =>
            {
                r.resultIcon = Add<UISlicedSprite>(Obj("Result", page)); r.resultCount = Label("Count", r.resultIcon.gameObject, ""); r.titleLabel = Label("Title", page, "");
                r.output = Add<RecipeItemClick>(r.resultIcon.gameObject);
                r.craftTableIcons = new UISprite[9]; r.craftTableCounts = new UILabel[9]; r.buttons = new RecipeItemClick[9];
                for (int i = 0; i < 9; i++)
                {
                    GameObject cell = Obj("Cell" + i, page);
                    r.craftTableIcons[i] = Add<UISlicedSprite>(cell); r.craftTableCounts[i] = Label("Count", cell, ""); r.buttons[i] = Add<RecipeItemClick>(cell);
                }
            });
            GameObject locked = Obj("Locked", book);
            Add<DisplayLockedRecipe>(locked, r => { r.titleLabel = Label("Title", locked, ""); r.descriptionLabel = Label("Text", locked, ""); });
            // The creative page: a copy of the item row for each item of the database.
            GameObject creative = Prefab("CreativeItem");
            Add<DisplayCreativeItem>(creative, c => { c.icon = Add<UISlicedSprite>(creative); c.name = Label("Name", creative, ""); c.countLable = Label("Count", creative, ""); c.countByClick = 1; });
            Add<CraftingBook>(book, b =>
            {
                b.recipePage = page.GetComponent<DisplayRecipe>(); b.lockedPage = locked.GetComponent<DisplayLockedRecipe>(); b.creativePage = Obj("Items", book); b.creativeTemplate = creative.GetComponent<DisplayCreativeItem>();
                b.database = inventory.GetComponent<InvDatabase>(); b.quests = questManager; b.creativeButton = Button("Creative", book, book, "ShowCreative");
            });
            Button("Next", book, book, "NextPage");
            Button("Previous", book, book, "PreviousPage");
            Button("Recipes", book, book, "ShowRecipes");

            GameObject chest = Obj("Chest", hud);
            ChestStorage chestStorage = Add<ChestStorage>(chest, c => { c.terrain = terrain; c.size = 27; c.legacyChestName = "Chest"; c.legacyChestSlots = 27; });
            Slots(chest, chestStorage);
            tools.GetComponentInChildren<ChestOpener>().chest = chestStorage;
            // Each list rebuilds all the children of its table, so the table ("List") and the background are siblings in the window.
            GameObject beds = Obj("Beds", hud);
            Add<UIBedList>(Obj("List", beds), b => { b.terrain = terrain; b.template = BedRow(); b.background = Add<UISlicedSprite>(Obj("Background", beds)); });
            GameObject worlds = Obj("Worlds", hud);
            Add<UIWorldTeleportList>(Obj("List", worlds), w => { w.worldManager = worldManager; w.template = WorldRow(); w.background = Add<UISlicedSprite>(Obj("Background", worlds)); });
            GameObject questList = Obj("QuestList", hud);
            questManager.questList = Add<UIQuestsStorage>(Obj("List", questList), q => { q.questManager = questManager; q.template = QuestRow(); q.background = Add<UISlicedSprite>(Obj("Background", questList)); });
            // The HUD's buttons that open the lists.
            foreach (GameObject w in new GameObject[] { beds, worlds, questList })
                Add<UIButtonActivate>(Obj("Open" + w.name, hud), a => a.target = w);
            tools.GetComponentInChildren<TeleportTool>().bedList = beds;
            tools.GetComponentInChildren<WorldTeleportTool>().worldList = worlds;
            tools.GetComponentInChildren<WorldTeleportTool>().terrain = terrain;

            GameObject picture = Obj("Picture", hud);
            Add<PictureWindow>(picture, p =>
            {
                p.uiTexture = Add<UITexture>(Obj("Texture", picture)); p.link = Add<UIButtonLink>(Obj("Link", picture));
                p.buttonBar = Obj("Buttons", picture); p.messageBar = Obj("MessageBar", picture); p.messageOk = Obj("Ok", picture);
                p.messageLabel = Label("Message", picture, ""); p.caption = Label("Caption", picture, ""); p.settings = inventory;
            });
            // The HUD's button that takes a screenshot and shows it in the window.
            Add<ScreenShot>(Obj("ScreenShot", hud), s => s.pictureWindow = picture.GetComponent<PictureWindow>());
            // The message bar shows only while a post is under way.
            picture.GetComponent<PictureWindow>().messageBar.SetActive(false);
            GameObject bar = picture.GetComponent<PictureWindow>().buttonBar;
            foreach (string name in new string[] { "Facebook", "Twitter", "Share" })
                Button(name, bar, picture, name == "Share" ? "Share" : name + "Button");
            GameObject die = Obj("Die", hud);
            health.dieLable = Label("Text", die, "");
            // The respawn button: the fade covers the screen and respawns the player (the hardcore death rewires it).
            GameObject respawn = Button("Respawn", die, fade, "FadeAndRespawn");
            health.dieButton = respawn.GetComponent<UIButtonMessage>();
            health.dieButtonLabel = Label("Label", respawn, "");

            GameObject settings = GameSettingsWindow(hud, inventory.gameObject, health.gameObject);
            Add<UIButtonActivate>(Obj("OpenSettings", hud), o => o.target = settings);
            GameObject bag = InventoryWindow(hud, collector);
            // The windows a HUD button opens close with a button of their own.
            foreach (GameObject w in new GameObject[] { book, chest, beds, worlds, questList, picture, bag, settings })
                Add<UIButtonActivate>(Obj("Close", w), a => { a.target = w; a.state = false; });
            inventory.windows = new GameObject[] { book, chest, beds, worlds, questList, picture, die, settings, bag };
            inventory.quickAccess = Obj("QuickAccess", hud);
            inventory.diePanel = die;
            inventory.pictureWindow = picture;
            foreach (GameObject w in inventory.windows)
                w.SetActive(false);
        }

        // The inventory window, opened from the HUD: a slot for each of the player's storage slots and the equip
        // slots, the hand's (the collector's) and the left hand's (the shield); slots are tagged for EventFallthrough's drop.
        // A window's slot for each of the storage's slots, tagged as a drop into the world expects.
        static void Slots(GameObject window, ItemStorage storage)
        {
            for (int i = 0; i < storage.size; i++)
            {
                GameObject slot = Obj("Slot" + i, window, "InventorySlot");
                int n = i;
                Add<UIStorageSlot>(slot, s => { s.storage = storage; s.slot = n; s.icon = Add<UISlicedSprite>(Obj("Icon", slot)); s.label = Label("Count", slot, ""); });
            }
        }

        static GameObject InventoryWindow(GameObject hud, InventoryCollector collector)
        {
            GameObject window = Obj("InventoryWindow", hud);
            Add<UIButtonActivate>(Obj("OpenInventory", hud), a => a.target = window);
            Slots(window, collector.storage);
            foreach (InvBaseItem.Slot kind in new InvBaseItem.Slot[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.LeftHand })
            {
                GameObject slot = Obj(kind.ToString(), window, "InventorySlot");
                UIEquipmentSlot equip = Add<UIEquipmentSlot>(slot, s => { s.equipment = collector.equipment; s.slot = kind; s.icon = Add<UISlicedSprite>(Obj("Icon", slot)); });
                if (kind == InvBaseItem.Slot.Weapon)
                    collector.equipSlot = equip;
            }
            return window;
        }

        // The in-game settings window, with the menu's keys: its preferences (always active, on
        // "Preferences") apply the saved values at start and whatever the window changes.
        static GameObject GameSettingsWindow(GameObject hud, GameObject settingsGo, GameObject player)
        {
            GameObject window = Obj("Settings", hud);
            GameObject prefs = Obj("Preferences");
            Add<MenuSettings>(prefs, m =>
            {
                m.earthShader = Shader.Find("Terrain/Blocks"); m.waterShader = Shader.Find("Terrain/Water"); m.selectorShader = Shader.Find("Terrain/Selector");
                m.skyboxMaterials = new Material[] { Mat("Skybox/Day"), Mat("Skybox/Clouds"), Mat("Skybox/Stars") };
            });
            foreach (string name in new string[] { "Sound", "Background Sound", "Dig Particles" })
            {
                UICheckbox box = Add<UICheckbox>(Obj(name, window));
                Add<BoolPreference>(Obj(name, prefs), b => { b.checkbox = box; b.eventReceiver = settingsGo; b.functionName = name == "Sound" ? "SetSound" : name == "Dig Particles" ? "SetDigParticles" : "SetBackSound"; b.Key = name; b.DefaultValue = true; });
            }
            Add<IntPreference>(Obj("Sky", prefs), i => { i.slider = Slider("Sky", window); i.eventReceiver = prefs; i.functionName = "SetSkyboxLOD"; i.Key = "Sky"; i.max = 2; });
            System.Action<string, string, float, float, float> number = (name, function, min, max, value) =>
                Add<FloatPreference>(Obj(name, prefs), p => { p.slider = Slider(name, window); p.eventReceiver = prefs; p.functionName = function; p.Key = name; p.min = min; p.max = max; p.DefaultValue = value; });
            number("Volume", "SetVolume", 0f, 1f, 1f);
            number("View Distance", "SetViewDistance", 50f, 300f, 150f);
            number("Fog", "SetFog", 0f, 0.02f, 0.005f);
            // How the view turns (MOGACheck.ResetControls: 0 touch look, 1 tilt, 2 a stick), and the tilt taken as rest.
            Add<IntPreference>(Obj("Rotation Control", prefs), i => { i.slider = Slider("Rotation Control", window); i.eventReceiver = hud; i.functionName = "ResetControls"; i.Key = "RotationControl"; i.max = 2; });
            Button("Calibrate", window, player, "Calibrate");
            return window;
        }

        // Block objects under Resources "Blocks/<block name>": TNT, and the door, fence and pipe pieces that join their neighbours.
        static void Blocks(Material terrainMat, Material selector, GameObject explosion)
        {
            GameObject mark = Prefab("TntSelection");
            Add<MeshFilter>(mark);
            Add<MeshRenderer>(mark).material = selector;
            Add<AudioSource>(mark).clip = Clip("Explosion");   // the blast's sound plays from the mark
            Add<Tnt>(Prefab("Tnt", "Blocks/TNT"), t => { t.selection = mark; t.explotions = new GameObject[] { explosion }; t.delay = 4f; });
            GameObject door = Prefab("Door", "Blocks/Wood Door");
            Add<Doors>(door, d => { d.leftDoor = Obj("Left", door); d.rightDoor = Obj("Right", door); });
            // A ladder is climbed inside its trigger (CharacterMotor's "Ladders").
            GameObject ladder = Prefab("Ladder", "Blocks/Ladder");
            ladder.tag = "Ladders";
            Add<BoxCollider>(ladder, c => { c.isTrigger = true; c.center = new Vector3(0.5f, 0.5f, 0.5f); });
            GameObject fence = Prefab("Fence", "Blocks/Fence");
            // The plank between two fences and the coupler between two pipes: prefabs of their own, found by their
            // (thin) colliders' tags near the cell's corner. The collider sits on a child, so the parent that Fence and
            // Pipe destroy with their block is the plank or coupler. GeneratorPlacer refreshes a pipe by its connector.
            GameObject plank = Prefab("Plank");
            Add<BoxCollider>(Obj("Collider", plank, "FencePlank"), c => c.size = new Vector3(0.3f, 1, 0.3f));
            Add<Fence>(fence, f => f.planks = plank);
            GameObject pipe = Prefab("Pipe", "Blocks/Electric Pipe");
            Add<BoxCollider>(Obj("Connector", pipe, "PipeConnector"), c => { c.center = new Vector3(0.5f, 0.5f, 0.5f); c.size = new Vector3(0.3f, 0.3f, 0.3f); });
            GameObject coupler = Prefab("Coupler");
            // A coupler sits half a block past the face it joins (Pipe probes that face; its x axis turns along the pipe's).
            Add<BoxCollider>(Obj("Collider", coupler, "Pipe"), c => { c.size = new Vector3(0.3f, 1, 0.3f); c.center = new Vector3(-0.5f, 0, 0); });
            Add<Pipe>(pipe, p => p.pipe = coupler);
            foreach (GameObject go in new GameObject[] { door, fence, pipe })
                Add<MeshRenderer>(go).material = terrainMat;
        }

        static UIBedItem BedRow()
        {
            GameObject row = Prefab("BedRow");
            return Add<UIBedItem>(row, b => b.label = Label("Name", row, ""));
        }

        static UIWorldItem WorldRow()
        {
            GameObject row = Prefab("WorldRow");
            return Add<UIWorldItem>(row, w => w.label = Label("Name", row, ""));
        }

        static QuestEntry QuestRow()
        {
            GameObject row = Prefab("QuestRow");
            return Add<QuestEntry>(row, q => q.label = Label("Name", row, ""));
        }
    }
}
