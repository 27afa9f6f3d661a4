using UnityEngine;

/// <summary>
/// Base of the game's single-instance behaviours. The first access finds the one in the scene or,
/// when there is none, creates a GameObject named after T that carries it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _sInst = null;

    public static T instance
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(T)) as T;
            }
            if (_sInst == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                _sInst = go.AddComponent<T>();
                Debug.Log(string.Format("Could not locate an {0} object. It was Generated Automaticly.", typeof(T).Name));
            }
            return _sInst;
        }
    }
}
