// Stand-in for the Unity engine, not the engine: the components and assets that the scripts in src/
// use, with no rendering and no physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        // Degrees in 0..360, read back in the order Euler turns: z, then x, then y.
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = forward;
                Vector3 r = right;
                bool straightUpOrDown = MathF.Abs(f.y) > 0.9999f;
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1f, 1f))),
                    Degrees(straightUpOrDown ? MathF.Atan2(-r.z, r.x) : MathF.Atan2(f.x, f.z)),
                    Degrees(straightUpOrDown ? 0f : MathF.Atan2(r.y, up.y)));
            }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        // Turns about the object's own axis.
        public void Rotate(Vector3 axis, float angle)
        {
            System.Numerics.Vector3 ownAxis = System.Numerics.Vector3.Normalize(axis.numerics);
            rotation = rotation * new Quaternion(System.Numerics.Quaternion.CreateFromAxisAngle(ownAxis, angle * Quaternion.Deg2Rad));
        }

        // Forward toward the target, up toward world up.
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            d.Normalize();
            rotation = Quaternion.Euler(MathF.Asin(-d.y) / Quaternion.Deg2Rad, MathF.Atan2(d.x, d.z) / Quaternion.Deg2Rad, 0f);
        }

        private static float Degrees(float radians) => (radians / Quaternion.Deg2Rad + 360f) % 360f;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity gives the first enabled camera tagged MainCamera; this stub does not check
        /// enabled.
        /// </summary>
        public static Camera main => Host.objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Renderer : Component
    {
        private Material[] materials = new Material[0];
        private Material ownMaterial;

        public Material[] sharedMaterials { get => (Material[])materials.Clone(); set => materials = (Material[])value.Clone(); }

        // The first read gives this renderer its own copy of its material; later reads return that copy.
        public Material material
        {
            get
            {
                if (ownMaterial == null || materials[0] != ownMaterial)
                {
                    ownMaterial = new Material(materials[0]);
                    materials[0] = ownMaterial;
                }
                return ownMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// This stub makes a new Shader for any name on every call; Unity returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> properties = new Dictionary<string, float>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            shader = source.shader;
            color = source.color;
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, float>(source.properties);
            keywords = new HashSet<string>(source.keywords);
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public int renderQueue { get; set; }
        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetInt(string name, int value) => properties[name] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class Animator : Behaviour { }

    public class Collider : Component { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
    }

    public class Rigidbody : Component { }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public enum Type { Simple, Filled }
        public enum FillMethod { Horizontal, Vertical }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }

        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        /// <summary>
        /// Unity's Image clamps fillAmount to 0..1, but this stub stores any value as given.
        /// </summary>
        public float fillAmount { get; set; } = 1f;
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text { get; set; }
    }

    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text { get; set; }
    }
}
