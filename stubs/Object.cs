// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and the attributes the scripts carry. The lifecycle itself runs in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The required type is dropped here, so adding a script does not also add the component it
    /// names, unlike Unity, which adds that component.
    /// </summary>
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // a destroyed object is equal to null and false, as the scripts expect
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Host.Clone(original, null, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { Host.ScheduleDestroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Host.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.m_Kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true, m_Prefab, m_Kept;

        /// <summary>
        /// Any string can be stored as a tag in this stub, while Unity throws when a tag that is
        /// not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            m_Prefab = prefab;
            Host.AddRaw(this, typeof(Transform));
            if (!prefab)
                Host.Register(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // objects built inactive are woken when they are activated; woken behaviours hear OnDisable
        // when their object goes off and OnEnable when it comes back on
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_Active = value;
            if (was && !value)
                Host.Switch(this, "OnDisable");
            else if (!was && activeInHierarchy)
                Host.Switch(this, "OnEnable");
            if (value)
                Host.WakeHierarchy(this);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    return c;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className) { return AddComponent(Host.FindScriptType(className)); }

        public Component AddComponent(Type type)
        {
            Component c = Host.AddRaw(this, type);
            Host.WakeComponent(c);
            return c;
        }

        /// <summary>
        /// The options argument is ignored in both overloads, so RequireReceiver raises nothing
        /// when no script receives the message, unlike Unity, which logs an error for it.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options) { Host.Send(this, methodName, null, false); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Host.Send(this, methodName, value, true); }

        /// <summary>
        /// Both tag searches give null or an empty array for a tag that is not defined, while Unity
        /// throws for it.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Host.LiveObjects())
                if (go.tag == tag)
                    return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.LiveObjects().FindAll(go => go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }

        public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        [NonSerialized] internal bool m_Awoken, m_Started;

        // turning a woken behaviour off calls its OnDisable, and on again its OnEnable
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                bool was = m_Enabled;
                m_Enabled = value;
                if (was != value && m_Awoken && !m_Destroyed && gameObject.activeInHierarchy)
                    Host.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // setting the parent keeps the world position and rotation
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                if (m_Parent != null)
                    m_Parent.m_Children.Remove(this);
                m_Parent = value;
                if (value != null)
                {
                    value.m_Children.Add(this);
                    if (value.gameObject.m_Prefab && !gameObject.m_Prefab)
                        Host.MakePrefab(gameObject);
                }
                position = pos;
                rotation = rot;
            }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set
            {
                if (m_Parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 p = Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
                Vector3 s = m_Parent.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

        public Transform GetChild(int index) { return m_Children[index]; }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }
    }
}
