/*
 * Shows one predict mission card from a config entry and works out whether the player already
 * meets it. SetData copies the display fields, then branches on the entry's type string, "1" to
 * "5", checking official level, children, child status, hero count or jail contents against the
 * record. A met mission sets Isend to true. An unmet one sets Isend to false and Endcond to a
 * progress text. PredictVC reads Isend to order the cards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PredictCardVC : M4u.M4uContextMonoBehaviour
{
    class_Config_Predict_hx.class_Entry_hx cfg;

    /// <summary>
    /// This is the config's target level, and only type "1" uses it.
    /// </summary>
    int level;

    M4u.M4uProperty<string> name = new M4u.M4uProperty<string>();
    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    M4u.M4uProperty<int> id = new M4u.M4uProperty<int>();
    public int Id
    {
        get { return id.Value; }
        set { id.Value = value; }
    }

    M4u.M4uProperty<string> des = new M4u.M4uProperty<string>();
    public string Des
    {
        get { return des.Value; }
        set { des.Value = value; }
    }

    M4u.M4uProperty<string> cond = new M4u.M4uProperty<string>();
    public string Cond
    {
        get { return cond.Value; }
        set { cond.Value = value; }
    }

    M4u.M4uProperty<string> endcond = new M4u.M4uProperty<string>();
    public string Endcond
    {
        get { return endcond.Value; }
        set { endcond.Value = value; }
    }

    M4u.M4uProperty<Sprite> iconTexture = new M4u.M4uProperty<Sprite>();
    public Sprite IconTexture
    {
        get { return iconTexture.Value; }
        set { iconTexture.Value = value; }
    }

    M4u.M4uProperty<string> type = new M4u.M4uProperty<string>();
    public string Type
    {
        get { return type.Value; }
        set { type.Value = value; }
    }

    M4u.M4uProperty<bool> isend = new M4u.M4uProperty<bool>();
    public bool Isend
    {
        get { return isend.Value; }
        set { isend.Value = value; }
    }

    public void SetData(class_Config_Predict_hx.class_Entry_hx _cfg)
    {
        cfg = _cfg;
        Name = cfg.name;
        Id = cfg.id;
        Des = cfg.description;
        Cond = cfg.condition;
        IconTexture = cfg.iconSprite;
        Type = cfg.type;
        level = cfg.level;
        // An unknown type changes neither Isend nor Endcond, so values from an earlier SetData on
        // this card remain.
        switch (Type)
        {
            case "1":
                // For type 1, the progress text names the level row that matches the current
                // guanzhiLevel. The card is met once guanzhiLevel reaches the entry's level; for
                // example, level 5 is met at guanzhiLevel 5 or more, even though the progress text
                // is still set.
                foreach (Config_PlayerLevelEntry levelCfg in ConfigManager.Inst.config_PlayerLevelTable.array)
                {
                    if (levelCfg.player_level== RecordManager.Inst.playerRecord.guanzhiLevel)
                    {
                        Endcond = "当前进度:" + levelCfg.level_name;
                        Isend = false;
                    }
                }
                if(level<= RecordManager.Inst.playerRecord.guanzhiLevel)
                {
                    Isend = true;
                }
                break;
            case "2":
                // Type 2 is met by any child in the record or by the newChild flag. Otherwise the
                // progress text shows the child count, which is then 0.
                if (RecordManager.rec.chidrenMap.Count>0|| RecordManager.Inst.newChild)
                {
                    Isend = true;
                }else
                {
                    Endcond = "当前进度:" + RecordManager.rec.chidrenMap.Count;
                    Isend = false;
                }
                break;
            case "3":
                
                foreach (System.Collections.Generic.KeyValuePair<string, class_Record_Child_hx> child in RecordManager.rec.chidrenMap)
                {
                    // One married or single child meets the mission, whatever children follow it.
                    if (child.Value.childMode == ChildMode.Married || child.Value.childMode == ChildMode.Single)
                    {
                        Isend = true;
                        break;
                    }
                    else
                    {
                        Endcond = "当前进度:0" ;
                        Isend = false;
                    }
                }
                // With no children the loop above never runs, so the unmet state is set here
                // explicitly.
                if (RecordManager.rec.chidrenMap.Count <= 0)
                {
                    Endcond = "当前进度:0";
                    Isend = false;
                }
                break;
            case "4":
                // Type 4 needs 15 or more heroes; with 12 heroes the progress text shows 12.
                if(RecordManager.rec.heroMap.Count >= 15)
                {
                    Isend = true;
                }
                else
                {
                    Endcond = "当前进度:" + RecordManager.rec.heroMap.Count;
                    Isend = false;
                }
                break;
            case "5":
                // Type 5 is met when the jail list has any entry. When unmet, the progress text
                // shows the battle chapter rather than a jail count.
                if (RecordManager.rec.jailMap.List.Count > 0)
                {
                    Isend = true;
                }
                else
                {
                    Endcond = "当前进度:" + RecordManager.Inst.playerRecord.battleMap.chapter;
                    Isend = false;
                }
                break;
            default:
                break;

        }
    }

}
