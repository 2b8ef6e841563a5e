// The Menu scene (where the game starts), built from the game's own components as the scene file would wire them.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the Menu hierarchy in code. Shared objects come first, then the row prefabs, the
    /// actions object and empty panels. Each panel's widgets follow, MenuActions' references come
    /// after them, and finally every panel but Main is hidden.
    /// </summary>
    public static class MenuScene
    {
        /// <summary>
        /// Panels are created before the buttons that switch between them, so each Switch can point
        /// at both ends. Fields that link components are set in the lambdas given to Add.
        /// </summary>
        public static void Build()
        {
            GameObject menu = Obj("Menu");

            // Camera, background, settings holder and music.
            GameObject camera = Obj("Camera", menu, "MainCamera");
            Add<Camera>(camera);
            Add<AudioListener>(camera);
            // The camera carries MenuStartPosition, with itself as player and three candidate
            // start points.
            Add<MenuStartPosition>(camera, p =>
            {
                p.player = camera.transform;
                p.startPosition = new Vector3[] { new Vector3(0, 40, 0), new Vector3(64, 45, 32), new Vector3(-48, 50, 96) };
            });

            GameObject background = Obj("Background", menu);
            Add<MeshRenderer>(background).material = new Material(Shader.Find("Menu/Background"));
            Add<MenuBackground>(background);

            GameObject inventoryScript = Obj("InventoryScript", menu, "Settings");
            // The GameSettings on InventoryScript goes to the music controller. It also receives
            // the sound and dig-particle switches in BuildSettings.
            GameSettings gameSettings = Add<GameSettings>(inventoryScript);

            GameObject music = Obj("Music", menu);
            // The clip is an empty AudioClip named Menu Music, set to loop. MenuSoundController
            // gets this source and the settings holder.
            AudioSource musicSource = Add<AudioSource>(music, a => { a.clip = new AudioClip { name = "Menu Music" }; a.loop = true; });
            Add<MenuSoundController>(music, m => { m.backgroundSoundsSource = musicSource; m.settings = gameSettings; });

            // Theme(menu) returns the terrain material, whose main texture is taken as the block
            // texture. The next line depends on a child named Theme existing under menu; otherwise
            // Find returns null and .gameObject fails.
            Material terrainMat = Theme(menu);
            Texture2D blocks = (Texture2D)terrainMat.mainTexture;
            // The data folder's texture is read as the game starts; a pack picked later stands in play.
            Add<ThemeManager>(menu.transform.Find("Theme").gameObject, t => t.texture = blocks);

            // Prefabs.
            GameObject progressBar = EngineHost.Asset(Obj("ProgressBar"));
            // The progress bar's children are a slider and a percent label starting at "0%".
            // MenuActions is given the bar as progressBar further down.
            Add<LoadWithProgress>(progressBar, p =>
            {
                p.slider = Add<UISlider>(Obj("Slider", progressBar));
                p.lable = Label("Percent", progressBar, "0%");
            });
            GameObject hint = EngineHost.Asset(Obj("Hint"));
            Add<UILabel>(hint, l => l.text = "Tip: hold on a block to dig it.");
            // These templates are built once and handed on. The world row goes to UIWorldStorage,
            // both character rows to UIProfileStorage, and the pack row to TextureManager.
            WorldDisplay worldTemplate = WorldRow();
            ProfileDisplay profileTemplate = ProfileRow("Profile", "");
            ProfileDisplay newProfileTemplate = ProfileRow("NewProfile", "New character");
            GameObject packTemplate = PackRow();

            // The actions object: menu actions, worlds and the purchase check.
            GameObject actions = Obj("Actions", menu);
            // MenuActions, IAPManager and WorldManager share one object, and WorldManager gets the
            // IAP manager. Several Button calls below pass this object with a function name such
            // as Exit or NewWorld.
            MenuActions menuActions = Add<MenuActions>(actions);
            IAPManager iap = Add<IAPManager>(actions);
            WorldManager worldManager = Add<WorldManager>(actions, w => w.iap = iap);

            // Panels.
            GameObject main = Obj("Main", menu);
            GameObject newWorld = Obj("NewWorld", menu);
            GameObject error = Obj("Error", menu);
            GameObject unlock = Obj("Unlock", menu);
            GameObject profiles = Obj("Profiles", menu);
            GameObject profileName = Obj("ProfileName", menu);
            GameObject settings = Obj("Settings", menu);
            GameObject loading = Obj("Loading", menu);
            GameObject question = Obj("Question", menu);

            // Main panel: the world list and the ways out of it.
            Switch("NewWorld", main, newWorld, main);
            GameObject worlds = Obj("Worlds", main);
            // The world list lays out rows from worldTemplate over its own sliced background. It
            // reaches worlds and menu actions through the two references given here.
            UIWorldStorage worldList = Add<UIWorldStorage>(worlds, s =>
            {
                s.worldManager = worldManager;
                s.menuActions = menuActions;
                s.template = worldTemplate;
                s.background = Add<UISlicedSprite>(Obj("Background", worlds));
            });
            // A world picked in the list leaves the main panel (UIWorldStorage passes the click on).
            Add<UIButtonActivate>(worlds, a => { a.target = main; a.state = false; });
            Switch("Settings", main, settings, main);
            Button("Exit", main, actions, "Exit");

            // New world: name, seed, mode and its description.
            UILabel worldName = Label("Name", newWorld, "");
            // UniqueWorldName sits on the name label and gets both the world manager and that
            // label.
            Add<UniqueWorldName>(worldName.gameObject, u => { u.worldManager = worldManager; u.label = worldName; });
            UILabel worldSeed = Label("Seed", newWorld, "");
            UILabel description = Label("Description", newWorld, "");
            // ModeDescription sits on the description label. The mode buttons below send their
            // names to this object.
            Add<ModeDescription>(description.gameObject, d => d.lable = description);
            GameObject modes = Obj("Modes", newWorld);
            // Story starts checked. The three checkboxes share modes as their radio root, so
            // checking one unchecks the others.
            UICheckbox story = Mode("Story", modes, description.gameObject, true);
            UICheckbox creative = Mode("Creative", modes, description.gameObject, false);
            UICheckbox hardcore = Mode("Hardcore", modes, description.gameObject, false);
            // Create sends NewWorld to the actions object, and its activator also hides the
            // new-world panel.
            GameObject create = Button("Create", newWorld, actions, "NewWorld");
            Add<UIButtonActivate>(create, a => { a.target = newWorld; a.state = false; });
            Switch("Back", newWorld, main, newWorld);

            // Error and unlock windows.
            UILabel errorMessage = Label("Message", error, "");
            Button("Ok", error, actions, "Ok");
            Label("Text", unlock, "This world is locked. Buy a world key to play it.");
            Button("Buy", unlock, actions, "PurchaseWorld");
            Button("Cancel", unlock, actions, "HideUnlockWorld");

            // Characters: the list, and the name of a new one.
            UILabel newName = Label("Name", profileName, "");
            UILabel nameError = Label("Error", profileName, "");
            // UICreateProfile sits on the name window itself, which is why its Create button
            // targets profileName with CreateProfile.
            Add<UICreateProfile>(profileName, c => { c.newProfileNameInput = newName; c.errorLabel = nameError; c.menuActions = menuActions; });
            Button("Create", profileName, profileName, "CreateProfile");
            Switch("Back", profileName, profiles, profileName);
            GameObject characters = Obj("List", profiles);
            // UIProfileStorage gets both row templates and the name window's input, error label
            // and object.
            Add<UIProfileStorage>(characters, s =>
            {
                s.template = profileTemplate;
                s.newProfileTemplate = newProfileTemplate;
                s.newProfileNameInput = newName;
                s.errorLabel = nameError;
                s.newProfile = profileName;
                s.menuActions = menuActions;
            });
            // The list's "new character" row passes a click to its object: it opens the name window.
            Add<UIButtonActivate>(characters, a => { a.target = profileName; a.state = true; });
            // The two activators on the list, in this order, show the name window and hide the
            // character list, just as Switch does.
            Add<UIButtonActivate>(characters, a => { a.target = profiles; a.state = false; });
            Switch("Back", profiles, main, profiles);

            // Settings: switches, numbers and texture packs, applied where they act.
            BuildSettings(settings, main, actions, inventoryScript, terrainMat, blocks, packTemplate);

            // Loading screen and the confirmation dialog.
            Label("Label", loading, Language.Get("Loading_label"));
            UIConfirm confirm = Add<UIConfirm>(question);
            confirm.label = Label("Label", question, "");
            confirm.title = Label("Title", question, "");
            confirm.yesButton = Button("Yes", question, question, "OnClickYes");
            confirm.noButton = Button("No", question, question, "OnClickNo");
            // Ok sends OnClickYes, the same function as Yes.
            confirm.okButton = Button("Ok", question, question, "OnClickYes");

            // MenuActions' references are filled only after every panel exists. target becomes an
            // empty array rather than staying null.
            menuActions.newGamePanel = newWorld;
            menuActions.mainGamePanel = main;
            menuActions.settingsGamePanel = settings;
            menuActions.profilesGamePanel = profiles;
            menuActions.profileNameGamePanel = profileName;
            menuActions.loadingScreen = loading;
            menuActions.backSound = music;
            menuActions.worldName = worldName;
            menuActions.worldSeed = worldSeed;
            menuActions.worldTypeStory = story;
            menuActions.worldTypeCreative = creative;
            menuActions.worldTypeHardcore = hardcore;
            menuActions.exeption = error;
            menuActions.exeptionMessage = errorMessage;
            menuActions.worldManager = worldManager;
            menuActions.unlockWindow = unlock;
            menuActions.worldList = worldList;
            menuActions.target = new GameObject[0];
            menuActions.question = confirm;
            menuActions.progressBar = progressBar;
            menuActions.hintPrefab = hint;
            menuActions.iap = iap;

            // The old delete flow's receiver, on the actions object.
            Add<WorldRemuver>(actions, r =>
            {
                // This menuAction is the actions GameObject, not the MenuActions component.
                // WorldRemuver shares the error window, name label and world list with
                // MenuActions.
                r.labelObj = worldName.gameObject;
                r.worldManager = worldManager;
                r.exeption = error;
                r.exeptionMessage = errorMessage;
                r.menuAction = actions;
                r.worldList = worldList;
            });

            // Every panel but Main is switched off, so the menu opens on Main. Camera, Background,
            // Music, Actions and Preferences are not in this list and stay active.
            foreach (GameObject panel in new GameObject[] { newWorld, error, unlock, profiles, profileName, settings, loading, question })
                panel.SetActive(false);
        }

        // The widgets sit in the settings panel; their preferences sit on "Preferences", which is
        // always active, so the saved values are applied at start, not when the panel first opens.
        static void BuildSettings(GameObject settings, GameObject main, GameObject actions, GameObject inventoryScript,
                                  Material terrainMat, Texture2D blocks, GameObject packTemplate)
        {
            // Preferences hangs under the settings panel's parent, which is menu here.
            GameObject prefs = Obj("Preferences", settings.transform.parent.gameObject);
            Add<MenuSettings>(prefs, m =>
            {
                m.earthShader = terrainMat.shader;
                m.waterShader = Shader.Find("Terrain/Water");
                m.selectorShader = Shader.Find("Terrain/Selector");
                // Three skybox materials are given here. The Sky slider below covers three values,
                // 0 to 2.
                m.skyboxMaterials = new Material[] { new Material(Shader.Find("Skybox/Day")) { name = "Plain sky" },
                                                     new Material(Shader.Find("Skybox/Clouds")) { name = "Cloudy sky" },
                                                     new Material(Shader.Find("Skybox/Stars")) { name = "Starry sky" } };
            });

            // The two sound switches send their functions to the settings holder, InventoryScript,
            // and default to on.
            Bool("Sound", settings, prefs, inventoryScript, "SetSound");
            Bool("Background Sound", settings, prefs, inventoryScript, "SetBackSound");
            // Dig Particles uses no BoolPreference. Its checkbox sends SetDigParticles to the
            // settings holder itself, and UICheckboxSave stores it under its name, on by default.
            GameObject digParticles = Obj("Dig Particles", settings);
            Add<UICheckbox>(digParticles, c => { c.eventReceiver = inventoryScript; c.functionName = "SetDigParticles"; });
            Add<UICheckboxSave>(digParticles, s => { s.key = "Dig Particles"; s.defaultValue = true; });

            // Each Int call gives min, max and default: here 100 to 600, starting at 600. The
            // returned object is the preference's, under Preferences.
            GameObject quality = Int("Terrain Quality", settings, prefs, "SetTerrainLOD", 100, 600, 600);
            Add<TerrainQualityCheck>(quality, q => { q.terrainMat = terrainMat; q.ifSpec = 600; q.ifNormal = 400; });
            Int("Water Quality", settings, prefs, "SetWaterLOD", 100, 300, 300);
            Int("Selector Quality", settings, prefs, "SetSelectorLOD", 100, 300, 300);
            Int("Sky", settings, prefs, "SetSkyboxLOD", 0, 2, 0);
            // These floats are sent to prefs, where MenuSettings sits. View Distance, for example,
            // runs from 50 to 300 and starts at 150.
            Float("Volume", settings, prefs, prefs, "SetVolume", 0f, 1f, 1f);
            Float("View Distance", settings, prefs, prefs, "SetViewDistance", 50f, 300f, 150f);
            Float("Fog", settings, prefs, prefs, "SetFog", 0f, 0.02f, 0.005f);
            // The autosave period is read by the play scene; GUI Scale is only saved (no code of the game reads it).
            GameObject guiScale = Float("GUI Scale", settings, prefs, null, null, 0.8f, 1.6f, 1f);
            Add<DefaultGuiScale>(guiScale, d => d.guiScale = guiScale.GetComponent<FloatPreference>());
            Float("Save Every", settings, prefs, null, null, 60f, 600f, 300f);

            GameObject resolution = Obj("Resolution", settings);
            Add<UIRadios>(resolution);
            Add<ResolutionInitializer>(resolution);

            GameObject packs = Obj("TexturePacks", settings);
            // filenames and textures are parallel one-entry arrays that pair textures.png with the
            // block texture from the theme.
            Add<TextureManager>(packs, t => { t.prefab = packTemplate; t.filenames = new string[] { "textures.png" }; t.textures = new Texture2D[] { blocks }; });

            // Reset sends ShowResetQuestion to the actions object. Back returns to Main.
            Button("Reset", settings, actions, "ShowResetQuestion");
            Switch("Back", settings, main, settings);
        }

        // A button that shows one panel and hides another, as the scene's NGUI activate buttons do.
        static GameObject Switch(string name, GameObject parent, GameObject show, GameObject hide)
        {
            // Two activators sit on the button: one turns show on, the other turns hide off. A
            // Back button passes its own panel as hide.
            GameObject go = Obj(name, parent);
            Add<UIButtonActivate>(go, a => { a.target = show; a.state = true; });
            Add<UIButtonActivate>(go, a => { a.target = hide; a.state = false; });
            return go;
        }

        // A mode radio button; a click also shows the mode's description.
        static UICheckbox Mode(string name, GameObject modes, GameObject description, bool on)
        {
            GameObject go = Obj(name, modes);
            UICheckbox box = Add<UICheckbox>(go, c => { c.radioButtonRoot = modes.transform; c.startsChecked = on; });
            // The function name is the mode's own name (Story, Creative or Hardcore), sent to the
            // description object on each click.
            Add<UIButtonMessage>(go, b => { b.target = description; b.functionName = name; });
            return box;
        }

        // A checkbox in the panel and its preference (keyed by the name) on the preferences object.
        static void Bool(string name, GameObject panel, GameObject prefs, GameObject receiver, string function)
        {
            // The checkbox goes in the panel. A same-named object under prefs carries the
            // BoolPreference, keyed by that name and on by default, linked to the checkbox and
            // sending function to receiver.
            UICheckbox box = Add<UICheckbox>(Obj(name, panel));
            Add<BoolPreference>(Obj(name, prefs), p => { p.checkbox = box; p.eventReceiver = receiver; p.functionName = function; p.Key = name; p.DefaultValue = true; });
        }

        /// <summary>
        /// An Int preference always sends its function to prefs itself, unlike Float, whose
        /// receiver is passed in.
        /// </summary>
        static GameObject Int(string name, GameObject panel, GameObject prefs, string function, int min, int max, int value)
        {
            UISlider slider = Slider(name, panel);
            GameObject go = Obj(name, prefs);
            Add<IntPreference>(go, p => { p.slider = slider; p.eventReceiver = prefs; p.functionName = function; p.Key = name; p.min = min; p.max = max; p.DefaultValue = value; });
            return go;
        }

        static GameObject Float(string name, GameObject panel, GameObject prefs, GameObject receiver, string function, float min, float max, float value)
        {
            UISlider slider = Slider(name, panel);
            GameObject go = Obj(name, prefs);
            Add<FloatPreference>(go, p => { p.slider = slider; p.eventReceiver = receiver; p.functionName = function; p.Key = name; p.min = min; p.max = max; p.DefaultValue = value; });
            return go;
        }

        // The world list's row: name, padlock, mode icon; a click picks the world, Delete deletes it.
        static WorldDisplay WorldRow()
        {
            // A click on the row sends OnWorldClick to the row itself, where WorldDisplay sits.
            // The Delete button sends OnWorldDeleteClick to the row as well.
            GameObject row = EngineHost.Asset(Obj("World"));
            WorldDisplay display = Add<WorldDisplay>(row);
            display.label = Label("Name", row, "");
            display.padlock = Obj("Padlock", row);
            display.typeSprite = Add<UISlicedSprite>(Obj("Type", row));
            display.backgroundSprite = Add<UISlicedSprite>(Obj("Background", row));
            Add<UIButtonMessage>(row, b => { b.target = row; b.functionName = "OnWorldClick"; });
            Button("Delete", row, row, "OnWorldDeleteClick");
            return display;
        }

        // A character row: a click picks the character, Delete deletes it (the "new" row has no Delete).
        static ProfileDisplay ProfileRow(string name, string text)
        {
            GameObject row = EngineHost.Asset(Obj(name));
            ProfileDisplay display = Add<ProfileDisplay>(row);
            display.label = Label("Name", row, text);
            Add<UIButtonMessage>(row, b => { b.target = row; b.functionName = "OnCharacterClick"; });
            Add<UIAutoButtonKey>(row);
            // The check is an exact name match, so any row built under another name goes without
            // Delete.
            if (name == "Profile")
                Button("Delete", row, row, "OnDeleteClick");
            return display;
        }

        // A texture pack's row: its name and a radio checkbox that applies the pack.
        static GameObject PackRow()
        {
            GameObject row = EngineHost.Asset(Obj("Pack"));
            Label("Name", row, "");
            GameObject check = Obj("Apply", row);
            // The Apply checkbox starts unchecked and sends OnActivate to its own object, where
            // UIRadioEvent sits beside it.
            Add<UICheckbox>(check, c => { c.startsChecked = false; c.eventReceiver = check; c.functionName = "OnActivate"; });
            Add<UIRadioEvent>(check);
            return row;
        }
    }

}
