using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace AssetBundles
{
    /// <summary>
    /// Loads the game's asset bundles from Application.streamingAssetsPath, one bundle per name, and
    /// keeps each loaded bundle with a reference count. Bundles load synchronously
    /// (LoadLocalAssetBundleSync, LoadAssetSync) or asynchronously through the operations of this
    /// namespace (Initialize for the manifest, LoadAssetBundleAsync, LoadAssetAsync); once the
    /// manifest is known, a bundle's dependencies are loaded with it.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public static class AssetBundleManager
    {
        /// <summary>
        /// The bundle holding the asset "AssetBundleManifest".
        /// </summary>
        public static string ManifestBundleName = "AssetBundles";

        static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        static Dictionary<string, AssetBundleCreateRequest> m_LoadingRequests = new Dictionary<string, AssetBundleCreateRequest>();
        static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
        static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
        static List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation>();
        static Driver m_Driver;

        /// <summary>
        /// Set by AssetBundleLoadManifestOperation when the manifest has loaded.
        /// </summary>
        public static AssetBundleManifest AssetBundleManifestObject { get; set; }

        /// <summary>
        /// Starts loading the manifest; a coroutine may yield the returned operation.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize()
        {
            LoadBundleAsync(ManifestBundleName);
            AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(ManifestBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
            AddOperation(operation);
            return operation;
        }

        /// <summary>
        /// Starts loading a bundle and its dependencies; the operation is done when they are loaded
        /// or one of them has failed.
        /// </summary>
        public static AssetBundleLoadABOperation LoadAssetBundleAsync(string assetBundleName)
        {
            LoadAssetBundle(assetBundleName);
            AssetBundleLoadABOperation operation = new AssetBundleLoadABOperation(assetBundleName);
            AddOperation(operation);
            return operation;
        }

        /// <summary>
        /// Starts loading a bundle and then one asset of it.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type)
        {
            LoadAssetBundle(assetBundleName);
            AssetBundleLoadAssetOperationFull operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
            AddOperation(operation);
            return operation;
        }

        /// <summary>
        /// The bundle once it and all its dependencies are loaded, else null. error is set when the
        /// bundle or a dependency failed to load.
        /// </summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
            {
                return null;
            }
            LoadedAssetBundle bundle;
            if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                return null;
            }
            string[] dependencies;
            if (m_Dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                for (int i = 0; i < dependencies.Length; i++)
                {
                    if (m_DownloadingErrors.TryGetValue(dependencies[i], out error))
                    {
                        return null;
                    }
                    if (!m_LoadedAssetBundles.ContainsKey(dependencies[i]))
                    {
                        return null;
                    }
                }
            }
            return bundle;
        }

        /// <summary>
        /// Loads a bundle (and its dependencies, if the manifest is known) at once. A bundle that is
        /// already loaded gains a reference; one still loading asynchronously is completed.
        /// </summary>
        public static LoadedAssetBundle LoadLocalAssetBundleSync(string assetBundleName)
        {
            if (AssetBundleManifestObject != null)
            {
                string[] dependencies = AssetBundleManifestObject.GetAllDependencies(assetBundleName);
                m_Dependencies[assetBundleName] = dependencies;
                for (int i = 0; i < dependencies.Length; i++)
                {
                    LoadBundleSync(dependencies[i]);
                }
            }
            return LoadBundleSync(assetBundleName);
        }

        /// <summary>
        /// One asset of a bundle, loading the bundle at once if it is not loaded; null when the
        /// bundle cannot be loaded or has no such asset.
        /// </summary>
        public static Object LoadAssetSync(string assetBundleName, string assetName)
        {
            string error;
            LoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName, out error);
            if (bundle == null)
            {
                bundle = LoadLocalAssetBundleSync(assetBundleName);
            }
            if (bundle == null)
            {
                return null;
            }
            return bundle.m_AssetBundle.LoadAsset(assetName);
        }

        /// <summary>
        /// Drops one reference to the bundle and to each of its dependencies; a bundle left without
        /// references is unloaded (assets already taken from it stay).
        /// </summary>
        public static void UnloadAssetBundle(string assetBundleName)
        {
            UnloadBundle(assetBundleName);
            string[] dependencies;
            if (m_Dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                m_Dependencies.Remove(assetBundleName);
                for (int i = 0; i < dependencies.Length; i++)
                {
                    UnloadBundle(dependencies[i]);
                }
            }
        }

        static void LoadAssetBundle(string assetBundleName)
        {
            bool alreadyThere = LoadBundleAsync(assetBundleName);
            if (alreadyThere || AssetBundleManifestObject == null)
            {
                return;
            }
            string[] dependencies = AssetBundleManifestObject.GetAllDependencies(assetBundleName);
            m_Dependencies[assetBundleName] = dependencies;
            for (int i = 0; i < dependencies.Length; i++)
            {
                LoadBundleAsync(dependencies[i]);
            }
        }

        /// <summary>
        /// Returns true when the bundle was already loaded (it gains a reference) or loading.
        /// </summary>
        static bool LoadBundleAsync(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                bundle.m_ReferencedCount++;
                return true;
            }
            if (m_LoadingRequests.ContainsKey(assetBundleName))
            {
                return true;
            }
            m_DownloadingErrors.Remove(assetBundleName);
            m_LoadingRequests.Add(assetBundleName, AssetBundle.LoadFromFileAsync(BundlePath(assetBundleName)));
            EnsureDriver();
            return false;
        }

        static LoadedAssetBundle LoadBundleSync(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                bundle.m_ReferencedCount++;
                return bundle;
            }
            AssetBundleCreateRequest request;
            if (m_LoadingRequests.TryGetValue(assetBundleName, out request))
            {
                // Reading assetBundle completes the asynchronous load at once.
                m_LoadingRequests.Remove(assetBundleName);
                return FinishLoad(assetBundleName, request.assetBundle);
            }
            return FinishLoad(assetBundleName, AssetBundle.LoadFromFile(BundlePath(assetBundleName)));
        }

        static LoadedAssetBundle FinishLoad(string assetBundleName, AssetBundle assetBundle)
        {
            if (assetBundle == null)
            {
                m_DownloadingErrors[assetBundleName] = string.Format("Failed loading bundle {0} from {1}", assetBundleName, BundlePath(assetBundleName));
                return null;
            }
            m_DownloadingErrors.Remove(assetBundleName);
            LoadedAssetBundle bundle = new LoadedAssetBundle(assetBundle);
            m_LoadedAssetBundles.Add(assetBundleName, bundle);
            return bundle;
        }

        static void UnloadBundle(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                return;
            }
            if (--bundle.m_ReferencedCount == 0)
            {
                bundle.m_AssetBundle.Unload(false);
                m_LoadedAssetBundles.Remove(assetBundleName);
            }
        }

        static string BundlePath(string assetBundleName)
        {
            return string.Format("{0}/{1}", Application.streamingAssetsPath, assetBundleName);
        }

        static void AddOperation(AssetBundleLoadOperation operation)
        {
            m_InProgressOperations.Add(operation);
            EnsureDriver();
        }

        static void EnsureDriver()
        {
            if (m_Driver == null)
            {
                GameObject go = new GameObject("AssetBundleManager");
                m_Driver = go.AddComponent<Driver>();
            }
        }

        /// <summary>
        /// Once a frame: finished bundle loads become loaded bundles (or errors), then every
        /// operation in progress is updated until it needs no more updates.
        /// </summary>
        static void Update()
        {
            List<string> finished = new List<string>();
            foreach (KeyValuePair<string, AssetBundleCreateRequest> loading in m_LoadingRequests)
            {
                if (loading.Value.isDone)
                {
                    finished.Add(loading.Key);
                }
            }
            for (int i = 0; i < finished.Count; i++)
            {
                AssetBundleCreateRequest request = m_LoadingRequests[finished[i]];
                m_LoadingRequests.Remove(finished[i]);
                FinishLoad(finished[i], request.assetBundle);
            }

            for (int i = 0; i < m_InProgressOperations.Count;)
            {
                AssetBundleLoadOperation operation = m_InProgressOperations[i];
                if (!operation.Update() || operation.IsDone())
                {
                    m_InProgressOperations.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        // Unity sends Update only to components, so this hidden one runs the manager's frame work.
        sealed class Driver : MonoBehaviour
        {
            void Update()
            {
                AssetBundleManager.Update();
            }
        }
    }
}
