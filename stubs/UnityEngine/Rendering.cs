// Stand-in for Unity's rendering types (Camera, Sprite, Texture, Texture2D, Material, Renderer, SpriteRenderer,
// TextMesh, ParticleSystem). There is no art and nothing is drawn: assets are named placeholders, and components
// keep the values the game writes so the host can read them back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // Unity's main camera: the first enabled camera whose GameObject is tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var cam in Engine.All<Camera>())
                    if (cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) => this.name = name;
    }

    public class Texture : Object
    {
        public Texture() { }
        public Texture(string name) => this.name = name;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(string name) : base(name) { }
    }

    // Keeps every shader property written to it. `color` is "_Color" and `mainTextureOffset` is the offset of
    // "_MainTex", as in Unity.
    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(string name) => this.name = name;

        // A copy with the same properties (what Renderer.material hands out).
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source._colors) _colors[p.Key] = p.Value;
            foreach (var p in source._textures) _textures[p.Key] = p.Value;
            foreach (var p in source._offsets) _offsets[p.Key] = p.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        public void SetColor(string name, Color value) => _colors[name] = value;
        public void SetTexture(string name, Texture value) => _textures[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => _offsets[name] = value;

        // Read-back for the host and tests.
        public Color GetColor(string name) => _colors.TryGetValue(name, out var c) ? c : Color.white;
        public Texture GetTexture(string name) => _textures.TryGetValue(name, out var t) ? t : null;
        public Vector2 GetTextureOffset(string name) => _offsets.TryGetValue(name, out var o) ? o : Vector2.zero;
    }

    public class Renderer : Component
    {
        Material _sharedMaterial;
        [NonSerialized] Material _material;

        public int sortingOrder { get; set; }

        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (_material == null)
                    _material = _sharedMaterial != null ? new Material(_sharedMaterial) { name = _sharedMaterial.name + " (Instance)" }
                                                        : new Material("Default-Material (Instance)");
                return _material;
            }
            set { _sharedMaterial = value; _material = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public sealed class ParticleSystem : Component { }
}

// Imported by some game files; nothing in them is used.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
