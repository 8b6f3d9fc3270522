using System.Collections.Generic;
using UnityEngine;
using Example;
using Xunit;

namespace Tests
{
    // one test a job of shared/jobs.md, each through the example's scenes and the host part
    public class JobTests : System.IDisposable
    {
        // a script that threw fails the test, as the engine would have logged it
        public void Dispose() { Assert.Empty(Host.Errors); }

        [Fact]
        public void GameStartSetsDefaultsAndInstantiatesGlobalsOnce()
        {
            Game.Start(Scenes.Menu);
            // The count pins how many keys the encrypted store holds once the menu has started, so
            // adding or removing an encrypted key means changing this number.
            Assert.Equal(5, EncryptedPlayerPrefs.keys.Length);
            Assert.Equal("On", PlayerPrefs.GetString("DogPile_Pref_Sounds"));
            Assert.Equal("On", PlayerPrefs.GetString("DogPile_Pref_Music"));
            Assert.Equal(0, PlayerPrefs.GetInt("DogPile_Pref_PegLights"));
            // The menu runs at a time scale of 1 and the level below expects 1.3, so the scale
            // changes with the scene that is loaded.
            Assert.Equal(1f, Time.timeScale);

            Program.Click("PlayButton");
            Program.WaitForScene(Scenes.LevelSelect);
            // Every transform in Scenes.Globals has a tag that must match exactly one live object
            // after the scene change, which catches a second copy of a global being created on
            // load.
            foreach (Transform global in Scenes.Globals)
                Assert.Single(GameObject.FindGameObjectsWithTag(global.tag));
            Assert.Equal(Scenes.LevelSelect, PlayerPrefs.GetString("DogPile_Pref_LastLevelSelect"));

            Program.Click("Level1Button");
            Program.WaitForScene(Scenes.Level1);
            Assert.Equal(1.3f, Time.timeScale);
            Assert.NotNull(GameObject.FindWithTag("Score"));
            // The round tracker is found under its clone name, the name the object carries once it
            // has been instantiated.
            Assert.NotNull(Game.Obj("RoundTracking(Clone)"));
        }

        [Fact]
        public void LoadLevelFadesInPausesAndLoadsAfterTheDelay()
        {
            Game.Start(Scenes.Menu);
            Program.Click("PlayButton");
            GameObject background = GameObject.FindWithTag("LoadBackground");
            Assert.True(background.guiTexture.enabled);
            // the fade climbs at its rate per second, and is full before the load starts
            float alpha = background.guiTexture.color.a;
            Assert.InRange(alpha, 0.01f, 0.99f);
            // One more frame must raise alpha strictly, so the fade has to keep climbing between
            // the click and the load.
            Host.Step();
            Assert.True(background.guiTexture.color.a > alpha);
            // both prefixes match the level select; the last one wins
            Assert.Equal("LoadScreenMenu", background.guiTexture.texture.name);
            Assert.False(GameObject.FindWithTag("LoadTutorial").guiTexture.enabled);

            // buttons take no clicks once a load is asked for, and the load waits
            Program.Click("StoreButton");
            Assert.False(Application.isLoadingLevel);
            while (!Application.isLoadingLevel)
                Host.Step();
            // The exact 1 and 0 checks hold at the first frame of the load, so the load begins
            // only after a full fade, with time stopped.
            Assert.Equal(1f, background.guiTexture.color.a);
            Assert.Equal(0f, Time.timeScale);
            Program.WaitForScene(Scenes.LevelSelect);
            Assert.Equal(Scenes.LevelSelect, Application.loadedLevelName);
            // then it fades out over a few frames at the new scene's time scale
            Assert.InRange(background.guiTexture.color.a, 0.01f, 0.99f);
            Host.Step(4);
            Assert.False(background.guiTexture.enabled);

            // the next level after one that leads nowhere leaves the screen uncovered
            PlayerPrefs.SetString("DogPile_Pref_LastLevel", Scenes.Cinema);
            Messenger<string>.Broadcast("loadlevel", "NextLevel");
            Host.Step(4);
            Assert.False(background.guiTexture.enabled);
        }

