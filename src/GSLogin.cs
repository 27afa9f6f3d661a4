/*
 * Login state that resets the client on entry. Release builds get formal settings, IPv6 is
 * checked, all shared objects are deactivated, and loginVC is shown and starts loading asset
 * bundles. Then chat logs out and the record is cleared. Quitting hands loginVC to DestroyInst.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GSLogin : GameState
{
    public override void StartState()
    {
        base.StartState();
        if(GameManager.IsRelease())
            GameManager.Inst.SetFormalSetting();
        NetConfigManager.Inst.CheckIPV6();

        GameStateManager.Inst.newStateIniting = false;

        CommonObjects.Inst.DeactiveAllObjects();
        CommonObjects.Inst.loginVC.Inst.SetActive(true);
        CommonObjects.Inst.loginVC.Component.assetbundle.StartLoadABs();
        
        MonoSingleton<ChatManager>.instance.Logout();
        RecordManager.Inst.ClearRecord();
    }

    public override void QuitState()
    {
        base.QuitState();
        CommonObjects.Inst.loginVC.DestroyInst();
    }
    
    private void Signin(string ac, string pw)
    {
    }
}
