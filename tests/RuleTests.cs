/*
 * Drives the game's scripts through a test host and checks one rule per test: load aliases, locked
 * level buttons, bone clearing, round endings, speed caps, match chains, peg scoring, store
 * states, option cycling, pausing, press handling, arrow scrolling, dog sounds, peg-light
 * decorations and asteroids. The static helpers wrap the messages and input steps the tests
 * repeat. Each test starts from Game.Start or one of the Game ball setups, then alternates
 * broadcasts, collisions and Host steps, because most effects appear only after a frame has run.
 * Persistent state is read back through PlayerPrefs, EncryptedPlayerPrefs and the Program helpers.
 */
using System.Collections.Generic;
using UnityEngine;
using Example;
using Xunit;

namespace Tests
{
    // the rules, branches and error paths that the jobs rest on
    public class RuleTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes each test's instance after it runs, so any error the host logged during a
        /// test fails that test even when its own asserts passed.
        /// </summary>
        public void Dispose() { Assert.Empty(Host.Errors); }

        /// <summary>
        /// Store items keep their state as an encrypted int under the item's own name, and this
        /// casts it back to the enum for comparison.
        /// </summary>
        static StoreManagerScript.StoreItemEnum State(string item) { return (StoreManagerScript.StoreItemEnum)EncryptedPlayerPrefs.GetInt(item); }

        // broadcasts a load and returns the scene it ends in
        static string LoadVia(string levelName)
        {
            // The broadcast must start a load, because the loop below ends only once
            // isLoadingLevel turns true; the two extra steps then let the new scene finish before
            // its name is read.
            Messenger<string>.Broadcast("loadlevel", levelName);
            while (!Application.isLoadingLevel)
                Host.Step();
            Host.Step(2);
            return Application.loadedLevelName;
        }

        static void Press(Vector3 at, bool down)
        {
            // The position is set before the button so that the single step sees both together, as
            // a touch landing or moving at that point.
            Input.mousePosition = at;
            Host.SetButton("Fire1", down);
            Host.Step();
        }

        static Vector3 Centre(string name)
        {
            // Targets a GUI texture by the middle of its screen rect, e.g. a rect at (10, 20)
            // sized 40 by 60 gives (30, 50, 0).
            Rect r = Game.Obj(name).guiTexture.GetScreenRect();
            return new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
        }

        [Fact]
        public void LoadAliasesResolveAndTheTutorialShowsOnlyFromAMenuIntoALevel()
        {
            Game.Start(Scenes.Level1);
            // The aliases resolve through these stored names, so they are set before any alias is
            // broadcast.
            PlayerPrefs.SetString("DogPile_Pref_LastLevelSelect", Scenes.LevelSelect);
            PlayerPrefs.SetString("DogPile_Pref_LastLevel", Scenes.Level1);
            GameObject tutorial = GameObject.FindWithTag("LoadTutorial");
            // From Level1, NextLevel goes to Level2; Retry then reloads the current Level2, and
            // ReplayLast returns to the stored Level1.
            Assert.Equal(Scenes.Level2, LoadVia("NextLevel"));
            Assert.Equal(Scenes.Level2, LoadVia("Retry"));
            Assert.Equal(Scenes.Level1, LoadVia("ReplayLast"));
            // None of the alias loads started from a menu scene, so the tutorial stays off.
            Assert.False(tutorial.guiTexture.enabled);
            Assert.Equal(Scenes.LevelSelect, LoadVia("LevelSelect"));
            // Loading Level1 from the LevelSelect scene is the one path that turns the tutorial
            // on.
            Messenger<string>.Broadcast("loadlevel", Scenes.Level1);
            Assert.True(tutorial.guiTexture.enabled);
        }

        [Fact]
        public void ALockedButtonWithoutALockChildHidesAndIgnoresClicks()
        {
            Game.Start(Scenes.LevelSelect);
            LevelSelectButtonScript button = Game.Make<LevelSelectButtonScript>("Bare", b =>
            {
                b.gameObject.AddComponent<GUITexture>();
                b.m_LevelName = Scenes.Level2;
            });
            // Level2 counts as locked here, and with no lock child to show, the button hides its
            // own texture instead.
            Assert.False(button.guiTexture.enabled);
            List<string> loads = new List<string>();
            Messenger<string>.AddListener("loadlevel", loads.Add);
            // DontRequireReceiver keeps the test quiet if nothing handles the click; an empty list
            // then shows the click started no load.
            button.gameObject.SendMessage("OnButtonClick", SendMessageOptions.DontRequireReceiver);
            Assert.Empty(loads);
        }