        [Fact]
        public void LevelSelectLocksALevelUntilItsRequiredLevelIsDone()
        {
            Game.Start(Scenes.LevelSelect);
            LoadManagerScript load = Game.Global<LoadManagerScript>("LoadManager");
            // Level 2 follows level 1 and requires it, so with nothing stored for level 1 the lock
            // on the Level2Button shows.
            Assert.Equal(Scenes.Level2, load.GetNextLevel(Scenes.Level1));
            Assert.Equal(Scenes.Level1, load.GetRequiredLevel(Scenes.Level2));
            // Child 1 of a level button holds the lock overlay and child 0 the bone texture; these
            // indexes rely on the child order in the scene.
            Assert.True(Game.Obj("Level2Button").transform.GetChild(1).guiTexture.enabled);
            Assert.False(Game.Obj("Level1Button").transform.GetChild(1).guiTexture.enabled);
            // With no bone of level 1 collected the texture is Bones3, and after pickup 0 is
            // stored below it becomes Bones2.
            Assert.Equal("Bones3", Game.Obj("Level1Button").transform.GetChild(0).guiTexture.texture.name);
            Program.Click("Level2Button");
            Host.Step(10);
            // Clicking a locked button starts no load, even after ten frames.
            Assert.False(Application.isLoadingLevel);

            // Storing 1 under the level's own name marks it done, and a bone pickup key is the
            // level name followed by DogPile_Pref_BonePickups and the bone index, here 0.
            PlayerPrefs.SetInt(Scenes.Level1, 1);
            PlayerPrefs.SetInt(Scenes.Level1 + "DogPile_Pref_BonePickups0", 1);
            // The scene is reloaded so that the buttons read the new prefs when they start.
            Host.LoadScene(Scenes.LevelSelect);
            Host.Step(2);
            Assert.False(Game.Obj("Level2Button").transform.GetChild(1).guiTexture.enabled);
            Assert.Equal("Bones2", Game.Obj("Level1Button").transform.GetChild(0).guiTexture.texture.name);
            List<string> loads = new List<string>();
            Messenger<string>.AddListener("loadlevel", loads.Add);
            Program.Click("Level2Button");
            Program.Click("Level2Button");
            // Two clicks in a row broadcast a single loadlevel, because once a load has been asked
            // for the buttons ignore further clicks.
            Assert.Equal(new[] { Scenes.Level2 }, loads);

            // the last level, won by matching each pile dog, leads Next into the cinema
            Program.WaitForScene(Scenes.Level2);
            // Each spawned ball must carry the tag of the pile it is brought to, so this order has
            // to match the order in which the spawner gives out colours in level 2.
            foreach (string pile in new[] { "Pile2", "Pile1" })
            {
                // The wait is three seconds divided by the 1.3 time scale that the level runs at.
                Host.RunSeconds(3 / 1.3f);
                MatchBallScript ball = Program.SpawnedBall();
                Assert.Equal(Game.Obj(pile).tag, ball.tag);
                // The launch frees the frozen ball, which is then set one unit above the pile, and
                // the collision is raised by hand in place of the physics.
                ball.Launch(ball.transform.position + new Vector3(0, -5, 0));
                ball.transform.position = Game.Obj(pile).transform.position + Vector3.up;
                Host.Collide(ball.collider, Game.Obj(pile).collider);
            }
            // Three more seconds let the win be handled before the level-done pref is read.
            Host.RunSeconds(3);
            Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Level2));
            Program.Click("NextButton");
            Program.WaitForScene(Scenes.Cinema);
            Assert.Equal(Scenes.Cinema, Application.loadedLevelName);
            // Going back from the cinema leads to the menu.
            Program.PressBack();
            Program.WaitForScene(Scenes.Menu);
            Assert.Equal(Scenes.Menu, Application.loadedLevelName);
        }

        [Fact]
        public void RoundWonByEliminationEndsOnceAndStoresTheResult()
        {
            MatchBallScript ball = Game.BallAtPile();
            List<bool> ends = new List<bool>();
            Messenger<bool>.AddListener("roundend", ends.Add);
            Host.Collide(ball.collider, Game.Obj("Pile1").collider);
            Host.RunSeconds(1);
            // The roundend event is not raised within one second of the match, but is raised by
            // five seconds; the single true entry means one win, and the round ends only once.
            Assert.Empty(ends);
            Host.RunSeconds(4);
            Assert.Equal(new[] { true }, ends);
            Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Level1));
            // The stored total must equal the running score after the round.
            Assert.Equal(Program.Score(), PlayerPrefs.GetInt("DogPile_Pref_TotalScore"));
            Assert.NotNull(Game.Obj("NextButton"));
            // The pause button is switched off once the round is over.
            Assert.False(Game.Obj("PauseButton").guiTexture.enabled);
        }

        [Fact]
        public void SpawnerSpawnsAFrozenBallThatLaunchesAndTilts()
        {
            MatchBallScript ball = Game.Level1Ball();
            // only the pile's colour is left to match
            Assert.Equal("BallType1", ball.tag);
            // The spawned ball is kinematic, so it stays frozen in place until it is launched.
            Assert.True(ball.rigidbody.isKinematic);
            Host.Step();
            // Child 1 of the ball holds the highlight mesh, which is shown one frame after the
            // spawn.
            MeshRenderer mesh = ball.transform.GetChild(1).GetComponent<MeshRenderer>();
            Assert.True(mesh.enabled);
            // after a tilt is shown and hidden, the pulse runs again with its own material
            TouchHighlightScript highlight = mesh.GetComponent<TouchHighlightScript>();
            mesh.material = new Material("Pulse");
            highlight.m_TiltMaterial = new Material("Tilt");
            highlight.SetShow(false);
            // SetShow(true, true) swaps in the tilt material; after hiding, SetShow(true) without
            // a second argument must put the pulse material back, which is checked one frame
            // later.
            highlight.SetShow(true, true);
            Assert.Equal("Tilt", mesh.material.name);
            highlight.SetShow(false);
            highlight.SetShow(true);
            Host.Step();
            Assert.True(mesh.enabled);
            Assert.Equal("Pulse", mesh.material.name);
            Assert.True(ball.ReadyForLaunch());
            Assert.NotNull(Game.Obj("LaunchArrow(Clone)"));

            ball.Launch(ball.transform.position + new Vector3(0, -50, 0));
            // Aiming at a point 50 units below gives a speed of 25, checked to three decimal
            // places, and the launch ends the kinematic state.
            Assert.Equal(25f, ball.rigidbody.velocity.magnitude, 3);
            Assert.False(ball.rigidbody.isKinematic);
            // With the Horizontal axis held at 1, five frames must give the ball positive x
            // velocity, while the z velocity added by hand must not move it off the z = 0 plane.
            Host.SetAxis("Horizontal", 1);
            ball.rigidbody.velocity += new Vector3(0, 0, 3);
            Host.Step(5);
            Assert.True(ball.rigidbody.velocity.x > 0);
            Assert.Equal(0f, ball.transform.position.z);
            // The launch arrow is gone once the ball is in flight.
            Assert.Null(Game.Obj("LaunchArrow(Clone)"));

            // the next ball comes after the spawner's wait
            Assert.Equal(3, GameObject.FindGameObjectsWithTag("BallType1").Length);
            // The spawner's wait is two seconds divided by the 1.3 time scale.
            Host.RunSeconds(2 / 1.3f);
            MatchBallScript next = Program.SpawnedBall();
            Assert.NotNull(next);
            Game.Get<BallSpawnerScript>("BallSpawner").OnSpawnSwipeRequest(new Vector3(5, 0, 0));
            // A swipe of (5, 0, 0) gives the waiting ball a velocity of (2, 0, 0) and frees it;
            // Assert.Equal reaches the stub's Vector3.Equals, which uses the approximate == test.
            Assert.Equal(new Vector3(2, 0, 0), next.rigidbody.velocity);
            Assert.False(next.rigidbody.isKinematic);
        }

        [Fact]
        public void MatchingTheChainScoresDropsItAndBroadcasts()
        {
            MatchBallScript ball = Game.BallAtPile();
            List<GameObject> matched = new List<GameObject>();
            Messenger<GameObject>.AddListener("matched", matched.Add);
            Host.Collide(ball.collider, Game.Obj("Pile1").collider);
            // The matched event fires during the Collide call itself, before any frame is stepped.
            Assert.Equal(new[] { ball.gameObject }, matched);
            Assert.Equal("+3000", Game.Get<GUIText>("Points(Clone)").text);
            // the match is scored once, as its points text shows
            Assert.Equal(3000, Program.Score());
            // After a match both piles and the ball are turned into triggers, so they no longer
            // collide as solid bodies.
            Assert.True(Game.Obj("Pile1").collider.isTrigger);
            Assert.True(Game.Obj("Pile2").collider.isTrigger);
            Assert.True(ball.collider.isTrigger);
            Assert.NotNull(Game.Obj("MatchEffect(Clone)"));
            // Child 0 of the ball holds the sprite whose Hit animation is playing.
            Assert.Equal("Hit", ball.transform.GetChild(0).GetComponent<PackedSprite>().m_PlayingAnim);
            Assert.Contains(GameObject.FindWithTag("SoundManager").audio.m_OneShots, c => c.name == "Match");
        }

        [Fact]
        public void BuyingAnItemGoesThroughTheConfirmSceneAndShowsOnBalls()
        {
            Game.Start(Scenes.Store);
            // The store starts at 250 bones; buying DogPack2 at the price of 100 shown on its
            // label leaves 150.
            Assert.Equal(250, Program.Bones());
            Assert.Equal("ItemLocked", Game.Obj(Scenes.DogPack2).guiTexture.texture.name);
            Assert.Equal("100", Game.Obj(Scenes.DogPack2).transform.GetChild(0).GetComponent<GUIText>().text);
            Assert.Equal("ItemActivated", Game.Obj(Scenes.DogPack1).guiTexture.texture.name);
            Assert.False(Game.Obj(Scenes.DogPack1).transform.GetChild(0).GetComponent<GUIText>().enabled);

            Program.Click(Scenes.DogPack2);
            Program.WaitForScene(Scenes.StoreConfirm);
            Program.Click("OkButton");
            Program.WaitForScene(Scenes.Store);
            Assert.Equal(150, Program.Bones());
            // Buying activates DogPack2 and moves DogPack1 from Activated back to Available.
            Assert.Equal((int)StoreManagerScript.StoreItemEnum.Activated, EncryptedPlayerPrefs.GetInt(Scenes.DogPack2));
            Assert.Equal((int)StoreManagerScript.StoreItemEnum.Available, EncryptedPlayerPrefs.GetInt(Scenes.DogPack1));
            Assert.Equal("ItemActivated", Game.Obj(Scenes.DogPack2).guiTexture.texture.name);

            Host.LoadScene(Scenes.Level1);
            Host.RunSeconds(3 / 1.3f + 0.1f);
            // The extra frame after the spawn wait gives the new ball time to set its materials.
            Host.Step();
            Transform ball = Program.SpawnedBall().transform;
            // Children 2 and 3 of the ball hold the eyes and shades meshes, which show the bought
            // pack.
            MeshRenderer eyes = ball.GetChild(2).GetComponent<MeshRenderer>();
            Assert.Equal("SpaceDogs1", eyes.material.name);
            // with the sunglasses on, the eyes show only while falling
            Assert.False(eyes.enabled);
            Assert.Equal("Shades1", ball.GetChild(3).GetComponent<MeshRenderer>().material.name);
        }

        [Fact]
        public void ABallCollectsABoneOncePerLevel()
        {
            Game.Start(Scenes.Level1);
            GameObject bone = Game.Obj("Bone");
            // A bone touching a peg gives nothing; only its contact with Pile1, which is a ball,
            // counts, and the count rises only after a frame.
            Host.Trigger(bone.collider, Game.Obj("Peg").collider);
            Assert.Equal(250, Program.Bones());
            Host.Trigger(bone.collider, Game.Obj("Pile1").collider);
            Host.Step();
            Assert.Equal(251, Program.Bones());
            Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Level1 + "DogPile_Pref_BonePickups0"));
            // The collected bone object is gone.
            Assert.Null(Game.Obj("Bone"));

            Host.LoadScene(Scenes.Level1);
            Host.Step(2);
            // Reloading the level does not bring the bone back, because pickup 0 of this level is
            // stored.
            Assert.Null(Game.Obj("Bone"));
        }

        [Fact]
        public void AnOptionClickCyclesThePrefAndItsTexture()
        {
            Game.Start(Scenes.Menu);
            int heard = 0;
            // The event name is optioncycle followed by the pref key, and the counter grows by one
            // for each broadcast.
            Messenger.AddListener("optioncycleDogPile_Pref_Music", () => heard++);
            Program.Click("MusicOption");
            Assert.Equal("Off", PlayerPrefs.GetString("DogPile_Pref_Music"));
            Assert.Equal("MusicOff", Game.Obj("MusicOption").guiTexture.texture.name);
            Assert.Equal(1, heard);
        }

        [Fact]
        public void SoundEffectsPlayByEventOnlyWhileSoundsAreOn()
        {
            Game.Start(Scenes.Level1);
            AudioSource sfx = GameObject.FindWithTag("SoundManager").audio;
            // The one-shot list is cleared so that only the sounds raised below are counted.
            sfx.m_OneShots.Clear();
            // The impactsound argument picks the clip: a peg gives PegPop and the BallType2 tag
            // gives DogBark.
            Messenger<string>.Broadcast("impactsound", "Peg");
            Messenger<string>.Broadcast("impactsound", "BallType2");
            Messenger.Broadcast("trapdoorsound");
            Assert.Equal(new[] { "PegPop", "DogBark", "TrapDoor" }, sfx.m_OneShots.ConvertAll(c => c.name));

            // Setting the pref alone changes nothing until the optioncycle event is broadcast;
            // after that, matchsound adds no clip, so the count stays at 3.
            PlayerPrefs.SetString("DogPile_Pref_Sounds", "Off");
            Messenger.Broadcast("optioncycleDogPile_Pref_Sounds");
            Messenger.Broadcast("matchsound");
            Assert.Equal(3, sfx.m_OneShots.Count);
            // A new object with GameObjectAudioScript and an AudioSource is muted one frame after
            // it starts while sounds are off.
            AudioSource speaker = Game.Make<GameObjectAudioScript>("Speaker", s => s.gameObject.AddComponent<AudioSource>()).audio;
            Host.Step();
            Assert.True(speaker.mute);
        }

        [Fact]
        public void MusicFollowsTheSceneAndTheOption()
        {
            Game.Start(Scenes.Level1);
            AudioSource music = GameObject.FindWithTag("MusicManager").audio;
            Assert.Equal("ParkMusic", music.clip.name);
            Assert.True(music.isPlaying);
            PlayerPrefs.SetString("DogPile_Pref_Music", "Off");
            Messenger.Broadcast("optioncycleDogPile_Pref_Music");
            Assert.False(music.isPlaying);

            // switched on while a level loads, it waits for the load to finish
            Messenger<string>.Broadcast("loadlevel", "Retry");
            while (!Application.isLoadingLevel)
                Host.Step();
            PlayerPrefs.SetString("DogPile_Pref_Music", "On");
            Messenger.Broadcast("optioncycleDogPile_Pref_Music");
            Assert.False(music.isPlaying);
            Host.Step();
            Assert.True(music.isPlaying);

            Messenger<bool>.Broadcast("roundend", false);
            // A lost round switches the clip to MenuMusic.
            Assert.Equal("MenuMusic", music.clip.name);
            Host.LoadScene(Scenes.Cinema);
            // Loading the cinema stops the music at once, with no frame stepped.
            Assert.False(music.isPlaying);
        }

        [Fact]
        public void PauseButtonAndBackgroundPauseTheRound()
        {
            // a level entered through the loading screen, as a player enters it
            Game.Start(Scenes.LevelSelect);
            Program.Click("Level1Button");
            Program.WaitForScene(Scenes.Level1);
            Assert.Equal(1.3f, Time.timeScale);
            int paused = 0, unpaused = 0;
            Messenger.AddListener("pausegame", () => paused++);
            Messenger.AddListener("unpausegame", () => unpaused++);
            // Each pause-button click toggles the scale between 0 and the level's 1.3; the
            // application pause then pauses again, so pausegame is heard twice and unpausegame
            // once.
            Program.Click("PauseButton");
            Assert.Equal(0f, Time.timeScale);
            Program.Click("PauseButton");
            Assert.Equal(1.3f, Time.timeScale);
            Host.ApplicationPause(true);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(2, paused);
            Assert.Equal(1, unpaused);
        }

        [Fact]
        public void TouchButtonsQuitAndOpenTheStorePageOnAndroid()
        {
            Game.Start(Scenes.Menu);
            // Android is set after the menu is already running, and the buttons still act on it
            // when touched.
            Application.platform = RuntimePlatform.Android;
            foreach (string button in new[] { "RateButton", "QuitButton" })
            {
                // Each button gets a touch at the centre of its screen rect that begins in one
                // frame and ends in the next; clearing the touches afterwards keeps the ended
                // touch from being seen again.
                Rect r = Game.Obj(button).guiTexture.GetScreenRect();
                Vector2 at = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
                Host.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
                Host.Step();
                Host.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
                Host.Step();
                Host.SetTouches();
            }
            // The rate button records exactly one URL to open, and the quit button only sets the
            // quit flag.
            Assert.Equal(new[] { "market://details?id=com.TalbeZa.TowerPuzzle" }, Application.m_OpenedURLs);
            Assert.True(Application.m_QuitRequested);
        }

        [Fact]
        public void CameraEasesInThenShakesAndTracks()
        {
            Game.Start(Scenes.Level1);
            Camera cam = Camera.main;
            // The camera starts at a field of view of 20 and z = -38, stays there for 1.5 seconds,
            // and by 4.5 seconds has eased to within 0.1 of z = -20.
            Assert.Equal(20f, cam.fieldOfView, 3);
            Assert.Equal(-38f, cam.transform.position.z, 3);
            Host.RunSeconds(1.5f);
            Assert.Equal(-38f, cam.transform.position.z, 3);
            Host.RunSeconds(3);
            Assert.InRange(cam.transform.position.z, -20.1f, -19.9f);

            Messenger<Vector3>.Broadcast("camshake", new Vector3(3, 4, 0));
            // The largest x offset over 20 frames is kept, because a shake can pass back through
            // zero on the frame that is sampled.
            float most = 0;
            for (int i = 0; i < 20; i++)
            {
                Host.Step();
                most = Mathf.Max(most, Mathf.Abs(cam.transform.position.x));
            }
            Assert.True(most > 0.1f);

            Messenger<GameObject>.Broadcast("camtrack", Game.Obj("PegLarge"));
            Host.RunSeconds(1);
            // Tracking PegLarge moves the camera past x = 1 and widens the view past 25 within one
            // second.
            Assert.True(cam.transform.position.x > 1);
            Assert.True(cam.fieldOfView > 25);
        }

        [Fact]
        public void LevelPropsActOnTheirMessagesAndContacts()
        {
            Game.Start(Scenes.Level1);
            // a switch opens the trap door once
            HingeJoint door = Game.Make<TrapDoorScript>("TrapDoor", t => t.gameObject.AddComponent<HingeJoint>()).hingeJoint;
            CollisionMessageScript sw = Game.Make<CollisionMessageScript>("Switch", s => s.gameObject.tag = "Switch");
            sw.gameObject.AddComponent<SphereCollider>();
            AudioSource sfx = GameObject.FindWithTag("SoundManager").audio;
            Host.Step();
            Host.Trigger(sw.collider, Game.Obj("Peg").collider);
            Host.Trigger(sw.collider, Game.Obj("Peg").collider);
            // An opened door has a hinge limit max of 360, and a second trigger plays no second
            // door sound.
            Assert.Equal(360f, door.limits.max);
            Assert.Single(sfx.m_OneShots, c => c.name == "TrapDoor");

            // the glove punches one body once per activation
            PunchGloveScript glove = Game.Make<PunchGloveScript>("Glove", g => g.gameObject.AddComponent<PackedSprite>());
            glove.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            Rigidbody pile = Game.Obj("Pile1").rigidbody;
            Host.Step();
            glove.OnActivate();
            Host.Trigger(glove.collider, pile.collider, "Stay");
            Host.Trigger(glove.collider, pile.collider, "Stay");
            Host.Step();
            // Two Stay contacts within one activation give a pile x velocity of exactly 50, not
            // 100, so the punch lands only once.
            Assert.Equal(50f, pile.velocity.x, 3);
            Assert.Equal("Punch", glove.GetComponent<PackedSprite>().m_PlayingAnim);

            // the force volume pushes a body moving along its right; a collider without one is no error
            ForceVolumeScript force = Game.Make<ForceVolumeScript>("ForceVolume");
            force.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            Host.Trigger(force.collider, Game.Obj("Peg").collider, "Stay");
            Host.Trigger(force.collider, pile.collider, "Stay");
            Host.Step();
            // The pile, already moving right at 50 after the punch, is pushed faster along the
            // volume's right.
            Assert.True(pile.velocity.x > 50);

            // the black hole pulls, lets the ball be swiped, and destroys what comes close
            BlackHoleVolumeScript hole = Game.Make<BlackHoleVolumeScript>("BlackHole", b => b.m_DestroyClose = true);
            hole.transform.position = new Vector3(3, 3, 0);
            hole.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            MatchBallScript pile2 = Game.Get<MatchBallScript>("Pile2");
            Host.Trigger(hole.collider, pile2.collider, "Stay");
            pile2.OnSwipe(new Vector3(0, 1, 0));
            Host.Step();
            Assert.True(pile2.rigidbody.velocity.y > 1);
            pile2.transform.position = new Vector3(3.1f, 3, 0);
            Host.Trigger(hole.collider, pile2.collider, "Stay");
            Host.Step();
            Assert.Null(Game.Obj("Pile2"));
        }

        [Fact]
        public void GuiEffectsFollowTheirMessages()
        {
            Game.Start(Scenes.Menu);
            Assert.True(GameObject.FindWithTag("OnlineTables").guiTexture.enabled);
            GUIHideUnhideScript banner = Game.Make<GUIHideUnhideScript>("Banner", h =>
            {
                h.gameObject.AddComponent<GUITexture>();
                h.m_HideMessage = "hidebanner";
                h.m_UnhideMessage = "showbanner";
            });
            GUIFadeInOutScript fade = Game.Make<GUIFadeInOutScript>("Fade", f =>
            {
                f.gameObject.AddComponent<GUITexture>();
                f.m_FadeInMessage = "pausegame";
            });
            GUIRollOnOffScript roll = Game.Make<GUIRollOnOffScript>("Roll", r =>
            {
                r.transform.position = new Vector3(0.5f, 0.5f, 0);
                r.m_StartPosition = new Vector3(0.5f, -1, 0);
                r.m_RollOnMessage = "pausegame";
            });
            GUIRiseScript rise = Game.Make<GUIRiseScript>("Rise");
            Host.Step();
            // The roll object is placed at y = 0.5, but one frame after waking it sits at its
            // start y of -1, and after pausegame it has rolled back above 0.
            Assert.Equal(-1f, roll.transform.position.y);
            Messenger.Broadcast("hidebanner");
            Assert.False(banner.guiTexture.enabled);
            Messenger.Broadcast("showbanner");
            Assert.True(banner.guiTexture.enabled);
            Assert.Equal(0f, fade.guiTexture.color.a);
            Messenger.Broadcast("pausegame");
            Host.RunSeconds(2);
            // The fade starts at alpha 0, and two seconds after pausegame it is between 0.45 and
            // 0.5.
            Assert.InRange(fade.guiTexture.color.a, 0.45f, 0.5f);
            // The rise script, with nothing set, is near y = 2 after the two seconds and the
            // earlier frame.
            Assert.InRange(rise.transform.position.y, 1.9f, 2.1f);
            Assert.True(roll.transform.position.y > 0);

            Program.Click("PlayButton");
            Program.WaitForScene(Scenes.LevelSelect);
            // OnlineTables shows on the menu but is hidden on the level select.
            Assert.False(GameObject.FindWithTag("OnlineTables").guiTexture.enabled);
        }
    }
}
