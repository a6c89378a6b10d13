// Stand-in for Unity's assets: Texture2D, Sprite, AudioClip, TextAsset, and AssetBundle as a folder of files
// (texts and prefab files; the missing art comes back as blank placeholders of the asked name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height; this.format = format;
            m_Pixels = new Color[Math.Max(0, width * height)];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color(1, 1, 1, 1) * 0.804f; // Unity's new-texture grey
        }
        // the placeholder for missing art: 4x4 opaque white
        internal static Texture2D Placeholder(string name)
        {
            var t = new Texture2D(4, 4) { name = name };
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = Color.white;
            return t;
        }
        int Index(int x, int y) => Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1);
        public Color GetPixel(int x, int y) => width == 0 || height == 0 ? Color.clear : m_Pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        /// <summary>
        /// Does nothing here because the pixels live only in the managed array; in Unity, Apply
        /// uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        internal static Sprite Placeholder(string name) { var s = Create(Texture2D.Placeholder(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Every clip here reports a length of one second, whatever it was asked for; in Unity,
        /// length is the clip's real duration in seconds.
        /// </summary>
        public float length { get; private set; } = 1f;
        internal static AudioClip Placeholder(string name) => new AudioClip { name = name, length = 1f };
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }
        public string text
        {
            get
            {
                var b = m_Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle => m_Bundle;
    }
    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset; // as Unity: reading it early completes the load
    }

    // A bundle is the folder at its path (a missing folder gives a bundle of placeholders only).
    public sealed class AssetBundle : Object
    {
        internal readonly string m_Path;
        readonly Dictionary<(string, Type), Object> m_Cache = new Dictionary<(string, Type), Object>();
        AssetBundle(string path) { m_Path = path; name = Path.GetFileName(path.TrimEnd('/', '\\')); }

        /// <summary>
        /// Never fails here: any path, even a missing folder, yields a bundle. In Unity, a file
        /// that cannot be loaded leaves assetBundle null and logs an error.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { m_Bundle = new AssetBundle(path) };

        // the file named name (any case), with the first of the given extensions that exists
        internal string FindFile(string asset, params string[] exts)
        {
            if (!Directory.Exists(m_Path) || string.IsNullOrEmpty(asset)) return null;
            asset = Path.GetFileName(asset);
            var files = Directory.GetFiles(m_Path);
            foreach (var ext in exts)
            {
                var f = files.FirstOrDefault(x => Path.GetFileName(x) == asset + ext) ?? files.FirstOrDefault(x => string.Equals(Path.GetFileName(x), asset + ext, StringComparison.OrdinalIgnoreCase));
                if (f != null) return f;
            }
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed || name == null) return null;
            if (m_Cache.TryGetValue((name, type), out var o) && o != null) return o;
            o = Load(name, type);
            if (o != null) m_Cache[(name, type)] = o;
            return o;
        }
        Object Load(string asset, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = null;
                if (type != typeof(GameObject) && m_Cache.TryGetValue((asset, typeof(GameObject)), out var cached)) go = (GameObject)cached;
                else { var f = FindFile(asset, ".json"); if (f != null) go = PrefabLoader.Load(this, f); }
                if (go == null) return null;
                m_Cache[(asset, typeof(GameObject))] = go;
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                var f = FindFile(asset, ".json", ".txt", ".bytes", "");
                return f == null ? null : new TextAsset(File.ReadAllBytes(f), Path.GetFileName(asset));
            }
            if (type == typeof(Sprite)) return Sprite.Placeholder(asset);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Texture2D.Placeholder(asset);
            if (type == typeof(AudioClip)) return AudioClip.Placeholder(asset);
            if (type == typeof(Object)) return LoadAsset(asset, typeof(GameObject)) ?? LoadAsset(asset, typeof(TextAsset));
            return null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { m_Asset = LoadAsset(name, type) };
    }
}
