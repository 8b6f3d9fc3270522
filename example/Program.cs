// The example host: plays one session of the game on the engine stand-in, as a player and the
// engine's physics would, through the host part only (input, frames, contacts), and prints what
// the scripts did after each step. The first commit holds no script that turns touches into
// launches, so the player's launch is passed to the ball's own launch methods here.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        static void Say(string text) { Console.WriteLine(text); }

        // steps frames until the scene has loaded, then lets it start
        public static void WaitForScene(string name)
        {
            // Stops as soon as the named scene is current and no load is pending. The 200-frame
            // cap ends the wait even if that never happens, and the caller then works on whatever
            // scene is loaded.
            for (int i = 0; i < 200 && (Application.loadedLevelName != name || Application.isLoadingLevel); i++)
                Host.Step();
            Host.Step(2);
        }

        /// <summary>
        /// Clicks on the object's GUITexture through the host, so the named object has to exist in
        /// the current scene and carry a GUITexture.
        /// </summary>
        public static void Click(string objectName) { Host.Click(Host.Find(objectName).guiTexture); }

        // the hardware Back button, pressed for one frame
        public static void PressBack()
        {
            Host.SetButton("Back", true);
            Host.Step();
            // Back is set down for exactly one stepped frame and up for the next, so later frames
            // do not see it still held.
            Host.SetButton("Back", false);
            Host.Step();
        }

        static string Tex(GameObject go) { return go.guiTexture.texture == null ? "none" : go.guiTexture.texture.name; }
        /// <summary>
        /// The lock is the button's second child. BuildLevelSelect adds the bones display first and
        /// the lock second, so index 1 is the lock overlay, and its enabled flag tells locked from
        /// open.
        /// </summary>
        static string Lock(string button) { return Host.Find(button).transform.GetChild(1).guiTexture.enabled ? "locked" : "open"; }
        /// <summary>
        /// The bone total is read through EncryptedPlayerPrefs, while the options are read with
        /// plain PlayerPrefs.
        /// </summary>
        public static int Bones() { return EncryptedPlayerPrefs.GetInt("DogPile_Pref_BoneTotal"); }
        /// <summary>
        /// This works only while a Score-tagged object with a ScoreScript is in the scene, as built
        /// by BuildHud.
        /// </summary>
        public static int Score() { return GameObject.FindWithTag("Score").GetComponent<ScoreScript>().GetTotalScore(); }
        static AudioSource Music() { return GameObject.FindWithTag("MusicManager").audio; }
        /// <summary>
        /// Names the current clip only while the music source reports that it is playing; otherwise
        /// it gives "nothing".
        /// </summary>
        static string Playing() { return Music().isPlaying ? Music().clip.name : "nothing"; }

        /// <summary>
        /// Lists the four store items as " ShortName=state/texture". The prefix is stripped from
        /// the pref key, the stored int is shown as a StoreItemEnum value, and the texture is the
        /// status texture the store manager gives for that item.
        /// </summary>
        static string Items()
        {
            StoreManagerScript store = GameObject.FindWithTag("StoreManager").GetComponent<StoreManagerScript>();
            string text = "";
            foreach (string item in new[] { Scenes.DogPack1, Scenes.DogPack2, Scenes.Sunglasses10, Scenes.Sunglasses11 })
                text += " " + item.Replace("DogPile_StoreItem_", "") + "=" + (StoreManagerScript.StoreItemEnum)EncryptedPlayerPrefs.GetInt(item)
                    + "/" + store.GetStatusTexture(item).name;
            return text;
        }

        public static MatchBallScript SpawnedBall()
        {
            // Searches the four ball tags for a ball that is kinematic and can still
            // collision-match. That ball is taken to be the one held by the spawner. The first
            // match is returned, and null is returned when nothing matches.
            foreach (string tag in new[] { "BallType1", "BallType2", "BallType3", "BallType4" })
                foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
                    if (go.rigidbody.isKinematic && go.GetComponent<MatchBallScript>().CanCollisionMatch())
                        return go.GetComponent<MatchBallScript>();
            return null;
        }

        public static int Main()
        {
            // Register resets the host and builds the prefabs and scene builders, so it has to run
            // before any scene is loaded.
            Scenes.Register();
            Host.LoadScene(Scenes.Menu);
            // Two frames let the menu's scripts start before its state is printed.
            Host.Step(2);
            Say("== Game start: " + Application.loadedLevelName);
            Say("  options: sounds " + PlayerPrefs.GetString("DogPile_Pref_Sounds") + ", music " + PlayerPrefs.GetString("DogPile_Pref_Music")
                + ", peg lights " + PlayerPrefs.GetInt("DogPile_Pref_PegLights") + "; time scale " + Time.timeScale);
            // Each global prefab's tag is counted in the loaded scene, so a global made more than
            // once would show a count above one.
            foreach (Transform global in Scenes.Globals)
                Say("  global " + global.tag + ": " + GameObject.FindGameObjectsWithTag(global.tag).Length + " instance");
            Say("  bones " + Bones() + ", store:" + Items());
            Say("  music playing: " + Playing() + "; online icon shown: " + GameObject.FindWithTag("OnlineTables").guiTexture.enabled);

            Say("== Options: click the sounds option");
            Click("SoundsOption");
            Say("  sounds pref " + PlayerPrefs.GetString("DogPile_Pref_Sounds") + ", texture " + Tex(Host.Find("SoundsOption"))
                + ", sound manager plays sounds: " + GameObject.FindWithTag("SoundManager").GetComponent<SoundManagerScript>().CanPlaySounds());
            Click("SoundsOption");
            Say("  clicked again: sounds pref " + PlayerPrefs.GetString("DogPile_Pref_Sounds") + ", texture " + Tex(Host.Find("SoundsOption")));

            Say("== Level select through the loading screen");
            Click("PlayButton");
            GameObject loadBackground = GameObject.FindWithTag("LoadBackground");
            Say("  loading screen shown: " + loadBackground.guiTexture.enabled + ", texture " + Tex(loadBackground)
                + ", alpha " + loadBackground.guiTexture.color.a);
            // The loading screen is read right after the click, but the load itself begins later.
            // This loop steps until the load starts and has no frame cap.
            while (!Application.isLoadingLevel)
                Host.Step();
            Say("  load started at " + Time.time.ToString("F2") + " s game time, time scale " + Time.timeScale
                + ", alpha " + loadBackground.guiTexture.color.a);
            WaitForScene(Scenes.LevelSelect);
            Say("  now in " + Application.loadedLevelName + ", loading screen alpha " + loadBackground.guiTexture.color.a
                + ", time scale " + Time.timeScale + ", last level select pref " + PlayerPrefs.GetString("DogPile_Pref_LastLevelSelect"));
            // Four more frames pass before the loading screen's enabled flag is read again.
            Host.Step(4);
            Say("  faded out: loading screen shown " + loadBackground.guiTexture.enabled);
            Say("  level 1 " + Lock("Level1Button") + ", level 2 " + Lock("Level2Button") + ", level 1 bones texture "
                + Tex(Host.Find("Level1Button").transform.GetChild(0).gameObject));
            // Level 2 is clicked right after its lock state is printed, to show whether such a
            // click starts a load.
            Click("Level2Button");
            Say("  clicked level 2: loading " + Application.isLoadingLevel);

            Say("== Level 1");
            Click("Level1Button");
            GameObject tutorial = GameObject.FindWithTag("LoadTutorial");
            Say("  tutorial shown: " + tutorial.guiTexture.enabled + " (" + Tex(tutorial) + ")");
            WaitForScene(Scenes.Level1);
            Say("  now in " + Application.loadedLevelName + ", time scale " + Time.timeScale + ", HUD score object: "
                + (GameObject.FindWithTag("Score") != null) + ", music " + Playing());
            // Runs 3 / 1.3 + 0.1 ≈ 2.41 s of time, so the countdown is over before the spawned
            // ball is looked up.
            Host.RunSeconds(3 / 1.3f + 0.1f);
            MatchBallScript ball = SpawnedBall();
            Say("  countdown over; spawned " + ball.tag + " at " + ball.transform.position + ", frozen " + ball.rigidbody.isKinematic);
            // The aim point lies 40 units left of and 30 units below the ball. UpdateLaunch and
            // then Launch stand for the player dragging to that point and letting go, in that
            // order.
            Vector3 aim = ball.transform.position + new Vector3(-40, -30, 0);
            Say("  ready for launch: " + ball.ReadyForLaunch() + ", arrow shown: " + (Host.Find("LaunchArrow(Clone)") != null));
            ball.UpdateLaunch(aim);
            ball.Launch(aim);
            Say("  launched: speed " + ball.rigidbody.velocity.magnitude.ToString("F1") + ", spawner waits again");
            // Five frames of flight pass before the position and the sprite's animation are
            // printed.
            Host.Step(5);
            Say("  flying: now at " + ball.transform.position
                + ", anim " + ball.transform.GetChild(0).GetComponent<PackedSprite>().m_PlayingAnim);

            GameObject pegLight = Host.Find("PegLight");
            // The ball is moved 1 unit to the right of the light peg before the contact is
            // reported, so scripts that read the ball's position find it beside the peg rather
            // than where the flight left it.
            ball.transform.position = pegLight.transform.position + new Vector3(1, 0, 0);
            Host.Collide(ball.collider, pegLight.collider);
            Say("  hit the light peg: points text " + Host.Find("Points(Clone)").GetComponent<GUIText>().text + ", peg lights "
                + PlayerPrefs.GetInt("DogPile_Pref_PegLights") + ", peg material " + pegLight.GetComponent<Renderer>().material.name + ", score " + Score());

            GameObject bone = Host.Find("Bone");
            ball.transform.position = bone.transform.position;
            // The bone is passed as the trigger and the ball as the other collider. One frame is
            // then stepped so that a destroy done by the pickup has taken effect before the bone
            // is looked for again.
            Host.Trigger(bone.collider, ball.collider);
            Host.Step();
            Say("  picked up the bone: bones " + Bones() + ", bone left in the level: " + (Host.Find("Bone") != null));

            GameObject peg = Host.Find("Peg");
            ball.transform.position = peg.transform.position + new Vector3(1, 0, 0);
            Host.Collide(ball.collider, peg.collider);
            Say("  hit a peg: score " + Score());

            // BuildLevel puts Pile1 at (2, 0, 0), so (1, 0, 0) places the ball 1 unit to its left
            // for the contact.
            ball.transform.position = new Vector3(1, 0, 0);
            Host.Collide(ball.collider, Host.Find("Pile1").collider);
            // The pile's collider turning into a trigger is what is reported as the pile dropping.
            Say("  matched the pile: score " + Score() + ", pile dropped: " + Host.Find("Pile1").collider.isTrigger);
            // Runs 2.5 / 1.3 + 0.1 ≈ 2.02 s, so the round's end has played out before the prefs
            // and the summary are read.
            Host.RunSeconds(2.5f / 1.3f + 0.1f);
            Say("  round won: level 1 pref " + PlayerPrefs.GetInt(Scenes.Level1) + ", total score pref "
                + PlayerPrefs.GetInt("DogPile_Pref_TotalScore") + ", summary shown: " + (Host.Find("NextButton") != null)
                + ", pause button shown: " + Host.Find("PauseButton").guiTexture.enabled + ", music " + Playing());
            // Lists every clip recorded by PlayOneShot on the sound manager's source so far, in
            // the order played.
            Say("  sounds played: " + string.Join(", ", GameObject.FindWithTag("SoundManager").audio.m_OneShots.ConvertAll(c => c.name)));

            Say("== Back to level select from the summary");
            Click("LevelSelectButton");
            WaitForScene(Scenes.LevelSelect);
            Say("  level 2 " + Lock("Level2Button"));

            Say("== Level 2: pause, background, time up");
            Click("Level2Button");
            WaitForScene(Scenes.Level2);
            Host.RunSeconds(3 / 1.3f + 0.1f);
            Click("PauseButton");
            Say("  paused: time scale " + Time.timeScale);
            Click("PauseButton");
            Say("  unpaused: time scale " + Time.timeScale);
            // The app is sent to the background and back while the game is unpaused, and the time
            // scale printed afterwards shows what that did.
            Host.ApplicationPause(true);
            Host.ApplicationPause(false);
            Say("  app sent to the background and back: time scale " + Time.timeScale);
            Click("PauseButton");
            Say("  resumed: time scale " + Time.timeScale);
            // BuildHud gives Level 2 a 20-second timer, whose last quarter starts 15 s in; 16 s is
            // past that point.
            Host.RunSeconds(16);
            Say("  timer in its last quarter: anim " + Host.Find("Timer").GetComponent<PackedSprite>().m_PlayingAnim);
            // Four more seconds reach the 20 s limit, and a further 2.5 / 1.3 + 0.1 ≈ 2.02 s lets
            // the round end.
            Host.RunSeconds(4 + 2.5f / 1.3f + 0.1f);
            Say("  time up: level 2 pref " + PlayerPrefs.GetInt(Scenes.Level2) + ", total score pref "
                + PlayerPrefs.GetInt("DogPile_Pref_TotalScore") + ", summary shown: " + (Host.Find("RetryButton") != null));

            Say("== The store");
            Click("LevelSelectButton");
            WaitForScene(Scenes.LevelSelect);
            // The level select's BackButton is built to answer the hardware Back button, which
            // leads back to the main menu.
            PressBack();
            WaitForScene(Scenes.Menu);
            Click("StoreButton");
            WaitForScene(Scenes.Store);
            Say("  bones " + Bones() + ", store:" + Items());
            // The price text is the item button's first child, the Price GUIText added by
            // BuildStore. The store manager lists this pack at a cost of 100.
            Say("  space dogs price " + Host.Find(Scenes.DogPack2).transform.GetChild(0).GetComponent<GUIText>().text);
            Click(Scenes.DogPack2);
            WaitForScene(Scenes.StoreConfirm);
            Say("  confirm scene: " + Application.loadedLevelName);
            // OkButton is the confirm button whose StoreConfirmButtonScript has m_ConfirmOk set.
            // The wait that follows expects the store scene again.
            Click("OkButton");
            WaitForScene(Scenes.Store);
            Say("  bought: bones " + Bones() + ", store:" + Items());

            Say("== Quit");
            PressBack();
            WaitForScene(Scenes.Menu);
            Click("QuitButton");
            Say("  quit requested: " + Application.m_QuitRequested);
            Say("script errors: " + Host.Errors.Count);
            // The exit code is 0 when no script error was recorded and 1 otherwise.
            return Host.Errors.Count == 0 ? 0 : 1;
        }
    }
}
