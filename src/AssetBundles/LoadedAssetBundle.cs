/*
 * Holds a loaded AssetBundle together with a reference count that starts at 1 for its first user.
 */
using UnityEngine;

namespace AssetBundles
{	
	// 保存已加载好后可用的AssetBundle类
	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        public LoadedAssetBundle(AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			m_ReferencedCount = 1;
		}
	}
}
