using UnityEngine;
using XLua;

namespace AssetBundles
{
    /// <summary>
    /// Waits for its bundle (and the bundle's dependencies), then loads the asset from it
    /// asynchronously. A failed bundle load ends the operation with m_DownloadingError set.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected System.Type m_Type;
        protected string m_DownloadingError;
        protected AssetBundleRequest m_Request = null;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        public override T GetAsset<T>()
        {
            if (m_Request != null && m_Request.isDone)
            {
                return m_Request.asset as T;
            }
            return null;
        }

        /// <summary>
        /// Starts the asset request once the bundle is there. Returns true while more updates are
        /// needed: until the request has finished, or the bundle has failed.
        /// </summary>
        public override bool Update()
        {
            if (m_Request == null && m_DownloadingError == null)
            {
                LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
                if (bundle != null)
                {
                    m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
                }
            }
            if (m_DownloadingError != null)
            {
                return false;
            }
            return m_Request == null || !m_Request.isDone;
        }

        public override bool IsDone()
        {
            if (m_Request == null && m_DownloadingError != null)
            {
                Debug.LogError(m_DownloadingError);
                return true;
            }
            return m_Request != null && m_Request.isDone;
        }
    }
}
