// The scenes that the engine would load from its files, built here in code with the scripts on
// their objects and their fields set as a scene sets them. Art and sound are blank placeholders.
using UnityEngine;

namespace Example
{
    public static class Scenes
    {
        // the scene names that the scripts test for
        public const string Menu = "DogPile_Menu_Main";
        public const string LevelSelect = "DogPile_Menu_LevelSelect";
        public const string Level1 = "DogPile_Park_Level1";
        public const string Level2 = "DogPile_Park_Level2";
        public const string Hud = "DogPile_AddMenu_Hud";
        public const string Summary = "DogPile_Menu_SummaryMenu";
        public const string Store = "DogPile_Menu_StoreHUB";
        public const string StoreConfirm = "DogPile_Menu_StoreConfirm";
        public const string Cinema = "DogPile_Cinema_Intro";

        public const string DogPack1 = "DogPile_StoreItem_DogPack1", DogPack2 = "DogPile_StoreItem_DogPack2";
        public const string Sunglasses10 = "DogPile_StoreItem_Sunglasses10", Sunglasses11 = "DogPile_StoreItem_Sunglasses11";

        /// <summary>
        /// Globals is the one list of global prefabs given to every scene's GameManager.
        /// BallPrefabs holds the four dog balls, indexed by colour minus one.
        /// </summary>
        public static Transform[] Globals, BallPrefabs;
        /// <summary>
        /// These prefabs are filled in Register before the balls and scenes that refer to them are
        /// built.
        /// </summary>
        static Transform s_RoundTracking, s_Points, s_MatchEffect, s_Arrow;

        // resets the stand-in, makes the prefabs and registers every scene
        public static void Register(int seed = 0)
        {
            // The reset comes first, since every prefab and scene below is made through the host;
            // the seed is passed on to it.
            Host.Reset(seed);
            // Five global prefabs, each with its own tag; Program counts the instances of each tag
            // in a scene.
            Globals = new[] { LoadManager(), SoundManager(), MusicManager(), StoreManager(), OnlineTables() };
            // RoundTracking is kept apart from the globals: only level scenes get it, through
            // GameManager(true).
            s_RoundTracking = Host.Prefab("RoundTracking").AddComponent<RoundTrackingPrefab>().transform;

            // The points prefab is a GUIText with the two GUI scripts that act on it.
            GameObject points = Host.Prefab("Points");
            points.AddComponent<GUIText>();
            points.AddComponent<GUIRiseScript>();
            points.AddComponent<GUITextFadeOutScript>();
            s_Points = points.transform;
            s_MatchEffect = Host.Prefab("MatchEffect").transform;
            s_Arrow = Host.Prefab("LaunchArrow").AddComponent<MeshRenderer>().transform;
            // The balls are built after the points, match effect and arrow prefabs because Ball
            // copies those references into each MatchBallScript; built earlier, they would get
            // nulls.
            BallPrefabs = new[] { Ball(1), Ball(2), Ball(3), Ball(4) };

            // Each builder runs when its scene is loaded. The two levels share BuildLevel and
            // differ only in the colours of the pile.
            Host.RegisterScene(Menu, BuildMenu);
            Host.RegisterScene(LevelSelect, BuildLevelSelect);
            // {1, 1} is two dogs of colour 1. Level2's {2, 1} is a colour 2 dog followed by a
            // colour 1 dog, left to right.
            Host.RegisterScene(Level1, () => BuildLevel(new[] { 1, 1 }));
            Host.RegisterScene(Level2, () => BuildLevel(new[] { 2, 1 }));
            Host.RegisterScene(Hud, BuildHud);
            Host.RegisterScene(Summary, BuildSummary);
            Host.RegisterScene(Store, BuildStore);
            Host.RegisterScene(StoreConfirm, BuildStoreConfirm);
            Host.RegisterScene(Cinema, BuildCinema);
        }

        // ---- helpers --------------------------------------------------------------------------

        public static GameObject Child(GameObject parent, string name, string tag = "Untagged")
        {
            // A new named and tagged object. Its localPosition is zeroed after parenting, so the
            // child starts at its parent's origin.
            GameObject go = new GameObject(name);
            go.tag = tag;
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            return go;
        }

