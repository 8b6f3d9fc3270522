// Stand-in for the engine's built-in components and assets: physics (Rigidbody, colliders,
// Physics queries), rendering records (Renderer, Material, Texture), GUI elements, Camera and audio.
// Nothing is drawn or heard; each keeps the state that the scripts set so the host can show it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;
        [NonSerialized] internal Vector3 m_Force, m_Torque;

        public Vector3 position { get { return transform.position; } }
        public Quaternion rotation { get { return transform.rotation; } }

        // forces are gathered and applied in the next physics step
        public void AddForce(Vector3 force) { m_Force += force; }
        public void AddTorque(Vector3 torque) { m_Torque += torque; }
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        // at rest: no motion and nothing pushing it
        public bool IsSleeping()
        {
            return velocity.sqrMagnitude < 1E-06f && angularVelocity.sqrMagnitude < 1E-06f &&
                m_Force.sqrMagnitude < 1E-06f && m_Torque.sqrMagnitude < 1E-06f;
        }

        internal void Step(float dt)
        {
            if (isKinematic || IsSleeping())
                return;
            velocity += m_Force / mass * dt;
            if (useGravity)
                velocity += Physics.gravity * dt;
            angularVelocity += m_Torque / mass * dt;
            m_Force = m_Torque = Vector3.zero;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.position + transform.rotation * center; } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public ContactPoint[] contacts;

        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default" };

        public int value;

        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }

        // each name gets its own index, given on first use
        public static int NameToLayer(string layerName)
        {
            // An unknown layer name is added and given the next index here, unlike Unity, which
            // returns -1 for a name not defined in the project.
            if (!s_Names.Contains(layerName))
                s_Names.Add(layerName);
            return s_Names.IndexOf(layerName);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<SphereCollider> Spheres()
        {
            foreach (GameObject go in Host.LiveObjects())
                foreach (Component c in go.m_Components)
                    if (c is SphereCollider && !c.m_Destroyed)
                        yield return (SphereCollider)c;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }

        /// <summary>
        /// Only sphere colliders are tested here, unlike Unity, whose overlap query takes every
        /// collider type.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (SphereCollider s in Spheres())
                if ((layerMask & (1 << s.gameObject.layer)) != 0 && Vector3.Distance(s.WorldCenter, position) <= radius + s.WorldRadius)
                    found.Add(s);
            return found.ToArray();
        }

        // the nearest sphere along the ray; a sphere that holds the origin is not hit
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            direction.Normalize();
            if (direction.sqrMagnitude == 0)
                return false;
            float best = float.MaxValue;
            // Only sphere colliders can be hit here, while a Unity raycast tests colliders of
            // every type.
            foreach (SphereCollider s in Spheres())
            {
                Vector3 oc = origin - s.WorldCenter;
                float r = s.WorldRadius;
                float c = oc.sqrMagnitude - r * r;
                if (c <= 0)
                    continue;
                float b = Vector3.Dot(oc, direction);
                float disc = b * b - c;
                if (b > 0 || disc < 0)
                    continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = s };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct JointLimits
    {
        public float min, max;
    }

    public class HingeJoint : Component
    {
        public JointLimits limits;
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue;
        public readonly Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();

        public Material(string name) { this.name = name; }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_TextureOffsets[propertyName] = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        /// <summary>
        /// The materials array is returned as it is here, unlike Unity, where reading materials
        /// gives the renderer its own instantiated copies.
        /// </summary>
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material material
        {
            // Reading material returns the shared first material here, while Unity makes and
            // returns a copy for this renderer.
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set
            {
                if (sharedMaterials.Length == 0)
                    sharedMaterials = new Material[1];
                sharedMaterials[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        // the screen rectangle: viewport position and scale times the screen, plus the pixel inset
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            float w = s.x * Screen.width, h = s.y * Screen.height;
            return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y,
                w + pixelInset.width, h + pixelInset.height);
        }

        public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        [System.NonSerialized] public Material material = new Material("Font Material");
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public float pixelWidth { get { return Screen.width; } }
        public float pixelHeight { get { return Screen.height; } }

        // perspective projection along the camera's forward axis; z is the depth
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
            if (half == 0)
                return new Vector3(pixelWidth / 2, pixelHeight / 2, p.z);
            float aspect = pixelWidth / pixelHeight;
            return new Vector3((p.x / (half * aspect) + 1) * pixelWidth / 2, (p.y / half + 1) * pixelHeight / 2, p.z);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    // records what it plays; no sound device is used
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        [NonSerialized] public bool m_Playing;
        [NonSerialized] public List<AudioClip> m_OneShots = new List<AudioClip>();

        public bool isPlaying { get { return m_Playing; } }

        public void Play() { m_Playing = clip != null; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { m_OneShots.Add(clip); }
    }
}
