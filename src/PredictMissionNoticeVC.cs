/*
 * Drives a notice for predict missions. Refresh walks the predict config with the same per-type
 * tests PredictCardVC uses and adds each met mission's id to ids, which only grows while the
 * component lives. From ids it names the next unmet mission (MissionName) and the latest met one
 * (HongName). OnEnable raises IsCurMissionDone when the newest met id differs from newid. OnClick
 * stores that id in newid before switching to the Predict state, so the flag stays down until
 * another mission is met.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PredictMissionNoticeVC : M4u.M4uContextMonoBehaviour
{
    /// <summary>
    /// After Refresh, this holds the id of the last met entry in config order.
    /// </summary>
    public int currentid;
    /// <summary>
    /// The last met id acknowledged by a click. It starts at 0, so any met mission raises the flag
    /// on the first enable.
    /// </summary>
    public int newid;
    public int id;


    M4u.M4uProperty<string> missionName = new M4u.M4uProperty<string>();
    public string HongName
    {
        get { return hongName.Value; }
        set { hongName.Value = value; }
    }
    M4u.M4uProperty<string> hongName = new M4u.M4uProperty<string>();

    public string MissionName
    {
        get { return missionName.Value; }
        set { missionName.Value = value; }
    }

    bool iskai = false;
    M4u.M4uProperty<bool> isCurMissionDone = new M4u.M4uProperty<bool>();
    public bool IsCurMissionDone
    {
        get { return isCurMissionDone.Value; }
        set { isCurMissionDone.Value = value; }
    }
    /// <summary>
    /// Ids of met missions in the order they were first found. The Contains checks keep each id
    /// only once.
    /// </summary>
    List<int> ids = new List<int>();
    void OnEnable()
    {
        id = 1;
        Refresh();
        // When PredictVC's startlist has more than one entry, its first name replaces the
        // MissionName chosen by Refresh.
        if(CommonObjects.Inst.predict.Component.startlist.Count>1)
        {
            MissionName = CommonObjects.Inst.predict.Component.startlist[0].name;
        }
        
        // With no met mission, IsCurMissionDone is left unchanged.
        if (ids.Count == 0)
        {
            return;
        }
        // Example: ids [3, 7] with newid 0 raises the flag. After OnClick sets newid to 7, the
        // flag stays down until a new id is appended.
        if (ids[ids.Count-1]!= newid)
        {
            IsCurMissionDone = true;
        }else
        {
            IsCurMissionDone = false;
        }
    }

    /// <summary>
    /// Hides the notice's parent, switches to the Predict game state, and then records the newest
    /// met id as seen.
    /// </summary>
    public void OnClick()
    {
        this.transform.parent.gameObject.SetActive(false);
        GameStateManager.Inst.ToState(GameStateEnum.Predict);
        if (ids.Count>0)
        {
            newid = ids[ids.Count - 1];
        }
    }

    /// <summary>
    /// A passing test sets currentid and appends the id if it is not already there. A failing test
    /// removes nothing, so ids keeps every mission found met in any refresh.
    /// </summary>
    public void Refresh()
    {
        
        foreach (var cfg in ConfigManager.Inst.config_Predict.array)
        {
            switch (cfg.type)
            {
                case "1":
                    
                    if (cfg.level <= RecordManager.Inst.playerRecord.guanzhiLevel)
                    {
                        currentid = cfg.id;
                        if (!ids.Contains(cfg.id))
                        {
                            ids.Add(cfg.id);
                        }
                        
                    }
                    break;
                case "2":
                    if (RecordManager.rec.chidrenMap.Count > 0 || RecordManager.Inst.newChild)
                    {
                        
                        currentid = cfg.id;
                        if (!ids.Contains(cfg.id))
                        {
                            ids.Add(cfg.id);
                        }
                        
                    }
                   
                    break;
                case "3":
                    // Type 3 passes when any child is Married or Single. Further such children
                    // only repeat the same add.
                    foreach (System.Collections.Generic.KeyValuePair<string, class_Record_Child_hx> child in RecordManager.rec.chidrenMap)
                    {
                        if (child.Value.childMode == ChildMode.Married || child.Value.childMode == ChildMode.Single)
                        {
                            
                            currentid = cfg.id;
                            if (!ids.Contains(cfg.id))
                            {
                                ids.Add(cfg.id);
                            }
                            
                        }
                    }
                    break;
                case "4":
                    if (RecordManager.rec.heroMap.Count >= 15)
                    {
                       
                        currentid = cfg.id;
                        if (!ids.Contains(cfg.id))
                        {
                            ids.Add(cfg.id);
                        }
                        
                    }
                  
                    break;
                case "5":
                    if (RecordManager.rec.jailMap.List.Count > 0)
                    {
                        
                        currentid = cfg.id;
                        if (!ids.Contains(cfg.id))
                        {
                            ids.Add(cfg.id);
                        }
                        
                    }
                    break;
                default:
                    break;

            }
        }

        bool named = false;
        foreach (var cfg in ConfigManager.Inst.config_Predict.array)
        {
            // The first unmet entry in config order is the next mission.
            if (!named && !ids.Contains(cfg.id))
            {
                MissionName = cfg.name;
                named = true;
            }
            
            // When ids is empty, this returns after the first entry, whose name has just become
            // MissionName, so HongName is left as it was.
            if(ids.Count == 0)
            {
                return;
            }
            // HongName takes the entry whose id is last in ids, which is the most recently added
            // one.
            if (cfg.id == ids[ids.Count-1])
            {
                HongName = cfg.name;                
            }
        }

    }

}