        // a GUI texture at a viewport position, sized by its scale
        public static GameObject Gui(string name, float x, float y, float w, float h, string texture, string tag = "Untagged", GameObject parent = null)
        {
            // With a parent, Child already sets the tag; the next line sets it again so a
            // parentless object gets it too.
            GameObject go = parent == null ? new GameObject(name) : Child(parent, name, tag);
            go.tag = tag;
            // The position is set after parenting and in world space, so x and y are absolute
            // viewport coordinates even for a child. By GetScreenRect, x 0.5 and w 0.2 on an
            // 800-pixel-wide screen give a rectangle from 320 to 480 pixels.
            go.transform.position = new Vector3(x, y, 0);
            go.transform.localScale = new Vector3(w, h, 1);
            go.AddComponent<GUITexture>().texture = new Texture(texture);
            return go;
        }

        static Texture[] Textures(params string[] names)
        {
            Texture[] list = new Texture[names.Length];
            for (int i = 0; i < names.Length; i++)
                list[i] = new Texture(names[i]);
            return list;
        }

        static GameObject GameManager(bool level)
        {
            // Every scene's manager gets the same Globals array; a level's manager also lists the
            // RoundTracking prefab.
            GameManagerScript gm = new GameObject("GameManager").AddComponent<GameManagerScript>();
            gm.m_GlobalObjectList = Globals;
            if (level)
                gm.m_LevelObjectList = new[] { s_RoundTracking };
            return gm.gameObject;
        }

        public static GameObject LevelButton(string name, string levelName, float x, float y, bool back = false)
        {
            // The button's texture is named after the button. The back flag makes the button also
            // answer the hardware Back button.
            GameObject go = Gui(name, x, y, 0.2f, 0.1f, name);
            LevelSelectButtonScript button = go.AddComponent<LevelSelectButtonScript>();
            button.m_LevelName = levelName;
            button.m_HardwareBackButton = back;
            return go;
        }

        // ---- global objects -------------------------------------------------------------------

        static Transform LoadManager()
        {
            // Host.Prefab takes a name and a tag. Both GUI children below start hidden.
            GameObject go = Host.Prefab("LoadManager", "LoadManager");
            Gui("LoadBackground", 0.5f, 0.5f, 1, 1, "LoadBackground", "LoadBackground", go).guiTexture.enabled = false;
            Gui("LoadTutorial", 0.5f, 0.5f, 0.8f, 0.8f, "LoadTutorial", "LoadTutorial", go).guiTexture.enabled = false;
            LoadManagerScript load = go.AddComponent<LoadManagerScript>();
            // A single stage in which Level1 leads to Level2 and Level2 leads to the cinema scene.
            load.m_StageProgressionList = new[] { new LoadManagerScript.StageProgressionInfo {
                m_StageName = "Park",
                m_LevelProgressionList = new[] {
                    new LoadManagerScript.LevelProgressionInfo { m_LevelName = Level1, m_NextLevelName = Level2 },
                    new LoadManagerScript.LevelProgressionInfo { m_LevelName = Level2, m_NextLevelName = Cinema } } } };
            // Loading textures are matched by text in the level name. "_Level" occurs in both park
            // level names, and "DogPile_Menu" begins every menu name. "DogPile_Menu_LevelSelect"
            // contains both, so LoadManagerScript's matching rule decides its texture.
            load.m_LoadTextureList = new[] {
                new LoadManagerScript.LoadTextureInfo { m_LoadedLevelPrefix = "_Level", m_LoadTexture = new Texture("LoadScreenPark") },
                new LoadManagerScript.LoadTextureInfo { m_LoadedLevelPrefix = "DogPile_Menu", m_LoadTexture = new Texture("LoadScreenMenu") } };
            load.m_TutorialTextureList = Textures("TutorialLaunch", "TutorialTilt");
            return go.transform;
        }

        static Transform SoundManager()
        {
            GameObject go = Host.Prefab("SoundManager", "SoundManager");
            go.AddComponent<AudioSource>();
            SoundManagerScript sound = go.AddComponent<SoundManagerScript>();
            // Impact sounds are keyed by tag, and only Peg and PegLight have an entry, so PegLarge
            // and Bone get none from this list.
            sound.m_ImpactSoundList = new[] {
                new SoundManagerScript.ImpactSoundInfo { m_Tag = "Peg", m_Sound = new AudioClip("PegPop") },
                new SoundManagerScript.ImpactSoundInfo { m_Tag = "PegLight", m_Sound = new AudioClip("PegLightDing") } };
            sound.m_DogImpactSound = new AudioClip("DogBark");
            sound.m_PunchGloveSound = new AudioClip("Punch");
            sound.m_TrapDoorSound = new AudioClip("TrapDoor");
            sound.m_RoundStartSound = new AudioClip("RoundStart");
            sound.m_RoundEndSuccessSound = new AudioClip("RoundWon");
            sound.m_RoundEndFailSound = new AudioClip("RoundLost");
            sound.m_ButtonClickSound = new AudioClip("Click");
            sound.m_MatchSound = new AudioClip("Match");
            return go.transform;
        }

