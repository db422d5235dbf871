// Stands in for UnityEngine's rendering, audio, particle, animator, input and asset types, UnityEngine.Audio, UnityEngine.Analytics and the namespaces UnityEngine.Serialization and UnityEngine.SocialPlatforms: inert objects that keep what is set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32, RGB24, RGBA32, DXT1 }

    /// <summary>A texture: a size and nothing to draw.</summary>
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>
    /// A texture whose pixels are kept in memory, row 0 at the bottom as in Unity; GetPixel wraps
    /// (Unity's default Repeat mode) and SetPixel outside the texture does nothing. LoadImage takes
    /// the size of a PNG or JPEG but not its pixels (they become clear); EncodeToPNG writes the kept
    /// pixels as a real RGBA PNG.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        private Color[] pixels;

        /// <summary>A blank 0x0 texture, for the engine's placeholders.</summary>
        public Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                Pixels()[y * width + x] = color;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (width <= 0 || height <= 0)
            {
                return default(Color);
            }
            x = ((x % width) + width) % width;
            y = ((y % height) + height) % height;
            return Pixels()[y * width + x];
        }

        public void Apply() { }

        /// <summary>Takes the size of PNG or JPEG data and returns true; other data leaves the texture as it is and returns false.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageSize(data, out w, out h))
            {
                return false;
            }
            width = w;
            height = h;
            pixels = null;
            return true;
        }

        /// <summary>A PNG (8-bit RGBA) of the texture's pixels; a 0-sized texture gives a 1x1 clear PNG.</summary>
        public byte[] EncodeToPNG()
        {
            int w = Math.Max(width, 1), h = Math.Max(height, 1);
            Color[] source = width > 0 && height > 0 ? Pixels() : null;
            var raw = new byte[(w * 4 + 1) * h];
            for (int row = 0; row < h; row++)
            {
                int y = h - 1 - row; // PNG rows run from the top
                for (int x = 0; x < w; x++)
                {
                    Color c = source == null ? default(Color) : source[y * w + x];
                    int o = row * (w * 4 + 1) + 1 + x * 4;
                    raw[o] = ToByte(c.r);
                    raw[o + 1] = ToByte(c.g);
                    raw[o + 2] = ToByte(c.b);
                    raw[o + 3] = ToByte(c.a);
                }
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            var header = new byte[13];
            WriteBigEndian(header, 0, w);
            WriteBigEndian(header, 4, h);
            header[8] = 8; // bit depth
            header[9] = 6; // colour type RGBA
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private Color[] Pixels()
        {
            int count = Math.Max(width, 0) * Math.Max(height, 0);
            if (pixels == null || pixels.Length != count)
            {
                pixels = new Color[count];
            }
            return pixels;
        }

        private static byte ToByte(float v) { return (byte)(Math.Clamp(v, 0f, 1f) * 255f + 0.5f); }

        private static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null)
            {
                return false;
            }
            if (d.Length >= 24 && d[0] == 137 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G' && Encoding.ASCII.GetString(d, 12, 4) == "IHDR")
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            // JPEG: walk the segments to the first start-of-frame marker, which holds the size.
            int i = 2;
            while (i + 8 < d.Length && d[i] == 0xFF)
            {
                int marker = d[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + ((d[i + 2] << 8) | d[i + 3]);
            }
            return false;
        }

        private static void WriteBigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            var length = new byte[4];
            WriteBigEndian(length, 0, data.Length);
            s.Write(length, 0, 4);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typeBytes)
            {
                crc = Crc(crc, b);
            }
            foreach (byte b in data)
            {
                crc = Crc(crc, b);
            }
            var tail = new byte[4];
            WriteBigEndian(tail, 0, (int)(crc ^ 0xFFFFFFFF));
            s.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
            {
                crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }

    /// <summary>A region of a texture. A placeholder sprite (no texture given) gets a blank texture of its rect's size on first read.</summary>
    public sealed class Sprite : Object
    {
        private Texture2D source;

        public Texture2D texture
        {
            get
            {
                if (source == null)
                {
                    source = new Texture2D((int)rect.width, (int)rect.height) { name = name };
                }
                return source;
            }
        }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { source = texture, rect = rect };
        }
    }

    /// <summary>Sound data that is never loaded. length is 0 for a placeholder; its setter is not Unity's, so that the start may give a clip a length.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
    }

    /// <summary>A material: its texture, offset and colour properties are kept; color is the "_Color" property.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        /// <summary>The renderer whose own copy this is (see Renderer.material).</summary>
        [NonSerialized]
        internal Renderer instanceOwner;

        /// <summary>A blank material, for the engine's placeholders.</summary>
        public Material() { }

        /// <summary>A copy of source with the same name and properties.</summary>
        public Material(Material source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            name = source.name;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : default(Vector4); }
    }

    public sealed class Font : Object { }

    /// <summary>Text data; bytes are its UTF-8 encoding.</summary>
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text ?? ""; }

        public string text { get; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
        public override string ToString() { return text; }
    }

    /// <summary>
    /// Draws nothing. It has one material slot, filled with a blank material on first read. Reading
    /// material puts a copy of the slot's material, named "X (Instance)", in the slot unless the
    /// slot already holds this renderer's own copy, as Unity does, so that changes to it stay with
    /// this renderer (a clone of the renderer makes its own copy on its first read).
    /// </summary>
    public class Renderer : Component
    {
        private Material[] slots;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get { return Slots()[0]; } set { Slots()[0] = value; } }

        /// <summary>A copy of the slots, never null or empty.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])Slots().Clone(); }
            set { slots = value == null ? null : (Material[])value.Clone(); }
        }

        public Material material
        {
            get
            {
                Material current = Slots()[0];
                if (current == null || current.instanceOwner != this)
                {
                    Material copy = current == null ? new Material() : new Material(current);
                    copy.name = (current == null ? "Default-Material" : current.name) + " (Instance)";
                    copy.instanceOwner = this;
                    Slots()[0] = copy;
                }
                return Slots()[0];
            }
            set
            {
                if (value != null)
                {
                    value.instanceOwner = this;
                }
                Slots()[0] = value;
            }
        }

        private Material[] Slots()
        {
            if (slots == null || slots.Length == 0)
            {
                slots = new[] { new Material { name = "Default-Material" } };
            }
            return slots;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    /// <summary>A hit area; nothing collides. enabled is the collider's own, as in Unity (a collider is not a Behaviour).</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Plays nothing. It counts as playing from Play, PlayDelayed or PlayScheduled until Stop or
    /// Pause, or, when it does not loop, until its delay plus its clip's length have passed in game
    /// time (Time.time); it never plays without a clip. PlayScheduled takes a time on the Time.time
    /// clock (Unity's is the audio clock): a time already past plays at once. PlayOneShot leaves
    /// isPlaying as it is.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private float endTime;
        private float level = 1f;

        public AudioClip clip { get; set; }

        /// <summary>Clamped to 0..1 as in Unity.</summary>
        public float volume { get { return level; } set { level = Math.Clamp(value, 0f, 1f); } }

        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time <= endTime); } }

        public void Play() { Begin(0f); }
        public void PlayDelayed(float delay) { Begin(Math.Max(delay, 0f)); }
        public void PlayScheduled(double time) { Begin(Math.Max((float)time - Time.time, 0f)); }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }

        private void Begin(float delay)
        {
            playing = true;
            endTime = Time.time + delay + (clip == null ? 0f : clip.length);
        }
    }

    /// <summary>Emits nothing. Its main module is a view on the system, as in Unity, so a copy of it writes through.</summary>
    public sealed class ParticleSystem : Component
    {
        private float durationSeconds = 5f;

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { }
        public void Stop() { }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            /// <summary>Seconds; 5 by default, as in Unity.</summary>
            public float duration
            {
                get { return system == null ? 5f : system.durationSeconds; }
                set { if (system != null) { system.durationSeconds = value; } }
            }
        }
    }

    /// <summary>Animates nothing; the parameters set on it are kept, and a trigger stays set.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void Play(string stateName) { }
    }

    /// <summary>
    /// A camera looking straight down on the XZ plane, where the game's pitch lies (its rotation is
    /// not read): world x runs right on the screen and world z up it, the camera's position at the
    /// screen's centre, Screen.height / (2 * orthographicSize) pixels to a world unit (72 with the
    /// default size 5 and a 720-pixel screen); a screen point's z is the camera's height above the
    /// world point. ScreenToWorldPoint is the inverse.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first active and enabled camera on an object tagged "MainCamera", else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.isActiveAndEnabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float scale = PixelsPerUnit();
            return new Vector3((position.x - eye.x) * scale + Screen.width / 2f, (position.z - eye.z) * scale + Screen.height / 2f, eye.y - position.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float scale = PixelsPerUnit();
            return new Vector3((position.x - Screen.width / 2f) / scale + eye.x, eye.y - position.z, (position.y - Screen.height / 2f) / scale + eye.z);
        }

        private float PixelsPerUnit() { return Screen.height / (2f * orthographicSize); }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
    }

    /// <summary>
    /// No device: nothing is pressed, no touch, the mouse at (0,0). The start or a test may press a
    /// key with PressKey (not Unity's): a key pressed between frames is down through the whole next
    /// frame (GetKeyDown and GetKey) and up in the frame after it (GetKeyUp). Mouse button n is the
    /// key Mouse0 + n.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        /// <summary>The fingers on the screen: the device stand-in (EasyTouch) keeps the count.</summary>
        public static int touchCount { get { return HedgehogTeam.EasyTouch.EasyTouch.GetTouchCount(); } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        /// <summary>Not Unity's: presses the key for the next frame.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }

        /// <summary>Not Unity's: the player loop calls this at the end of every frame.</summary>
        internal static void EndFrame()
        {
            released.Clear();
            released.UnionWith(down);
            down.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

    public enum Space { World, Self }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer group that an AudioSource may output to; it mixes nothing.</summary>
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    /// <summary>Unity Analytics: events go nowhere and nothing is logged.</summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) { return AnalyticsResult.Ok; }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>src imports this namespace and takes nothing from it; a using needs one type in it.</summary>
    internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>src imports this namespace and takes nothing from it; a using needs one type in it.</summary>
    internal static class NamespaceMarker { }
}
