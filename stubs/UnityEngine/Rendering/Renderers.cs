// Stand-in for the renderers and the assets they draw: they keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] int m_SortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        // As in Unity, reading material gives this renderer's own instance (a blank one if it had none).
        public Material material
        {
            // Unlike Unity, which copies a shared material into a new per-renderer instance on its
            // first read, this getter hands back the stored material itself, so a material
            // assigned to several renderers changes for all of them.
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { m_Name = "Default-Material" } };
                return m_Materials[0];
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] materials
        {
            // Only the array is copied: its elements are the stored materials, not the
            // per-renderer instances Unity makes.
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Vector2 m_Size = Vector2.one;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;
        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class Mesh : Object
    {
        readonly Dictionary<int, int[]> m_Triangles = new Dictionary<int, int[]>();
        /// <summary>
        /// The array is stored and returned as given here, while Unity's mesh.vertices gives a copy
        /// on each read.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int subMeshCount { get; set; } = 1;
        public void SetTriangles(int[] triangles, int submesh) { m_Triangles[submesh] = (int[])triangles.Clone(); }
    }

    public sealed class Shader : Object
    {
        internal Shader() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            m_Name = source.m_Name;
            foreach (var kv in source.m_Properties) m_Properties[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetFloat(string name, float value) { m_Properties[name] = value; }
        public void SetInt(string name, int value) { m_Properties[name] = (float)value; }
        public void SetColor(string name, Color value) { m_Properties[name] = value; }
        public void SetTexture(string name, Texture value) { m_Properties[name] = value; }
        public Color GetColor(string name) { object v; return m_Properties.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
        public Texture GetTexture(string name) { object v; return m_Properties.TryGetValue(name, out v) ? v as Texture : null; }
    }

    public class Texture : Object
    {
        internal Texture() { }
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public sealed class Texture2D : Texture
    {
        readonly int m_Width, m_Height;
        internal Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }
        // There are no pixels to read: the texture stays blank.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        readonly int m_Width, m_Height;
        internal RenderTexture() { }
        /// <summary>
        /// The depth argument is dropped here; in Unity it sets the new texture's depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }
        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
        public Texture2D texture { get; internal set; }
    }

    // As in Unity, a particle system comes with its renderer.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        [SerializeField] MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
        [SerializeField] MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        // Nothing is simulated or drawn.
        public void Play() { }
        public void Stop() { }
        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        [System.Serializable]
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }

        // The modules are handles on their particle system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
    }
}