        static Transform MusicManager()
        {
            GameObject go = Host.Prefab("MusicManager", "MusicManager");
            go.AddComponent<AudioSource>();
            // "DogPile_Menu" covers the menu and store scenes, and "_Park_" covers both levels.
            // The cinema name matches neither.
            go.AddComponent<MusicManagerScript>().m_LevelMusicList = new[] {
                new MusicManagerScript.LevelMusicInfo { m_LoadedLevelPrefix = "DogPile_Menu", m_MusicClip = new AudioClip("MenuMusic") },
                new MusicManagerScript.LevelMusicInfo { m_LoadedLevelPrefix = "_Park_", m_MusicClip = new AudioClip("ParkMusic") } };
            return go.transform;
        }

        static StoreManagerScript.StoreItemInfo Item(string name, int cost, string material)
        {
            // Each item carries four in-game materials, named material + 1 to 4, one per ball
            // colour; the eyes pick one by m_StoreItemMatIndex.
            return new StoreManagerScript.StoreItemInfo {
                m_Name = name, m_Cost = cost, m_StoreIcon = new Texture(name + "Icon"),
                m_InGameMat = new[] { new Material(material + "1"), new Material(material + "2"), new Material(material + "3"), new Material(material + "4") } };
        }

        static Transform StoreManager()
        {
            GameObject go = Host.Prefab("StoreManager", "StoreManager");
            StoreManagerScript store = go.AddComponent<StoreManagerScript>();
            // Each type has a first item costing 0 and a second one costing 100 or 50.
            store.m_StoreTypeList = new[] {
                new StoreManagerScript.StoreTypeInfo { m_TypeName = "DogPack", m_StoreItemList = new[] {
                    Item(DogPack1, 0, "ParkDogs"), Item(DogPack2, 100, "SpaceDogs") } },
                new StoreManagerScript.StoreTypeInfo { m_TypeName = "Sunglasses", m_StoreItemList = new[] {
                    Item(Sunglasses10, 0, "Shades"), Item(Sunglasses11, 50, "StarShades") } } };
            store.m_StoreItemLockedTexture = new Texture("ItemLocked");
            store.m_StoreItemAvailableTexture = new Texture("ItemAvailable");
            store.m_StoreItemActivatedTexture = new Texture("ItemActivated");
            return go.transform;
        }

        static Transform OnlineTables()
        {
            // The icon sits near the bottom right of the viewport and lists only the main menu as
            // a level to show in.
            GameObject go = Host.Prefab("OnlineTablesIcon", "OnlineTables");
            go.transform.position = new Vector3(0.95f, 0.05f, 0);
            go.AddComponent<GUITexture>();
            OnlineTablesManagerScript tables = go.AddComponent<OnlineTablesManagerScript>();
            tables.m_LoggedInTexture = new Texture("LoggedIn");
            tables.m_LoggedOutTexture = new Texture("LoggedOut");
            tables.m_ShowInLevelNameList = new[] { Menu };
            return go.transform;
        }

        // a dog ball of one colour: physics, matching, animation and its store items
        static Transform Ball(int type)
        {
            // The colours are tagged BallType1 to BallType4, which are the tags Program searches.
            // NameToLayer gives all four the same "BallType" layer.
            GameObject ball = Host.Prefab("Dog" + type, "BallType" + type);
            ball.layer = LayerMask.NameToLayer("BallType");
            ball.AddComponent<SphereCollider>();
            // Freezing z keeps every ball in the z = 0 plane that the pegs and piles share.
            ball.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
            MatchBallScript match = ball.AddComponent<MatchBallScript>();
            match.m_PointsPrefab = s_Points;
            match.m_MatchEffect = s_MatchEffect;
            match.m_LaunchArrowPrefab = s_Arrow;
            ball.AddComponent<LimitPhysicsScript>();
            DogAnimScript anim = ball.AddComponent<DogAnimScript>();
            anim.m_FallSounds = new[] { new AudioClip("DogWhee") };
            anim.m_IdleSounds = new[] { new AudioClip("DogPant") };
            ball.AddComponent<CollisionShakeScript>();
            // The sprite must stay the first child, because Program reads the animation from
            // GetChild(0).
            Child(ball, "DogSprite", "DogSprite").AddComponent<PackedSprite>();
            GameObject highlight = Child(ball, "Highlight", "TouchHighlight");
            // The highlight starts with its renderer off.
            highlight.AddComponent<MeshRenderer>().enabled = false;
            highlight.AddComponent<TouchHighlightScript>();
            GameObject eyes = Child(ball, "Eyes");
            eyes.AddComponent<MeshRenderer>();
            DogEyeScript eye = eyes.AddComponent<DogEyeScript>();
            eye.m_StoreItemTypeName = "DogPack";
            // Colour 1 uses material index 0, and colour 4 uses index 3.
            eye.m_StoreItemMatIndex = type - 1;
            GameObject glasses = Child(ball, "Sunglasses");
            glasses.AddComponent<MeshRenderer>();
            glasses.AddComponent<StoreItemAttachScript>().m_StoreItemTypeName = "Sunglasses";
            Child(ball, "Shadow").AddComponent<DogShadowScript>();
            return ball.transform;
        }

