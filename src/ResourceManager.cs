/*
 * Loads assets by path through Unity's Resources via one lazily created instance, logging a
 * warning instead of throwing when nothing is found.
 */
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the game's art and sounds from the resource folders by path.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ResourceManager
{
    private static ResourceManager _sInst = null;

    public static ResourceManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new ResourceManager();
            }
            return _sInst;
        }
    }

    public Sprite LoadSprite(string path)
    {
        return Load<Sprite>(path);
    }

    public T Load<T>(string path) where T : Object
    {
        // The path is relative to a Resources folder and is given without a file extension.
        T asset = Resources.Load<T>(path);
        // A miss is logged and null is returned, so callers must check the result.
        if (asset == null)
        {
            Debug.LogWarning("ResourceManager: nothing at " + path);
        }
        return asset;
    }
}
