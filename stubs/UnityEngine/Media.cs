// Stand-in for the Unity engine's audio, particles and rendering. It plays and draws nothing: sources
// remember what they play and for how long, materials remember their values, and cameras hand
// OnRenderImage a source and a target texture.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        /// <summary>A blank clip of the given length, for the host's placeholders.</summary>
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        bool playing;
        float startedAt;
        public AudioClip lastOneShot;
        internal float oneShotAt;

        public bool isPlaying => playing && clip != null && (loop || Sounding(clip, startedAt));

        internal bool Sounding(AudioClip sound, float since) => (Time.realtimeSinceStartup - since) * Mathf.Abs(pitch) < sound.length;

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip oneShot)
        {
            lastOneShot = oneShot;
            oneShotAt = Time.realtimeSinceStartup;
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>The material of the last Blit into this texture, and its frame.</summary>
        public Material drawnWith;
        public int drawnAt;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is ignored and the sprite is always named "sprite", unlike Unity,
        /// which keeps the given pivot on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = "sprite" };
    }

    public class Material : Object
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Texture mainTexture;
        public bool enableInstancing;

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            enableInstancing = source.enableInstancing;
            values = new Dictionary<string, object>(source.values);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetFloat(string property, float value) => values[property] = value;
        public void SetVector(string property, Vector4 value) => values[property] = value;
        public void SetColor(string property, Color value) => values[property] = value;
        public float GetFloat(string property) => values.TryGetValue(property, out object v) ? (float)v : 0f;
        public Vector4 GetVector(string property) => values.TryGetValue(property, out object v) ? (Vector4)v : Vector4.zero;
        public Color GetColor(string property) => values.TryGetValue(property, out object v) ? (Color)v : Color.white;
    }

    public class MaterialPropertyBlock
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
    }

    public class Renderer : Component
    {
        internal Material ownMaterial;
        public Material sharedMaterial;
        public bool enabled = true;

        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get => ownMaterial ??= sharedMaterial == null ? null : new Material(sharedMaterial);
            set => ownMaterial = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
        public MaterialPropertyBlock propertyBlock;

        /// <summary>
        /// Keeps the block object itself, so later changes to it show through without calling this
        /// again, unlike Unity, which copies the block's values when they are set.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) => propertyBlock = properties;
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing and never reads source: it only records the material and the frame on
        /// dest, unlike Unity, which renders source through the material into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            dest.drawnWith = mat;
            dest.drawnAt = Time.frameCount;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        internal RenderTexture source;

        /// <summary>
        /// Takes the first active object with an enabled camera and checks no tag, unlike Unity,
        /// which returns only an enabled camera tagged "MainCamera".
        /// </summary>
        public static Camera main => Engine.objects.Find(go => go.activeInHierarchy && go.GetComponent<Camera>() && go.GetComponent<Camera>().enabled)?.GetComponent<Camera>();

        /// <summary>An orthographic view centred on the camera; z is the distance along its forward axis.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return transform.position + transform.right * ((position.x - Screen.width / 2f) * unitsPerPixel) + transform.up * ((position.y - Screen.height / 2f) * unitsPerPixel) + transform.forward * position.z;
        }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        /// <summary>The sprite's rectangle in its texture, as fractions: (xMin, yMin, xMax, yMax).</summary>
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            Rect r = sprite.rect;
            return new Vector4(r.xMin / sprite.texture.width, r.yMin / sprite.texture.height, r.xMax / sprite.texture.width, r.yMax / sprite.texture.height);
        }
    }
}