        // ---- scenes ---------------------------------------------------------------------------

        static void BuildMenu()
        {
            // A non-level manager, so the menu gets no RoundTracking.
            GameManager(false);
            foreach (string option in new[] { "Sounds", "Music" })
            {
                // Sounds sits at x 0.2 and Music at x 0.45. Each both cycles and shows the pref of
                // the same name.
                GameObject go = Gui(option + "Option", option == "Sounds" ? 0.2f : 0.45f, 0.2f, 0.2f, 0.1f, option);
                go.AddComponent<OptionCycleScript>().m_PlayerPref = "DogPile_Pref_" + option;
                GUITextureFromPlayerPrefScript show = go.AddComponent<GUITextureFromPlayerPrefScript>();
                show.m_PlayerPref = "DogPile_Pref_" + option;
                // The On texture comes first and Off second, matching the default {"On", "Off"}
                // order of GUITextureFromPlayerPrefScript.m_OptionsList.
                show.m_TextureList = Textures(option + "On", option + "Off");
            }
            LevelButton("PlayButton", LevelSelect, 0.5f, 0.6f);
            LevelButton("StoreButton", Store, 0.5f, 0.45f);
            Gui("QuitButton", 0.8f, 0.2f, 0.15f, 0.1f, "Quit").AddComponent<QuitButtonScript>();
            Gui("RateButton", 0.8f, 0.8f, 0.15f, 0.1f, "Rate").AddComponent<URLButtonScript>();
        }

        static void BuildLevelSelect()
        {
            GameManager(false);
            string[] levels = { Level1, Level2 };
            for (int i = 0; i < levels.Length; i++)
            {
                // Button i sits at x = 0.3 + 0.4 i, that is, at 0.3 and 0.7. Its bones display is
                // added before its lock, which makes the lock child index 1.
                GameObject button = LevelButton("Level" + (i + 1) + "Button", levels[i], 0.3f + 0.4f * i, 0.5f);
                Gui("Bones", 0.3f + 0.4f * i, 0.5f, 0.1f, 0.05f, "Bones", "Untagged", button)
                    .AddComponent<LevelSelectButtonBoneScript>().m_BoneTexture = Textures("Bones0", "Bones1", "Bones2", "Bones3");
                // The lock overlay starts hidden.
                Gui("Lock", 0.3f + 0.4f * i, 0.5f, 0.1f, 0.1f, "Lock", "Lock", button).guiTexture.enabled = false;
            }
            LevelButton("BackButton", Menu, 0.1f, 0.1f, true);
        }

        // a level: camera, spawner, a pile of dogs of the given colours in a row, pegs and a bone
        static void BuildLevel(int[] pile)
        {
            GameManager(true);
            GameObject cam = new GameObject("Camera");
            cam.tag = "MainCamera";
            // With no rotation, the camera looks along +z, so the play plane at z = 0 lies 20
            // units ahead of it.
            cam.transform.position = new Vector3(0, 2, -20);
            cam.AddComponent<Camera>();
            cam.AddComponent<CameraUpdateScript>();

            GameObject spawner = new GameObject("BallSpawner");
            spawner.transform.position = new Vector3(0, 10, 0);
            spawner.AddComponent<MeshRenderer>();
            spawner.AddComponent<BallSpawnerScript>().m_BallPrefab = BallPrefabs;

            // Pile dog i gets colour pile[i] and goes to x = 2 + i, so the first two are Pile1 at
            // x 2 and Pile2 at x 3.
            for (int i = 0; i < pile.Length; i++)
                Object.Instantiate(BallPrefabs[pile[i] - 1], new Vector3(2 + i, 0, 0), Quaternion.identity).name = "Pile" + (i + 1);

            // The three pegs sit at (-3, 5), (3, 5) and (-3, 2). The light peg starts with the
            // unlit material, and PegLightScript holds the lit one.
            Peg("Peg", "Peg", new Vector3(-3, 5, 0));
            Peg("PegLarge", "PegLarge", new Vector3(3, 5, 0)).AddComponent<PegLargeScript>();
            GameObject light = Peg("PegLight", "PegLight", new Vector3(-3, 2, 0));
            light.AddComponent<MeshRenderer>().material = new Material("PegUnlit");
            light.AddComponent<PegLightScript>().m_LightMaterial = new Material("PegLit");

            // The bone reuses Peg for its sphere collider and is then made a trigger, so it takes
            // part in trigger contacts rather than collisions.
            GameObject bone = Peg("Bone", "Bone", new Vector3(-1, 4, 0));
            bone.collider.isTrigger = true;
            bone.AddComponent<BonePickupScript>().m_BoneIndex = 0;
        }

