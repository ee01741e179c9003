// Stand-in for Unity's rendering types: Renderer, SpriteRenderer, Material, Sprite, textures, ParticleSystem, Gizmos (headless: state only, no pixels drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// textureFormat and mipChain are ignored here; in Unity they set the pixel format and
        /// whether mipmaps are made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // Copies a block of the active render target (or the screen) here; headless, the pixels stay blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int srcW = RenderTexture.active != null ? RenderTexture.active.width : Screen.width;
            int srcH = RenderTexture.active != null ? RenderTexture.active.height : Screen.height;
            if (source.x < 0 || source.y < 0 || source.x + source.width > srcW || source.y + source.height > srcH
                || destX < 0 || destY < 0 || destX + source.width > width || destY + source.height > height)
            {
                Debug.LogError("Trying to read pixels out of bounds");
            }
        }

        /// <summary>
        /// Does nothing here; in Unity it uploads changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        static RenderTexture()
        {
            EngineLoop.ResetAll += () => active = null;
        }

        /// <summary>
        /// depth is ignored here; in Unity it sets the depth buffer's bit count.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // The pivot in pixels from the rect's bottom-left corner.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                name = "",
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
            };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        internal Material() { name = "Default-Material"; }

        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
    }

    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] bool ownsMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // This renderer's own copy of its material, made on first use, as in Unity.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material();
                    ownsMaterial = true;
                }
                return shared;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }

        // Plays this system and, by default, the particle systems below it; it stays playing until Stop.
        public void Play(bool withChildren = true) { Set(true, withChildren); }

        public void Stop(bool withChildren = true) { Set(false, withChildren); }

        void Set(bool on, bool withChildren)
        {
            if (!withChildren)
            {
                playing = on;
                return;
            }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = on;
        }
    }

    public sealed class Gizmos
    {
        // Editor-only drawing: nothing in the stand-in.
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
