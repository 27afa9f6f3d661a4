using UnityEngine;

/// <summary>
/// Lazy holder of one screen prefab. Nothing is instantiated until Inst is read; the instance is
/// named after the prefab (without "(Clone)"), so scene paths such as "HomeUI/..." find it.
/// </summary>
public class ObjectLoader<T> where T : Component
{
    private readonly Transform parent;
    private readonly string path;

    /// <summary>
    /// The loaded object, or null while nothing is loaded. Reading it never loads the prefab.
    /// </summary>
    public GameObject instance = null;

    private T component = null;

    public ObjectLoader(Transform _parent, string _path)
    {
        parent = _parent;
        path = _path;
    }

    /// <summary>
    /// Loads the prefab under the parent on first use and lists it in CommonObjects.allObjects;
    /// later reads give the same object until DestroyInst.
    /// </summary>
    public GameObject Inst
    {
        get
        {
            if (instance == null)
            {
                if ((object)instance != null)
                {
                    // Destroyed by other means than DestroyInst: its list entry goes with it.
                    CommonObjects.allObjects.Remove(instance);
                }
                GameObject prefab = Resources.Load<GameObject>(path);
                if (prefab == null)
                {
                    Debug.LogErrorFormat("ObjectLoader: no prefab at {0}", path);
                    return null;
                }
                instance = Object.Instantiate(prefab, parent);
                instance.name = path.Substring(path.LastIndexOf('/') + 1);
                component = instance.GetComponent<T>();
                CommonObjects.allObjects.Add(instance);
            }
            return instance;
        }
    }

    public T Component
    {
        get
        {
            GameObject go = Inst;
            if (component == null)
            {
                component = go.GetComponent<T>();
            }
            return component;
        }
    }

    public void DestroyInst()
    {
        if (instance != null)
        {
            CommonObjects.allObjects.Remove(instance);
            Object.Destroy(instance);
        }
        instance = null;
    }
}
