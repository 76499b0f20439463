// Stand-in for Unity's Resources and its asset types (TextAsset, Texture, Texture2D,
// RenderTexture, AudioClip): Resources.Load(path) reads Resources/<path>.<ext> from the build
// output; a .prefab is a text view (one node a line: path (in quotes if it holds a space),
// component types, tag=TAG, !inactive).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        static readonly string[] sExtensions = { ".xml", ".txt", ".bytes", ".prefab", ".png", ".jpg", ".ogg", ".rendertexture" };

        internal static void ClearCache() { sCache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            foreach (string ext in sExtensions)
            {
                string file = Path.Combine(Engine.ContentPath, "Assets", "Resources", path + ext);
                if (!File.Exists(file)) continue;
                Object asset;
                if (!sCache.TryGetValue(file, out asset) || asset == null)
                {
                    asset = LoadFile(file, ext, path);
                    sCache[file] = asset;
                }
                if (type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        static Object LoadFile(string file, string ext, string path)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (ext)
            {
                case ".prefab":
                    return ViewBuilder.Build(File.ReadAllText(file), name);
                case ".png":
                case ".jpg":
                    // No image is decoded in this stub: width and height stay 0, whereas a
                    // Texture2D that Unity loads has the image's size and pixels.
                    return new Texture2D(0, 0) { name = name, mResourcePath = path };
                case ".rendertexture":
                    return new RenderTexture(0, 0, 0) { name = name, mResourcePath = path };
                case ".ogg":
                    // length stays 0 in this stub; an AudioClip that Unity loads reports the
                    // clip's duration in seconds.
                    return new AudioClip { name = name };
                default:
                    return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
        }
    }

    /// <summary>Builds a GameObject tree from a text view.</summary>
    public static class ViewBuilder
    {
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        public static GameObject Build(string text, string rootName)
        {
            bool building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                GameObject root = new GameObject(rootName);
                foreach (string raw in text.Split('\n'))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    string quoted = null;
                    if (line.StartsWith("\""))
                    {
                        int end = line.IndexOf('"', 1);
                        quoted = line.Substring(1, end - 1);
                        line = "." + line.Substring(end + 1);
                    }
                    string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (quoted != null) parts[0] = quoted;
                    GameObject go = root;
                    if (parts[0] != ".")
                    {
                        foreach (string name in parts[0].Split('/'))
                        {
                            Transform child = go.transform.Find(name);
                            if (child == null)
                            {
                                child = new GameObject(name).transform;
                                child.mParent = go.transform;
                                go.transform.mChildren.Add(child);
                            }
                            go = child.gameObject;
                        }
                    }
                    for (int i = 1; i < parts.Length; i++)
                    {
                        if (parts[i] == "!inactive") { go.mActive = false; continue; }
                        if (parts[i].StartsWith("tag=")) { go.tag = parts[i].Substring(4); continue; }
                        Type t = FindType(parts[i]);
                        if (t == null) throw new InvalidOperationException("view " + rootName + ": no component type " + parts[i]);
                        if (go.GetComponent(t) == null || t == typeof(Transform)) go.AddComponent(t);
                    }
                }
                return root;
            }
            finally
            {
                Engine.BuildingAsset = building;
            }
        }

        public static Type FindType(string name)
        {
            Type t;
            if (sTypes.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type c in types)
                    if (c != null && c.Name == name && typeof(Component).IsAssignableFrom(c) && !c.IsAbstract) { t = c; break; }
                if (t != null) break;
            }
            sTypes[name] = t;
            return t;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] mBytes;
        internal TextAsset(byte[] bytes) { mBytes = bytes; }
        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(mBytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
    }

    public class Texture : Object
    {
        internal string mResourcePath;
        public int width, height;
        /// <summary>The Resources path this texture was loaded from (what the player's show prints).</summary>
        public string ResourcePath { get { return mResourcePath ?? name; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored in this stub; Unity's RenderTexture keeps it as its
        /// depth-buffer bit count.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class AudioClip : Object
    {
        public float length;
    }
}