        [Fact]
        public void OnlyAWonRoundClearsTheBonesOfTheRequiredLevel()
        {
            // the first level requires none, so winning it keeps the next level's bone
            Game.Start(Scenes.Level1);
            // A collected-bone flag stored under Level2's prefix, which winning Level1 must leave
            // alone.
            PlayerPrefs.SetInt(Scenes.Level2 + "DogPile_Pref_BonePickups0", 1);
            Messenger<bool>.Broadcast("roundend", true);
            Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Level2 + "DogPile_Pref_BonePickups0"));

            Game.Start(Scenes.Level2);
            PlayerPrefs.SetInt(Scenes.Level1 + "DogPile_Pref_BonePickups0", 1);
            PlayerPrefs.SetInt(Scenes.Level2 + "DogPile_Pref_BonePickups0", 1);
            // A lost round keeps the required level's bone, and only the win below clears it.
            Messenger<bool>.Broadcast("roundend", false);
            Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Level1 + "DogPile_Pref_BonePickups0"));
            Messenger<bool>.Broadcast("roundend", true);
            Assert.Equal(0, PlayerPrefs.GetInt(Scenes.Level1 + "DogPile_Pref_BonePickups0"));
            Assert.Equal(1, PlayerPrefs.GetInt(Scenes.Level2 + "DogPile_Pref_BonePickups0"));
        }

        [Fact]
        public void EliminationWinsOverALaterTimerAndALivingBallLeavesItToTheTimer()
        {
            List<bool> ends = new List<bool>();
            MatchBallScript ball = Game.BallAtPile();
            Messenger<bool>.AddListener("roundend", ends.Add);
            // Hitting the matching pile eliminates the ball, and the timer that runs out
            // afterwards must not add a second round end.
            Host.Collide(ball.collider, Game.Obj("Pile1").collider);
            Messenger.Broadcast("timerup");
            Host.RunSeconds(3);
            Assert.Equal(new[] { true }, ends);
            // nothing of the cleared colour is spawned again
            Assert.Null(Program.SpawnedBall());

            ends.Clear();
            Game.Start(Scenes.Level2);
            Messenger<bool>.AddListener("roundend", ends.Add);
            // The divisor is the same 1.3 the pause test expects as a running round's time scale;
            // the extra 0.1 makes sure the next ball has spawned.
            Host.RunSeconds(3 / 1.3f + 0.1f);
            ball = Program.SpawnedBall();
            ball.Launch(ball.transform.position + new Vector3(0, -5, 0));
            ball.transform.position = new Vector3(4, 0, 0);
            // This match only makes Pile2 a trigger; a ball is still in play, so the round is left
            // for the timer to end.
            Host.Collide(ball.collider, Game.Obj("Pile2").collider);
            Assert.True(Game.Obj("Pile2").collider.isTrigger);
            Host.RunSeconds(3);
            Assert.Empty(ends);
            // the timer pulses in its last quarter and its hand turns
            Host.RunSeconds(13);
            Assert.Equal("Pulse", Game.Get<PackedSprite>("Timer").m_PlayingAnim);
            Assert.NotEqual(0f, Game.Obj("Hand").transform.rotation.eulerAngles.z);
            Assert.Empty(ends);
            Host.RunSeconds(7);
            Assert.Equal(new[] { false }, ends);
            // A round lost on time stores no level result and adds nothing to the total score.
            Assert.Equal(0, PlayerPrefs.GetInt(Scenes.Level2));
            Assert.Equal(0, PlayerPrefs.GetInt("DogPile_Pref_TotalScore"));
        }

        [Fact]
        public void LaunchAndSwipeSpeedsAreCappedAndASwipeIsTakenOnce()
        {
            MatchBallScript ball = Game.Level1Ball();
            MatchBallScript pile = Game.Get<MatchBallScript>("Pile1");
            // A pile is not ready to launch, so a swipe on it leaves its velocity at zero.
            Assert.False(pile.ReadyForLaunch());
            pile.OnSwipe(new Vector3(5, 0, 0));
            Assert.Equal(Vector3.zero, pile.rigidbody.velocity);

            // The swipe (30, 40, 0) has length 50 and is capped to length 10 in the same
            // direction, giving (6, 8, 0).
            ball.OnSwipe(new Vector3(30, 40, 0));
            Assert.Equal(new Vector3(6, 8, 0), ball.rigidbody.velocity);
            // A second swipe on a ball already launched is ignored, and UpdateLaunch refuses it as
            // well.
            ball.OnSwipe(new Vector3(1, 0, 0));
            Assert.Equal(new Vector3(6, 8, 0), ball.rigidbody.velocity);
            Assert.False(ball.UpdateLaunch(Vector3.zero));

            Host.RunSeconds(2 / 1.3f);
            MatchBallScript next = Program.SpawnedBall();
            // A pull of 0.1 along x is expected to become the velocity (1, 0, 0).
            next.Launch(next.transform.position + new Vector3(0.1f, 0, 0));
            Assert.Equal(new Vector3(1, 0, 0), next.rigidbody.velocity);
        }

        [Fact]
        public void ABallInBetweenStopsTheMatchChain()
        {
            MatchBallScript ball = Game.BallAtPile();
            ball.rigidbody.velocity = Vector3.zero;
            Collider pile1 = Game.Obj("Pile1").collider;
            // Moving Pile1 to x 2.4 and putting a small ball at x 1.7 places the blocker between
            // the chain's members.
            pile1.transform.position = new Vector3(2.4f, 0, 0);
            Transform blocker = (Transform)Object.Instantiate(Scenes.BallPrefabs[1], new Vector3(1.7f, 0, 0), Quaternion.identity);
            blocker.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            // A step runs so the new blocker exists in the physics scene before the collision is
            // tested.
            Host.Step();
            Host.Collide(ball.collider, pile1);
            // The blocked chain makes no trigger and scores nothing.
            Assert.False(pile1.isTrigger);
            Assert.Equal(0, Program.Score());

            Object.Destroy(blocker.gameObject);
            // Another step lets the destroyed blocker leave the scene before the same collision is
            // tried again.
            Host.Step();
            Host.Collide(ball.collider, pile1);
            Assert.True(pile1.isTrigger);
            Assert.True(Game.Obj("Pile2").collider.isTrigger);
            // With the way clear, both piles match and the chain scores 3000.
            Assert.Equal(3000, Program.Score());
        }

        [Fact]
        public void PegsScoreByTagOnceASecondAndLitPegsMultiply()
        {
            MatchBallScript ball = Game.Level1Ball();
            ball.Launch(ball.transform.position + new Vector3(0, -5, 0));
            // The ball is moved next to the pegs after launch, so the test collisions happen while
            // it is in flight.
            ball.transform.position = new Vector3(-2, 2, 0);
            Collider light = Game.Obj("PegLight").collider;
            Host.Collide(ball.collider, light);
            // The first light-peg hit scores 250; the same hit again within a second adds nothing.
            Assert.Equal(250, Program.Score());
            Host.Collide(ball.collider, light);
            Assert.Equal(250, Program.Score());
            Host.RunSeconds(1);
            Host.Collide(ball.collider, light);
            // After a second has passed, the next hit adds 100, taking 250 to 350, and counts one
            // lit peg.
            Assert.Equal(350, Program.Score());
            Assert.Equal(1, PlayerPrefs.GetInt("DogPile_Pref_PegLights"));

            Host.RunSeconds(2);
            // With three lit pegs stored, the large peg adds 1500, taking 350 to 1850, and the
            // floating points text shows that amount.
            PlayerPrefs.SetInt("DogPile_Pref_PegLights", 3);
            GameObject large = Game.Obj("PegLarge");
            Host.Collide(ball.collider, large.collider);
            Assert.Equal(1850, Program.Score());
            Assert.Equal("+1500", Game.Get<GUIText>("Points(Clone)").text);
            // A few frames let the hit peg turn before its rotation is checked.
            Host.Step(5);
            Assert.NotEqual(0f, large.transform.rotation.eulerAngles.z);
        }

        [Fact]
        public void StoreStatesFollowBonesConfirmationsAndItemTypes()
        {
            Game.Start(Scenes.Store);
            StoreManagerScript store = Game.Global<StoreManagerScript>("StoreManager");
            // An unknown item is rejected: the click returns false, there is no status texture,
            // and its cost is -1.
            Assert.False(store.ClickStoreItem("DogPile_StoreItem_Nothing"));
            Assert.Null(store.GetStatusTexture("DogPile_StoreItem_Nothing"));
            Assert.Equal(-1, store.GetCost("DogPile_StoreItem_Nothing"));

            // a dog pack stays on; other items switch off
            store.ClickStoreItem(Scenes.DogPack1);
            Assert.Equal(StoreManagerScript.StoreItemEnum.Activated, State(Scenes.DogPack1));
            store.ClickStoreItem(Scenes.Sunglasses10);
            Assert.Equal(StoreManagerScript.StoreItemEnum.Available, State(Scenes.Sunglasses10));
            Assert.Equal("ItemAvailable", Game.Obj(Scenes.Sunglasses10).guiTexture.texture.name);

            // too few bones: no confirm screen
            EncryptedPlayerPrefs.SetInt("DogPile_Pref_BoneTotal", 40);
            // With 40 bones the Sunglasses11 click opens no confirm screen, so the Store scene is
            // still loaded after 20 frames.
            Program.Click(Scenes.Sunglasses11);
            Host.Step(20);
            Assert.Equal(Scenes.Store, Application.loadedLevelName);

            // a cancelled purchase costs nothing
            EncryptedPlayerPrefs.SetInt("DogPile_Pref_BoneTotal", 60);
            Program.Click(Scenes.Sunglasses11);
            Program.WaitForScene(Scenes.StoreConfirm);
            // Cancelling on the confirm screen leaves the item Locked and the 60 bones untouched.
            Program.Click("CancelButton");
            Program.WaitForScene(Scenes.Store);
            Assert.Equal(StoreManagerScript.StoreItemEnum.Locked, State(Scenes.Sunglasses11));
            Assert.Equal(60, Program.Bones());

            // switching an owned item on, then buying another: one item a type stays active
            Program.Click(Scenes.Sunglasses10);
            Program.WaitForScene(Scenes.StoreConfirm);
            Program.Click("OkButton");
            Program.WaitForScene(Scenes.Store);
            Assert.Equal(StoreManagerScript.StoreItemEnum.Activated, State(Scenes.Sunglasses10));
            // Buying Sunglasses11 turns it on and switches Sunglasses10 back to Available, so only
            // one item of that type stays active; the two confirmations together take 60 bones
            // down to 10.
            Program.Click(Scenes.Sunglasses11);
            Program.WaitForScene(Scenes.StoreConfirm);
            Program.Click("OkButton");
            Program.WaitForScene(Scenes.Store);
            Assert.Equal(StoreManagerScript.StoreItemEnum.Activated, State(Scenes.Sunglasses11));
            Assert.Equal(StoreManagerScript.StoreItemEnum.Available, State(Scenes.Sunglasses10));
            Assert.Equal(10, Program.Bones());
        }

        [Fact]
        public void AnOptionCycleWrapsAndAnUnknownValueOnlyClicks()
        {
            Game.Start(Scenes.Menu);
            // Stored before the new option is made, so it starts from High; "Maybe" is not in any
            // list the music option knows.
            PlayerPrefs.SetString("DogPile_Pref_Quality", "High");
            PlayerPrefs.SetString("DogPile_Pref_Music", "Maybe");
            string[] levels = { "Low", "Mid", "High" };
            OptionCycleScript quality = Game.Make<OptionCycleScript>("Quality", o =>
            {
                // The cycle script and the texture script share the option list and pref key, so a
                // texture is chosen by the index of the current value.
                o.m_OptionsList = levels;
                o.m_PlayerPref = "DogPile_Pref_Quality";
                o.transform.position = new Vector3(0.5f, 0.9f, 0);
                o.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                o.gameObject.AddComponent<GUITexture>();
                GUITextureFromPlayerPrefScript show = o.gameObject.AddComponent<GUITextureFromPlayerPrefScript>();
                show.m_OptionsList = levels;
                show.m_PlayerPref = "DogPile_Pref_Quality";
                show.m_TextureList = new[] { new Texture("QualityLow"), new Texture("QualityMid"), new Texture("QualityHigh") };
            });
            Host.Step();
            Assert.Equal("QualityHigh", quality.guiTexture.texture.name);
            // Clicking from High, the last entry, wraps round to Low, and the texture follows.
            Host.Click(quality.guiTexture);
            Assert.Equal("Low", PlayerPrefs.GetString("DogPile_Pref_Quality"));
            Assert.Equal("QualityLow", quality.guiTexture.texture.name);

            // the menu's music option started before "Maybe" was stored, so it still cycles; a new one does not
            OptionCycleScript odd = Game.Make<OptionCycleScript>("Odd", o => o.m_PlayerPref = "DogPile_Pref_Music");
            AudioSource sfx = GameObject.FindWithTag("SoundManager").audio;
            // Cleared so the single Click counted below comes from this click alone.
            sfx.m_OneShots.Clear();
            Host.Step();
            odd.gameObject.SendMessage("OnButtonClick", SendMessageOptions.DontRequireReceiver);
            Assert.Equal("Maybe", PlayerPrefs.GetString("DogPile_Pref_Music"));
            // The click still plays its sound even though the value does not change.
            Assert.Single(sfx.m_OneShots, c => c.name == "Click");
        }

        [Fact]
        public void PauseIsDroppedByALoadAndTheBackgroundPausesOnlyARunningRound()
        {
            Game.Start(Scenes.Menu);
            // The menu has no round running, so losing focus leaves time at full speed.
            Host.ApplicationPause(true);
            Assert.Equal(1f, Time.timeScale);

            Game.Start(Scenes.Level1);
            // Toggling pause stops time, and a background pause keeps it stopped.
            Messenger.Broadcast("togglepause");
            Assert.Equal(0f, Time.timeScale);
            Host.ApplicationPause(true);
            Assert.Equal(0f, Time.timeScale);
            // A load request sets time back to 1 before the new scene arrives, which the round
            // then raises to 1.3.
            Messenger<string>.Broadcast("loadlevel", "Retry");
            Assert.Equal(1f, Time.timeScale);
            LoadVia("Retry");
            Assert.Equal(1.3f, Time.timeScale);
            // Once the round has ended, going to the background no longer changes the time scale.
            Messenger<bool>.Broadcast("roundend", false);
            Host.ApplicationPause(true);
            Assert.Equal(1.3f, Time.timeScale);
        }

        [Fact]
        public void SlidingOffCancelsAPressAndThePauseButtonNeedsAPressThatStartsOnIt()
        {
            Game.Start(Scenes.Level1);
            Vector3 on = Centre("PauseButton"), off = new Vector3(5, 5, 0);
            // A press that starts on the pause button and slides off before release does not
            // pause.
            Press(on, true);
            Press(off, true);
            Press(off, false);
            Assert.Equal(1.3f, Time.timeScale);
            // A press that starts off the button and slides on is also refused, so the round keeps
            // its 1.3 time scale.
            Press(off, true);
            Press(on, true);
            Press(on, false);
            Assert.Equal(1.3f, Time.timeScale);

            // an ordinary button takes a press that slides on, and the hardware Back button
            Game.Start(Scenes.LevelSelect);
            List<string> loads = new List<string>();
            Messenger<string>.AddListener("loadlevel", loads.Add);
            // Unlike the pause button, a level button accepts a press that slides onto it, and
            // sends exactly one load.
            Press(off, true);
            Press(Centre("Level1Button"), true);
            Press(Centre("Level1Button"), false);
            Assert.Equal(new[] { Scenes.Level1 }, loads);
            Game.Start(Scenes.LevelSelect);
            // The hardware Back button on LevelSelect is expected to return to the Menu scene.
            Program.PressBack();
            Program.WaitForScene(Scenes.Menu);
            Assert.Equal(Scenes.Menu, Application.loadedLevelName);
        }

        [Fact]
        public void ArrowScrollIsClampedSavedAndTurnsClicksOffWhileMoving()
        {
            Game.Start(Scenes.Menu);
            ArrowScrollListenScript strip = Game.Make<ArrowScrollListenScript>("Strip", s =>
            {
                // The strip starts at x 2 and carries the click script that the scroll disables
                // while it moves.
                s.transform.position = new Vector3(2, 0, 0);
                s.gameObject.AddComponent<ButtonClickScript>();
            });
            ArrowScrollButtonScript arrow = Game.Make<ArrowScrollButtonScript>("LeftArrow", a =>
            {
                // Each arrow click asks to move the strip by -1.
                a.m_ScrollOffset = -1;
                a.transform.position = new Vector3(0.5f, 0.9f, 0);
                a.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                a.gameObject.AddComponent<GUITexture>();
            });
            Host.Step();
            Host.Click(arrow.guiTexture);
            // The first click starts a move, so the strip's clicks are off at once.
            Assert.False(strip.GetComponent<ButtonClickScript>().enabled);
            Host.Click(arrow.guiTexture);
            Host.Click(arrow.guiTexture);
            // Three steps of -1 from 2 would reach -1, but the stored target is 0.5, so the scroll
            // is clamped; the key includes the strip's string form.
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("DogPile_Pref_" + Scenes.Menu + strip + "1.2", 0));
            Host.RunSeconds(3);
            // After the move ends the strip rests at the clamped 0.5 and its clicks are on again.
            Assert.Equal(0.5f, strip.transform.position.x, 2);
            Assert.True(strip.GetComponent<ButtonClickScript>().enabled);
        }

        [Fact]
        public void ADogFallsWithASoundAtMostOnceAWaitAndPantsWhenItStops()
        {
            MatchBallScript ball = Game.Level1Ball();
            PackedSprite sprite = ball.transform.GetChild(0).GetComponent<PackedSprite>();
            AudioSource sfx = GameObject.FindWithTag("SoundManager").audio;
            ball.Launch(ball.transform.position + new Vector3(0, -10, 0));
            Host.Step();
            // A falling dog plays Fall, and once its velocity is zero the animation clears.
            Assert.Equal("Fall", sprite.m_PlayingAnim);
            ball.rigidbody.velocity = Vector3.zero;
            Host.Step();
            Assert.Empty(sprite.m_PlayingAnim);
            // Falling again within the wait gives no second DogWhee sound, while the single stop
            // in between gave one DogPant.
            ball.rigidbody.velocity = new Vector3(0, -10, 0);
            Host.Step();
            Assert.Single(sfx.m_OneShots, c => c.name == "DogWhee");
            Assert.Single(sfx.m_OneShots, c => c.name == "DogPant");
        }
        [Fact]
        public void FlagsRingsAndTheWheelFollowThePegLightCount()
        {
            MatchBallScript ball = Game.Level1Ball();
            FlagScript flag = Game.Make<FlagScript>("Flag", f => f.m_PegIndex = 1);
            LightRingScript ring = Game.Make<LightRingScript>("Ring", r => r.gameObject.AddComponent<PackedSprite>());
            FerrisWheelScript wheel = Game.Make<FerrisWheelScript>("Wheel", w => w.gameObject.AddComponent<PackedSprite>());
            // The ring's peg index is set after it is made but before the steps that read it.
            ring.m_PegIndex = 1;
            Host.Step(5);
            // With no lit pegs the flag stays at height 10 and the ring is not lit.
            Assert.Equal(10f, flag.transform.position.y);
            Assert.Empty(ring.GetComponent<PackedSprite>().m_PlayingAnim);

            Host.Collide(ball.collider, Game.Obj("PegLight").collider);
            Host.Step(5);
            // One lit peg lowers the flag and lights the ring, but the wheel needs more.
            Assert.True(flag.transform.position.y < 10);
            Assert.Equal("On", ring.GetComponent<PackedSprite>().m_PlayingAnim);
            Assert.Empty(wheel.GetComponent<PackedSprite>().m_PlayingAnim);
            // Three lit pegs start the wheel spinning after one more frame.
            PlayerPrefs.SetInt("DogPile_Pref_PegLights", 3);
            Host.Step();
            Assert.Equal("FerrisSpin", wheel.GetComponent<PackedSprite>().m_PlayingAnim);
        }

        [Fact]
        public void AnAsteroidExplodesOnlyWhenAMatchingBallHitsItAfterItsGrace()
        {
            MatchBallScript ball = Game.Level1Ball();
            ball.Launch(ball.transform.position + new Vector3(0, -5, 0));
            GameObject debris = Host.Prefab("Debris");
            // The prefab gets a Rigidbody so the debris clones have a velocity to check.
            debris.AddComponent<Rigidbody>();
            OnCollideExplode rock = Game.Make<OnCollideExplode>("Asteroid", r => r.m_ExplosionPrefabList = new[] { debris.transform });
            rock.transform.position = new Vector3(-5, 0, 0);
            rock.gameObject.AddComponent<SphereCollider>();
            // This hit falls inside the asteroid's grace period, so it does not explode.
            Host.Collide(ball.collider, rock.collider);
            Host.RunSeconds(2);
            // After the grace has passed, a peg and a pile do not count as a matching ball.
            Host.Collide(Game.Obj("Peg").collider, rock.collider);
            Host.Collide(Game.Obj("Pile1").collider, rock.collider);
            Host.Step();
            Assert.NotNull(Game.Obj("Asteroid"));
            Assert.Null(Game.Obj("Debris(Clone)"));

            // A matching ball after the grace destroys the asteroid and sends its debris moving.
            Host.Collide(ball.collider, rock.collider);
            Host.Step();
            Assert.Null(Game.Obj("Asteroid"));
            Assert.NotEqual(Vector3.zero, Game.Obj("Debris(Clone)").rigidbody.velocity);
        }
    }
}
