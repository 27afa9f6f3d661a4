/*
 * Defines load operations that Unity coroutines can yield on. MoveNext reports true while the
 * operation is not done, so the coroutine keeps waiting until IsDone is true, and callers advance
 * the work by calling Update until it returns false. Subclasses supply the asset either at once,
 * in simulation, or, for the manifest, by publishing it to AssetBundleManager when its request
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	// AssetBundle在异步加载过程中决定迭代器返回值的继续与否
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get
			{
				// Yielding null on each step makes the coroutine resume on the next frame.
				return null;
			}
		}

		public bool MoveNext()
		{
			return !IsDone ();
		}

		public void Reset()
		{
		}

		virtual public bool Update()
		{
			return true;
		}

		virtual public bool IsDone()
		{
			return true;
		}
	}

    // 拥有Asset的AssetBundle的加载状态
    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		public abstract T GetAsset<T>() where T : UnityEngine.Object;
	}

    // 单机的加载，假的异步操作
	public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
	{
		Object m_SimulatedObject;

		public AssetBundleLoadAssetOperationSimulation (Object simulatedObject)
		{
			m_SimulatedObject = simulatedObject;
		}

		public override T GetAsset<T>()
		{
			return m_SimulatedObject as T;
		}

		// Returns true if more Update calls are required.
		public override bool Update()
		{
			// Nothing is actually loading, so no further Update calls are needed.
			return false;
		}

		public override bool IsDone()
		{
			return true;
		}
	}
		
    // 加载依赖项的资源，在这里就是Asset Manifest
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation (string bundleName, string assetName, System.Type type)
			: base (bundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();

			if (m_Request != null && m_Request.isDone)
			{
                // Publishes the loaded manifest through AssetBundleManager's static property, then
                // returns false so that Update is not called again.
                AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				return false;
			}
			else				
				return true;
		}
	}
}
