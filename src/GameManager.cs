using UnityEngine;
using XLua;

/// <summary>
/// Game-wide settings, on an object of the start scene. When the game starts it loads the word
/// filter and opens the first screen, Login.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// UI test mode: requests are answered by their handlers' FakeHandle instead of the server, and
    /// some screens skip their server round trip.
    /// </summary>
    public bool UITest = false;

    private static GameManager _sInst = null;

    public static GameManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(GameManager)) as GameManager;
            }
            if (_sInst == null)
            {
                GameObject go = new GameObject("GameManager");
                _sInst = go.AddComponent<GameManager>();
                Debug.Log("Could not locate an GameManager object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }

    /// <summary>
    /// A release build is one that is not a development build.
    /// </summary>
    public static bool IsRelease()
    {
        return !Debug.isDebugBuild;
    }

    /// <summary>
    /// The settings of a release build: no UI test mode, every request goes to the server.
    /// </summary>
    public void SetFormalSetting()
    {
        UITest = false;
    }

    void Start()
    {
        IllegalWordsHelper.instance.Init();
        GameStateManager.Inst.ToState(GameStateEnum.Login);
    }
}
