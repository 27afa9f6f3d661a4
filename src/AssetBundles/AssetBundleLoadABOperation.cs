/*
 * Polls AssetBundleManager for one named bundle until it is loaded or a loading error is reported.
 * Update and IsDone both call GetLoadedAssetBundle, which overwrites m_DownloadingError through
 * its out parameter on every call, so the field holds the result of the latest query.
 */
using System;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

namespace AssetBundles
{
    [Hotfix(HotfixFlag.Stateless)]
    public class AssetBundleLoadABOperation : AssetBundleLoadOperation
    {
        protected string m_AssetBundleName;
        protected string m_DownloadingError;

        public AssetBundleLoadABOperation(string bundleName)
        {
            m_AssetBundleName = bundleName;
        }

        /// <summary>
        /// Returns true while the bundle is still missing, so the caller keeps updating, and false
        /// once it is available. Logs a warning on every call.
        /// </summary>
        public override bool Update()
        {
            Debug.LogWarning("AlteNia AssetBundleLoadABOperation:" + m_AssetBundleName);
            var bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                return false;
            }
            
            return true;
        }

        public override bool IsDone()
        {
            // Return if meeting downloading error.
            // m_DownloadingError might come from the dependency downloading.
            if (m_DownloadingError != null)
            {
                Debug.LogError(m_DownloadingError);
                return true;
            }

            var bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                return true;
            }

            return false;
        }
    }
}
