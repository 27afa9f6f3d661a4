/*
 * Base for every screen state. Enabling its GameObject plays the BGM when a clip is set or
 * allowEmptyBGM is on, runs StartState, and then plays welcomeSE if it is set. By default,
 * StartState and QuitState do nothing, needRequest reports false and IsUnlocked reports true.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameState : MonoBehaviour
{
    public AudioClip bgm;
    public bool allowEmptyBGM;
    public AudioClip welcomeSE;
    [HideInInspector]
    public GameStateManager manager;

    public delegate void RequestDone(bool enable);
    /// <summary>
    /// Result callback for SendRequest; it is not assigned in this class, and invoking it while
    /// null throws.
    /// </summary>
    public RequestDone onRequestDone;
    
    public string unlockTip;

    void OnEnable()
    {
        if (bgm != null || allowEmptyBGM)
            UISoundHelper.Inst.TryPlayBGM(bgm);
        StartState();
        if (welcomeSE != null)
            UISoundHelper.Inst.PlaySE(welcomeSE);
    }

    void Start()
    {
    }

    public virtual void StartState()
    {
    }

    public virtual void QuitState()
    {
    }

    void SetObjectsActive(bool bActive)
    {
    }

    public virtual bool needRequest
    {
        get
        {
            return false;
        }
    }

    public virtual void SendRequest()
    {
    }
    
    public virtual bool IsUnlocked(){ 
		return true;
	}
	
	public string UnlockTip(){ 
		return unlockTip;
	}
}
