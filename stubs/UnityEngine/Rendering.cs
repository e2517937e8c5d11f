// Stand-in for Unity's renderers (Renderer, SpriteRenderer, MeshRenderer, TrailRenderer, TextMesh) and materials
// (Material, Shader): not the real engine. Nothing is drawn; they hold the values the game sets. A renderer is
// "visible" while its bounds overlap the view of an enabled orthographic camera that renders its layer;
// Renderer.UpdateVisibility (once a frame) sends OnBecameVisible / OnBecameInvisible when that changes.
// Renderer derives from Behaviour here (Component in Unity) so that it hears OnDisable.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        private static HashSet<Renderer> _visible = new HashSet<Renderer>();

        private Material _material;

        public int sortingOrder;
        public string sortingLayerName = "Default";

        public bool isVisible { get { return _visible.Contains(this); } }

        /// <summary>A unit box at the transform's position; SpriteRenderer uses its sprite.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        /// <summary>As in Unity, this renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material(Shader.Find("Sprites/Default"));
                    _material.m_Owner = this;
                }
                else if (_material.m_Owner != this)
                {
                    _material = new Material(_material);
                    _material.m_Owner = this;
                }
                return _material;
            }
            set { _material = value; }
        }

        internal virtual bool HasShape { get { return true; } }

        internal static void UpdateVisibility()
        {
            Camera[] cameras = Object.FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled && c.orthographic).ToArray();
            foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
            {
                if (!r.isActiveAndEnabled) continue;
                bool visible = r.HasShape && cameras.Any(c => c.Sees(r));
                if (visible == r.isVisible) continue;
                if (visible) _visible.Add(r);
                else _visible.Remove(r);
                r.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static void ResetStatics()
        {
            _visible = new HashSet<Renderer>();
        }

        /// <summary>An inactive or disabled renderer is seen by no camera; it is told so only while its GameObject stays active.</summary>
        private void OnDisable()
        {
            if (_visible.Remove(this) && gameObject.m_NotifiedActive)
            {
                gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's bounds scaled by the transform (no rotation), at its position; empty without a sprite.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                Vector3 center = transform.position + Vector3.Scale(b.center, s);
                Vector3 size = Vector3.Scale(b.size, s);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
            }
        }

        internal override bool HasShape { get { return sprite != null; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
    }

    /// <summary>Declared for a field of GiftPanelController; nothing uses it.</summary>
    public class TextMesh : Component
    {
    }

    public class Shader : Object
    {
        private Shader()
        {
        }

        /// <summary>A shader of that name (any name is found: none are real).</summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();

        /// <summary>The renderer whose own copy this is (see Renderer.material).</summary>
        internal Renderer m_Owner;

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
            _colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _vectors = new Dictionary<string, Vector4>(source._vectors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value) { _colors[name] = value; }
        public Color GetColor(string name) { Color c; return _colors.TryGetValue(name, out c) ? c : Color.clear; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { float f; return _floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetVector(string name, Vector4 value) { _vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return _vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
    }
}
