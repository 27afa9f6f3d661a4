// Stand-in for Unity's assets, Resources and asset bundles, read from the project's data folder
// (written for this project from Unity's public API; not Unity's code).
//
// Resources.Load: text files dataPath/Resources/<path>.(json|txt|bytes) give a TextAsset (null when absent);
// GameObject / Sprite / Texture2D / AudioClip are not on disk and load as blank placeholders named after the
// last path segment (never null), a prefab built from its layout where one ships (see Layouts). An asset bundle is a folder streamingAssetsPath/<bundle>/ whose files are
// its assets (asset name = file name without extension).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public string text
        {
            // A byte order mark stays in the text here as U+FEFF, whereas Unity's TextAsset.text
            // detects the encoding from it and drops it.
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        private readonly int m_StartFrame = Time.frameCount;

        // Done from the frame after the one it was started in.
        public bool isDone
        {
            get { return Time.frameCount > m_StartFrame; }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private readonly Object m_Asset;

        internal AssetBundleRequest(Object asset)
        {
            m_Asset = asset;
        }

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            m_Bundle = bundle;
        }

        public AssetBundle assetBundle
        {
            get { return m_Bundle; }
        }
    }

    // Shared by Resources and AssetBundle: what a load of a given type gives when no file backs it.
    internal static class AssetFactory
    {
        internal static bool IsPlaceholderType(Type type)
        {
            return type == typeof(GameObject) || type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture)
                || type == typeof(AudioClip) || (typeof(Component).IsAssignableFrom(type) && type != typeof(Component));
        }

        // One placeholder per key and type, named after the asset; Load<SomeComponent> gives that
        // component on the placeholder prefab.
        internal static Object Placeholder(Type type, string key, string name, Dictionary<string, Object> cache)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                var prefab = (GameObject)Placeholder(typeof(GameObject), key, name, cache);
                return prefab.GetComponent(type);
            }
            var cacheKey = type.FullName + ":" + key;
            Object asset;
            if (cache.TryGetValue(cacheKey, out asset) && !Object.IsNull(asset))
            {
                return asset;
            }
            if (type == typeof(Sprite))
            {
                asset = new Sprite { name = name };
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                asset = new Texture2D { name = name };
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip { name = name };
            }
            else
            {
                asset = Placeholders.NewPrefab(name);
                Layouts.Apply((GameObject)asset);
            }
            cache[cacheKey] = asset;
            return asset;
        }

        internal static TextAsset ReadText(string file, string name)
        {
            return new TextAsset(name, File.ReadAllBytes(file));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Unity also imports .xml, .csv, .yaml and other extensions as TextAsset, but only these
        /// three are searched here, so such a file gives a GameObject placeholder for Load(path)
        /// and null for Load&lt;TextAsset&gt;(path).
        /// </summary>
        private static readonly string[] TextExtensions = { ".json", ".txt", ".bytes" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        private static Object Load(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                Object text;
                if (cache.TryGetValue("text:" + path, out text))
                {
                    return text;
                }
                foreach (var ext in TextExtensions)
                {
                    var file = Path.Combine(Application.dataPath, "Resources", path + ext);
                    if (File.Exists(file))
                    {
                        text = AssetFactory.ReadText(file, name);
                        cache["text:" + path] = text;
                        return text;
                    }
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
                type = typeof(GameObject);
            }
            return AssetFactory.IsPlaceholderType(type) ? AssetFactory.Placeholder(type, path, name, cache) : null;
        }

        internal static void Clear()
        {
            cache.Clear();
        }
    }

    public class AssetBundle : Object
    {
        private static readonly HashSet<string> loadedFolders = new HashSet<string>();

        private string m_Folder;
        private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        // null when the folder is absent, or (as Unity) when that bundle is already loaded.
        public static AssetBundle LoadFromFile(string path)
        {
            var folder = Path.GetFullPath(path).TrimEnd('/', '\\');
            if (!Directory.Exists(folder))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (!loadedFolders.Add(folder))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { m_Folder = folder };
            bundle.name = Path.GetFileName(folder);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        // A file of the bundle gives a TextAsset (the manifest for AssetBundleManifest); with no file,
        // GameObject / Sprite / Texture / AudioClip (and an untyped load) give a placeholder.
        public Object LoadAsset(string name, Type type)
        {
            if (destroyed)
            {
                return null;
            }
            var assetName = Path.GetFileNameWithoutExtension(name);
            var file = FindFile(assetName);
            if (type == typeof(AssetBundleManifest) || (type == typeof(Object) && file != null && assetName == "AssetBundleManifest"))
            {
                return file == null ? null : Cached("manifest:" + assetName, () => AssetBundleManifest.Parse(File.ReadAllText(file), assetName));
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                if (file != null)
                {
                    return Cached("text:" + assetName, () => AssetFactory.ReadText(file, assetName));
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
                type = typeof(GameObject);
            }
            return AssetFactory.IsPlaceholderType(type) ? AssetFactory.Placeholder(type, assetName, assetName, m_Assets) : null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return new AssetBundleRequest(LoadAsset(name, typeof(T)));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(LoadAsset(name, type));
        }

        // unloadAllLoadedObjects: the assets loaded from the bundle are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (var asset in m_Assets.Values)
                {
                    Object.DestroyImmediate(asset);
                }
            }
            m_Assets.Clear();
            loadedFolders.Remove(m_Folder);
            destroyed = true;
        }

        private string FindFile(string assetName)
        {
            foreach (var file in Directory.GetFiles(m_Folder))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), assetName, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }

        private Object Cached(string key, Func<Object> load)
        {
            Object asset;
            if (!m_Assets.TryGetValue(key, out asset))
            {
                asset = load();
                m_Assets[key] = asset;
            }
            return asset;
        }

        internal static void Clear()
        {
            loadedFolders.Clear();
        }
    }

    // Read from the bundle file AssetBundleManifest.json: {"bundles": {"<name>": ["<dependency>", ...], ...}}.
    public class AssetBundleManifest : Object
    {
        private readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
        private readonly List<string> m_Bundles = new List<string>();

        internal static AssetBundleManifest Parse(string json, string name)
        {
            var manifest = new AssetBundleManifest { name = name };
            var bundles = JObject.Parse(json)["bundles"] as JObject;
            if (bundles != null)
            {
                foreach (var p in bundles.Properties())
                {
                    manifest.m_Bundles.Add(p.Name);
                    manifest.m_Dependencies[p.Name] = p.Value.ToObject<string[]>() ?? new string[0];
                }
            }
            return manifest;
        }

        public string[] GetAllAssetBundles()
        {
            return m_Bundles.ToArray();
        }

        public string[] GetDirectDependencies(string assetBundleName)
        {
            string[] deps;
            return m_Dependencies.TryGetValue(assetBundleName, out deps) ? (string[])deps.Clone() : new string[0];
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            var result = new List<string>();
            Collect(assetBundleName, result);
            result.Remove(assetBundleName);
            return result.ToArray();
        }

        private void Collect(string bundle, List<string> result)
        {
            string[] deps;
            if (!m_Dependencies.TryGetValue(bundle, out deps))
            {
                return;
            }
            foreach (var d in deps)
            {
                if (!result.Contains(d))
                {
                    result.Add(d);
                    Collect(d, result);
                }
            }
        }
    }
}
