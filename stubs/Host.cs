// The host part of the engine stand-in: what the engine does around the scripts. It keeps the
// scene's objects, wakes and updates behaviours, clones prefabs, loads scenes that the host
// registers by name, steps frames and physics, and passes on input, contacts and triggers that
// the host gives it. The example and the tests drive the scripts through it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // one frame of real time, and the fixed physics step
        public const float FrameTime = 0.02f;
        public const float FixedStep = 0.02f;

        // exceptions that scripts threw; the engine logs them and goes on
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<string> s_Additive = new List<string>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> s_Built;
        static string s_PendingLoad;
        static float s_FixedTime;

        // clears the whole world: objects, scenes, prefs, events, time and input
        public static void Reset(int seed = 0)
        {
            s_Objects.Clear();
            s_Scenes.Clear();
            s_Destroys.Clear();
            s_Additive.Clear();
            Errors.Clear();
            s_PendingLoad = null;
            s_FixedTime = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            PlayerPrefs.s_Values.Clear();
            Messenger.s_Table.Clear();
            EncryptedPlayerPrefs.keys = null;
            Input.s_Buttons.Clear();
            Input.s_PrevButtons.Clear();
            Input.s_Axes.Clear();
            Input.s_Touches = new Touch[0];
            Input.mousePosition = Input.acceleration = Vector3.zero;
            Application.platform = RuntimePlatform.WindowsPlayer;
            Application.loadedLevelName = "";
            Application.loadedLevel = 0;
            Application.isLoadingLevel = false;
            Application.m_OpenedURLs.Clear();
            Application.m_QuitRequested = false;
            // Screen is fixed at 480 by 320 in this stub, while Unity reports the real size of the
            // display or window.
            Screen.width = 480;
            Screen.height = 320;
            iPhoneSettings.screenCanDarken = true;
            // This stub seeds Random from the given seed, 0 by default, so every run draws the
            // same numbers. Unity seeds its generator with a random value at startup.
            Random.s_Random = new System.Random(seed);
        }

        // ---- building -------------------------------------------------------------------------

        // a scene's index is its order of registration
        public static void RegisterScene(string name, Action build) { s_Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        // an object held outside the scene: not found, not updated, only cloned
        public static GameObject Prefab(string name, string tag = "Untagged")
        {
            GameObject go = new GameObject(name, true);
            go.tag = tag;
            return go;
        }

        public static GameObject Find(string name) { return LiveObjects().Find(go => go.name == name); }

        // loads a scene at once, as the engine does with the first one
        public static void LoadScene(string name)
        {
            Application.isLoadingLevel = true;
            Load(name);
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            if (s_Built != null)
                s_Built.Add(go);
        }

        internal static void MakePrefab(GameObject go)
        {
            go.m_Prefab = true;
            s_Objects.Remove(go);
            foreach (Transform child in go.transform)
                MakePrefab(child.gameObject);
        }

        internal static List<GameObject> LiveObjects()
        {
            return s_Objects.FindAll(go => !go.m_Destroyed && go.activeInHierarchy);
        }

        internal static Type FindScriptType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                        return t;
            throw new ArgumentException("no component type named " + name);
        }

        // public array and string fields left null get empty values, as serialisation gives them
        internal static Component AddRaw(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsInitOnly || f.GetValue(c) != null)
                    continue;
                if (f.FieldType == typeof(string))
                    f.SetValue(c, "");
                else if (f.FieldType.IsArray)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
            go.m_Components.Add(c);
            return c;
        }

        // Awake runs once, when the component is on an active scene object and no scene is being built
        internal static void WakeComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            GameObject go = c.gameObject;
            if (b == null || b.m_Awoken || go.m_Prefab || go.m_Destroyed || s_Built != null || !go.activeInHierarchy)
                return;
            b.m_Awoken = true;
            Call(b, "Awake");
            // OnEnable follows Awake at once for an enabled behaviour
            if (go.activeInHierarchy)
                Tell(b, "OnEnable");
        }

        // the woken, enabled behaviours of an object that comes on or goes off, and of its active children
        internal static void Switch(GameObject go, string message)
        {
            if (go.m_Prefab || go.m_Destroyed)
                return;
            foreach (Component c in go.m_Components.ToArray())
                Tell(c, message);
            foreach (Transform child in go.transform)
                if (child.gameObject.m_Active)
                    Switch(child.gameObject, message);
        }

        internal static void WakeHierarchy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                WakeComponent(c);
            foreach (Transform child in go.transform)
                WakeHierarchy(child.gameObject);
        }

        // ---- cloning --------------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            WakeHierarchy(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name);
            copy.tag = src.tag;
            copy.layer = src.layer;
            copy.m_Active = src.m_Active;
            map[src] = copy;
            map[src.transform] = copy.transform;
            for (int i = 1; i < src.m_Components.Count; i++)
                map[src.m_Components[i]] = AddRaw(copy, src.m_Components[i].GetType());
            foreach (Transform child in src.transform)
            {
                GameObject c = CloneTree(child.gameObject, map);
                c.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(c.transform);
            }
            return copy;
        }

        // serialised fields are copied, not shared: the engine's own types keep all their fields,
        // scripts their public and [SerializeField] ones; references into the clone are remapped
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array a = value as Array;
            if (a != null)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is System.Collections.IEnumerable))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            return value;
        }

        // ---- messages -------------------------------------------------------------------------

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
                return found;
            // the most derived declaration wins, whatever its access
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
            s_Methods[key] = found;
            return found;
        }

        static void Invoke(Component c, string name, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
                return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type p = ps[0].ParameterType;
                args = new object[] { hasValue ? value : (p.IsValueType ? Activator.CreateInstance(p) : null) };
            }
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine("error in " + c.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static void Call(Component c, string name) { Invoke(c, name, null, false); }

        internal static void Send(GameObject go, string name, object value, bool hasValue)
        {
            if (go.m_Prefab || go.m_Destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed)
                    Invoke(c, name, value, hasValue);
        }

        // ---- destroying and loading -----------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null))
                s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void Hierarchy(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform)
                Hierarchy(child.gameObject, list);
        }

        // every behaviour hears OnDisable while the whole object is still there, then it goes
        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                Hierarchy(go, all);
                foreach (GameObject g in all)
                    if (g.activeInHierarchy)
                        foreach (Component c in g.m_Components.ToArray())
                            Tell(c, "OnDisable");
                // Unlike Unity, this stub sends no OnDestroy: destroyed components and objects are
                // only marked and dropped from the scene list. Unity calls OnDestroy on each
                // destroyed behaviour.
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components)
                        c.m_Destroyed = true;
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
                if (go.transform.m_Parent != null)
                    go.transform.m_Parent.m_Children.Remove(go.transform);
            }
            else if (comp != null)
            {
                if (comp.gameObject.activeInHierarchy)
                    Tell(comp, "OnDisable");
                comp.gameObject.m_Components.Remove(comp);
            }
            obj.m_Destroyed = true;
        }

        // OnEnable or OnDisable reaches a woken, enabled behaviour only
        static void Tell(Component c, string message)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Awoken && b.enabled && !c.m_Destroyed)
                Call(b, message);
        }

        internal static void RequestLoad(string name)
        {
            s_PendingLoad = name;
            Application.isLoadingLevel = true;
        }

        internal static void RequestAdditive(string name) { s_Additive.Add(name); }

        static int Build(string name)
        {
            int index = s_Scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Errors.Add(new ArgumentException("no scene named " + name));
                return -1;
            }
            List<GameObject> built = new List<GameObject>();
            s_Built = built;
            try
            {
                s_Scenes[index].Value();
            }
            finally
            {
                s_Built = null;
            }
            foreach (GameObject go in built)
                foreach (Component c in go.m_Components.ToArray())
                    WakeComponent(c);
            return index;
        }

        // objects not kept are destroyed, the new scene wakes, then every live object hears of it;
        // the first scene, as the engine starts it, sends no OnLevelWasLoaded
        static void Load(string name)
        {
            bool announce = Application.loadedLevelName != "";
            if (s_Scenes.FindIndex(s => s.Key == name) < 0)
            {
                Errors.Add(new ArgumentException("no scene named " + name));
                Application.isLoadingLevel = false;
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.m_Parent == null && !go.m_Kept)
                    DestroyNow(go);
            Application.loadedLevelName = name;
            Application.loadedLevel = Build(name);
            if (announce)
                foreach (GameObject go in LiveObjects())
                    Send(go, "OnLevelWasLoaded", Application.loadedLevel, true);
            Application.isLoadingLevel = false;
        }

        // ---- frames ---------------------------------------------------------------------------

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken)
                        list.Add((MonoBehaviour)c);
            return list;
        }

        static bool Runs(MonoBehaviour b) { return b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.m_Started && Runs(b))
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
        }

        static void RunAll(string name)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.m_Started && Runs(b))
                    Call(b, name);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void RunSeconds(float realSeconds) { Step((int)Math.Ceiling(realSeconds / FrameTime - 0.001f)); }

        static void Frame()
        {
            if (s_PendingLoad != null)
            {
                string name = s_PendingLoad;
                s_PendingLoad = null;
                Load(name);
            }
            // Each frame here lasts exactly FrameTime, 0.02 s, times the time scale. At a
            // timeScale of 0.5, that is 0.01 s per frame, so one fixed step runs every second
            // frame. Unity measures the real length of each frame instead.
            float dt = FrameTime * Time.timeScale;
            Time.deltaTime = dt;
            Time.time += dt;
            RunStarts();

            // fixed steps as scaled time builds up; deltaTime is the fixed step inside them
            s_FixedTime += dt;
            while (s_FixedTime >= FixedStep - 1E-05f)
            {
                s_FixedTime -= FixedStep;
                Time.deltaTime = FixedStep;
                RunAll("FixedUpdate");
                foreach (GameObject go in LiveObjects())
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is Rigidbody && !c.m_Destroyed)
                            ((Rigidbody)c).Step(FixedStep);
            }
            Time.deltaTime = dt;

            RunStarts();
            RunAll("Update");
            RunAll("LateUpdate");

            // end of frame: additive scenes come in, destroyed objects go
            while (s_Additive.Count > 0)
            {
                string name = s_Additive[0];
                s_Additive.RemoveAt(0);
                Build(name);
            }
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
                if (d.Value <= Time.time + 1E-06f)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            Input.s_PrevButtons.Clear();
            Input.s_PrevButtons.UnionWith(Input.s_Buttons);
        }

        // ---- input, contacts and the application ----------------------------------------------

        public static void SetButton(string buttonName, bool down)
        {
            if (down)
                Input.s_Buttons.Add(buttonName);
            else
                Input.s_Buttons.Remove(buttonName);
        }

        public static void SetAxis(string axisName, float value) { Input.s_Axes[axisName] = value; }
        public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches; }

        // a mouse click (Fire1) at the middle of a GUI texture: one frame down, one frame up
        public static void Click(GUITexture target)
        {
            Rect r = target.GetScreenRect();
            Input.mousePosition = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
            SetButton("Fire1", true);
            Step();
            SetButton("Fire1", false);
            Step();
        }

        // both objects hear OnCollisionEnter, each with the other's collider
        public static void Collide(Collider a, Collider b, Vector3? relativeVelocity = null)
        {
            Vector3 rv = relativeVelocity ?? (Velocity(a) - Velocity(b));
            // This stub gives one contact point, halfway between the two objects' positions.
            // Unity's physics reports the actual points where the colliders touch.
            ContactPoint[] contacts = { new ContactPoint { point = (a.transform.position + b.transform.position) / 2 } };
            Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = rv, contacts = contacts }, true);
            Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = rv, contacts = contacts }, true);
        }

        static Vector3 Velocity(Collider c) { return c.rigidbody ? c.rigidbody.velocity : Vector3.zero; }

        // phase is Enter, Stay or Exit; both objects hear it with the other's collider
        public static void Trigger(Collider a, Collider b, string phase = "Enter")
        {
            Send(a.gameObject, "OnTrigger" + phase, b, true);
            Send(b.gameObject, "OnTrigger" + phase, a, true);
        }

        // the application going to the background (true) or coming back (false)
        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in LiveObjects())
                Send(go, "OnApplicationPause", paused, true);
        }
    }
}
