// Headless Unity engine stand-in: AssetBundle, TextAsset and Resources. A bundle from the server stand-in is
// UTF-8 JSON: {"name":..,"scenes":["Assets/Scenes/X.unity"],"assets":{"Physics.txt":"<text>"}}.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text { get { return m_Text; } }
        /// <summary>
        /// This gives the UTF-8 encoding of text, while Unity gives the asset's stored bytes as
        /// they are, which can differ from text for binary or non-UTF-8 files.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_Text); } }
        public override string ToString() { return m_Text; }
    }

    public class AssetBundle : Object
    {
        readonly List<string> m_Scenes = new List<string>();
        readonly Dictionary<string, string> m_Assets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        public bool isStreamedSceneAssetBundle { get { return m_Scenes.Count > 0; } }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle b = new AssetBundle();
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(binary))
                {
                    JsonElement root = doc.RootElement;
                    JsonElement e;
                    if (root.TryGetProperty("name", out e)) b.name = e.GetString();
                    if (root.TryGetProperty("scenes", out e))
                        foreach (JsonElement s in e.EnumerateArray()) b.m_Scenes.Add(s.GetString());
                    if (root.TryGetProperty("assets", out e))
                        foreach (JsonProperty p in e.EnumerateObject()) b.m_Assets[p.Name] = p.Value.GetString();
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is InvalidOperationException || ex is ArgumentException)
            {
                Debug.LogError("Failed to read data for the AssetBundle.");
                return null;
            }
            s_Loaded.Add(b);
            return b;
        }

        /// <summary>
        /// The crc is ignored here, while Unity checks the bundle against a nonzero crc and fails
        /// the load when they differ.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) { return LoadFromMemory(binary); }

        public string[] GetAllScenePaths() { return m_Scenes.ToArray(); }

        public string[] GetAllAssetNames() { return new List<string>(m_Assets.Keys).ToArray(); }

        public bool Contains(string name) { return m_Assets.ContainsKey(name); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(TextAsset)); }

        public Object LoadAsset(string name, Type type)
        {
            string text;
            if (!m_Assets.TryGetValue(name, out text)) return null;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset(text) { name = name };
        }

        /// <summary>
        /// The flag is ignored, so TextAssets already handed out stay usable, whereas Unity with
        /// true destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(this);
            m_Destroyed = true;
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in s_Loaded.ToArray()) b.Unload(unloadAllObjects);
        }
    }

    /// <summary>
    /// Resources: what a scene start registers under a path (stand-in; Unity's come from the project's
    /// Resources folders). Anything not registered loads as null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static void Register(string path, Object asset) { s_Assets[path] = asset; }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            if (!s_Assets.TryGetValue(path, out o)) return null;
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (KeyValuePair<string, Object> p in s_Assets)
                if ((p.Key == path || p.Key.StartsWith(path.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase)) && p.Value is T) list.Add((T)p.Value);
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // This completes at once, while in Unity the returned operation finishes on a later
            // frame.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
