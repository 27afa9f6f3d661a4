/*
 * Jail screen state with a single JailHandler refresh preload answered by Del, and an IsUnlocked
 * override based on the loaded record.
 */
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSJail : GameState
{
    public override void StartState()
    {
        base.StartState();
        GameStateManager.Inst.newStateIniting = false;
        CommonObjects.Inst.jail.Inst.SetActive(true);
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.jail.DestroyInst();
    }

    public override bool needRequest
    {
        get
        {
            return true;
        }
    }

    public override void SendRequest()
    {
        JailHandler request = new JailHandler(JailHandler.Module.refresh, Del);
        request.func_Send_hx();
    }
    
    /// <summary>
    /// The reward argument is ignored; only the success flag is forwarded.
    /// </summary>
    public void Del(bool success, Ret_Reward reward)
    {
        if (success)
            onRequestDone(true);
        else
            onRequestDone(false);
    }
	
	/// <summary>
	/// Locked when no record is loaded; otherwise unlocked only if jailMap holds at least one
	/// entry, so an empty list gives false and a single entry gives true.
	/// </summary>
	public override bool IsUnlocked(){
		bool unlocked = false;
		if (RecordManager.rec != null)
		{
			unlocked = RecordManager.rec.jailMap.List.Count > 0;
		}
		return unlocked;
	}
}
