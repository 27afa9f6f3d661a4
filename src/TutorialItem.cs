/*
 * Data record for one tutorial step, filled once by the constructor and read by TutorialMgr.
 */
using UnityEngine;
using XLua;


[Hotfix]
public class TutorialItem
{
   
    public string id;
    /// <summary>
    /// 行为发生时 游戏所在的状态
    /// </summary>
    public GameStateEnum gs;
    /// <summary>
    /// 该行为对象
    /// </summary>
    public TutorialActionType action;
    /// <summary>
    /// UIroot为根的 树状路径目标进行操作（activeSelf）
    /// </summary>
    public string targetObject1;  
    /// <summary>
    /// Its meaning depends on action: an overlay path for FocusOnButton, a component type name for
    /// the component toggles, or the CampaignUI check for ShowObject.
    /// </summary>
    public string targetObject2;
    public float targetNumber;

    /// <summary>
    /// Omitted strings default to empty rather than null, which TutorialMgr relies on when it calls
    /// Equals on them.
    /// </summary>
    public TutorialItem(string _id, GameStateEnum _gs, TutorialActionType _action, string _targetObject1="",string _targetObject2="", float _targetNumber=0)
    {
        this.id = _id;
        this.gs = _gs;
        this.action = _action;
        this.targetObject1 = _targetObject1;
        this.targetObject2 = _targetObject2; 
        this.targetNumber = _targetNumber;
    }
}
