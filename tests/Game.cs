using UnityEngine;
using Example;

// the engine stand-in is one world: tests run one at a time
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // starts the example's scenes and plays the common steps through the host part
    static class Game
    {
        public static void Start(string scene)
        {
            Scenes.Register();
            Host.LoadScene(scene);
            Host.Step(2);
        }

        public static GameObject Obj(string name) { return Host.Find(name); }
        public static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }
        public static T Global<T>(string tag) where T : Component { return GameObject.FindWithTag(tag).GetComponent<T>(); }

        // a level from its start to the spawned ball
        public static MatchBallScript Level1Ball()
        {
            Start(Scenes.Level1);
            Host.RunSeconds(3 / 1.3f + 0.1f);
            return Program.SpawnedBall();
        }

        // the spawned ball launched, then placed by the pile as the physics would bring it
        public static MatchBallScript BallAtPile()
        {
            MatchBallScript ball = Level1Ball();
            ball.Launch(ball.transform.position + new Vector3(0, -5, 0));
            ball.transform.position = new Vector3(1, 0, 0);
            return ball;
        }

        // a new object with one script whose fields are set before it wakes
        public static T Make<T>(string name, System.Action<T> set = null) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            T c = go.AddComponent<T>();
            if (set != null)
                set(c);
            go.SetActive(true);
            return c;
        }
    }
}
