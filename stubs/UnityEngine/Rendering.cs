// A plain stand-in for Unity, not Unity: renderers, materials, shaders, textures, cameras, lights, the screen and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps shader, material, renderer, screen and GUI state in memory and reports it as text
    /// instead of drawing. Materials hold property values in dictionaries keyed by the ids
    /// PropertyToID hands out in order. A renderer copies a material the first time it is read
    /// through material or materials. GUI calls append lines to draws, which Reset clears.
    /// </summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly List<string> s_Names = new List<string>();

        // Host side: makes a shader that Find can return by this name.
        public Shader(string name)
        {
            this.name = name;
            s_Shaders[name] = this;
        }

        public static Shader Find(string name)
        {
            Shader s;
            return name != null && s_Shaders.TryGetValue(name, out s) && s ? s : null;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id))
            {
                id = s_Names.Count;
                s_Ids[name] = id;
                s_Names.Add(name);
            }
            return id;
        }

        internal static string PropertyName(int id) { return id >= 0 && id < s_Names.Count ? s_Names[id] : "#" + id; }
    }

    public class Material : Object
    {
        static readonly int s_Color = Shader.PropertyToID("_Color");
        static readonly int s_MainTex = Shader.PropertyToID("_MainTex");

        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();
        readonly Dictionary<int, Texture> m_Textures = new Dictionary<int, Texture>();
        readonly Dictionary<int, Vector2> m_Offsets = new Dictionary<int, Vector2>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            m_Colors[s_Color] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Floats = new Dictionary<int, float>(source.m_Floats);
            m_Colors = new Dictionary<int, Color>(source.m_Colors);
            m_Textures = new Dictionary<int, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<int, Vector2>(source.m_Offsets);
        }

        public Color color { get { return GetColor(s_Color); } set { SetColor(s_Color, value); } }
        public Texture mainTexture { get { return GetTexture(s_MainTex); } set { SetTexture(s_MainTex, value); } }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }

        public void SetColor(int id, Color value) { m_Colors[id] = value; }
        public Color GetColor(int id) { Color c; return m_Colors.TryGetValue(id, out c) ? c : new Color(0f, 0f, 0f, 0f); }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int id, Texture value) { m_Textures[id] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int id) { Texture t; return m_Textures.TryGetValue(id, out t) ? t : null; }

        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[Shader.PropertyToID(name)] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return m_Offsets.TryGetValue(Shader.PropertyToID(name), out v) ? v : Vector2.zero; }

        internal string Describe()
        {
            string text = name + " " + color;
            foreach (var f in m_Floats.OrderBy(f => f.Key))
                text += " " + Shader.PropertyName(f.Key) + "=" + f.Value.ToString("0.###", CultureInfo.InvariantCulture);
            foreach (var t in m_Textures.Where(t => t.Value).OrderBy(t => t.Key))
                text += " " + Shader.PropertyName(t.Key) + "=" + t.Value.name;
            foreach (var o in m_Offsets.Where(o => o.Value.x != 0f || o.Value.y != 0f).OrderBy(o => o.Key))
                text += " " + Shader.PropertyName(o.Key) + ".offset=" + o.Value;
            return text;
        }
    }

    public class Texture : Object
    {
        protected Texture() { }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored and the texture keeps no size, while Unity's Texture2D
        /// reports them through width and height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Rect and pivot are dropped and only the texture is kept, while a Unity sprite keeps
            // its rect and pivot.
            return new Sprite { texture = texture };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        // The materials in use, and which of them this renderer owns (made by reading material(s) or given through them).
        Material[] m_Materials = new Material[0];
        bool[] m_Own = new bool[0];

        /// <summary>
        /// There is no setter here, while in Unity sharedMaterial can also be assigned.
        /// </summary>
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { Store(value, false); }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) return null;
                MakeOwn(0);
                return m_Materials[0];
            }
            set { Put(value, true); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) MakeOwn(i);
                return (Material[])m_Materials.Clone();
            }
            set { Store(value, true); }
        }

        void MakeOwn(int i)
        {
            if (m_Own[i] || m_Materials[i] == null) return;
            // The copy keeps the source's name, while Unity names such a copy with " (Instance)"
            // added.
            m_Materials[i] = new Material(m_Materials[i]);
            m_Own[i] = true;
        }

        void Put(Material m, bool own)
        {
            if (m_Materials.Length == 0) { m_Materials = new Material[1]; m_Own = new bool[1]; }
            m_Materials[0] = m;
            m_Own[0] = own;
        }

        void Store(Material[] list, bool own)
        {
            m_Materials = list == null ? new Material[0] : (Material[])list.Clone();
            m_Own = Enumerable.Repeat(own, m_Materials.Length).ToArray();
        }

        internal override void OnCloned() { m_Own = new bool[m_Materials.Length]; }

        internal override string Describe()
        {
            var parts = m_Materials.Select(m => m == null ? "None" : m.Describe());
            return "renderer" + (enabled ? "" : " off") + " materials=[" + string.Join(", ", parts) + "]";
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        List<float> m_Weights = new List<float>();

        public void SetBlendShapeWeight(int index, float value)
        {
            if (index < 0) return;
            while (m_Weights.Count <= index) m_Weights.Add(0f);
            m_Weights[index] = value;
        }

        public float GetBlendShapeWeight(int index) { return index >= 0 && index < m_Weights.Count ? m_Weights[index] : 0f; }

        internal override string Describe()
        {
            if (m_Weights.Count == 0) return base.Describe();
            var weights = m_Weights.Select(w => w.ToString("0.0", CultureInfo.InvariantCulture));
            return base.Describe() + " blendshapes=[" + string.Join(", ", weights) + "]";
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        internal override string Describe() { return enabled ? "camera on" : "camera off"; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;

        internal override string Describe()
        {
            return enabled ? "light on " + color + " intensity " + intensity.ToString("0.0", CultureInfo.InvariantCulture) : "light off";
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() { return width + "x" + height + " @ " + refreshRate + "hz"; }
    }

    public static class Screen
    {
        static Resolution[] s_Modes = { new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        /// <summary>
        /// Until the host calls SetModes, the screen reports one fixed mode of 1920x1080 at 60 Hz,
        /// while Unity reads these from the display.
        /// </summary>
        static Resolution s_Current = s_Modes[0];

        public static int width { get { return s_Current.width; } }
        public static int height { get { return s_Current.height; } }
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions { get { return (Resolution[])s_Modes.Clone(); } }
        public static Resolution currentResolution { get { return s_Current; } }

        // Host side: the display's modes and the current one.
        public static void SetModes(Resolution[] modes, Resolution current, bool fullScreen)
        {
            s_Modes = (Resolution[])modes.Clone();
            s_Current = current;
            Screen.fullScreen = fullScreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            int rate = preferredRefreshRate > 0 ? preferredRefreshRate : s_Current.refreshRate;
            s_Current = new Resolution { width = width, height = height, refreshRate = rate };
            fullScreen = fullscreen;
            Console.WriteLine("screen: " + s_Current + " fullscreen=" + fullscreen);
        }
    }

    public enum EventType { Repaint = 7 }

    // The GUI event OnGUI is called for: the stand-in calls it once a frame, to repaint.
    public class Event
    {
        public EventType type { get; private set; }
        public static Event current { get; } = new Event { type = EventType.Repaint };
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }

        // Host side: this frame's draws, in order.
        public static List<string> draws = new List<string>();

        public static void DrawTexture(Rect position, Texture image)
        {
            // Nothing is drawn and the image is ignored, and the call only appends a line
            // describing the rectangle, alpha and depth to draws.
            draws.Add("DrawTexture " + Format(position) + " alpha=" + color.a.ToString("0.00", CultureInfo.InvariantCulture) + " depth=" + depth);
        }

        public static void Label(Rect position, string text)
        {
            // Nothing is drawn, and only the text is recorded, not the position.
            draws.Add("Label " + text);
        }

        static string Format(Rect r)
        {
            var c = CultureInfo.InvariantCulture;
            return "(" + r.x.ToString("0.##", c) + ", " + r.y.ToString("0.##", c) + ", " + r.width.ToString("0.##", c) + ", " + r.height.ToString("0.##", c) + ")";
        }

        internal static void Reset()
        {
            draws.Clear();
            color = Color.white;
            depth = 0;
        }
    }
}