        static GameObject Peg(string name, string tag, Vector3 position)
        {
            GameObject peg = new GameObject(name);
            peg.tag = tag;
            peg.transform.position = position;
            peg.AddComponent<SphereCollider>();
            return peg;
        }

        static void BuildHud()
        {
            GameObject score = new GameObject("Score");
            score.tag = "Score";
            score.AddComponent<GUIText>();
            score.AddComponent<ScoreScript>();

            // Application.loadedLevelName is read while the HUD is being built, so the level's
            // name must already be current at that point.
            GameObject timer = Gui("Timer", 0.1f, 0.9f, 0.1f, 0.1f, "Clock");
            timer.AddComponent<PackedSprite>();
            // the second level gives less time
            timer.AddComponent<TimerScript>().m_Seconds = Application.loadedLevelName == Level2 ? 20 : 60;
            // The hand is a tagged child of the timer.
            Child(timer, "Hand", "TimerHand");

            // The pause button also answers the hardware Back button.
            Gui("PauseButton", 0.9f, 0.9f, 0.1f, 0.1f, "Pause").AddComponent<PauseButtonScript>().m_HardwareBackButton = true;
        }

        static void BuildSummary()
        {
            // The summary buttons carry "NextLevel", "Retry" and "LevelSelect", none of which is
            // among the scene names registered above.
            LevelButton("NextButton", "NextLevel", 0.7f, 0.3f);
            LevelButton("RetryButton", "Retry", 0.5f, 0.3f);
            LevelButton("LevelSelectButton", "LevelSelect", 0.3f, 0.3f);
        }

        // the cinema that the last level leads into, with a way back to the main menu
        static void BuildCinema()
        {
            GameManager(false);
            // The menu button answers the hardware Back button too.
            LevelButton("MenuButton", Menu, 0.9f, 0.1f, true);
        }

        static void BuildStore()
        {
            GameManager(false);
            string[] items = { DogPack1, DogPack2, Sunglasses10, Sunglasses11 };
            for (int i = 0; i < items.Length; i++)
            {
                // The items sit at x 0.2, 0.4, 0.6 and 0.8. Each pref key serves as both the
                // object's name and its pref.
                float x = 0.2f + 0.2f * i;
                GameObject button = Gui(items[i], x, 0.5f, 0.15f, 0.2f, "ItemFrame");
                button.AddComponent<StoreItemButtonScript>().m_PlayerPref = items[i];
                // Price is added first, so it is the child 0 that Program reads the price text
                // from.
                Child(button, "Price", "StoreItemPriceText").AddComponent<GUIText>();
                Gui("PriceTag", x, 0.35f, 0.1f, 0.05f, "PriceTag", "StoreItemPriceTag", button);
                Gui("Icon", x, 0.55f, 0.1f, 0.1f, "", "StoreItemIcon", button);
            }
            Gui("BoneAmount", 0.9f, 0.9f, 0.1f, 0.1f, "Bones").AddComponent<BoneAmountScript>();
            LevelButton("BackButton", Menu, 0.1f, 0.1f, true);
        }

        static void BuildStoreConfirm()
        {
            GameManager(false);
            // Only the OK button sets m_ConfirmOk; Cancel keeps the default value.
            Gui("OkButton", 0.35f, 0.3f, 0.2f, 0.1f, "Ok").AddComponent<StoreConfirmButtonScript>().m_ConfirmOk = true;
            Gui("CancelButton", 0.65f, 0.3f, 0.2f, 0.1f, "Cancel").AddComponent<StoreConfirmButtonScript>();
        }
    }
}
