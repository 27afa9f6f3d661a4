/*
 * Shows whether the player can rank up. On first enable it creates a player view model and
 * subscribes to record changes once. Each enable and each change then recomputes the flag from the
 * player's level and experience.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class TopPlayerInfoVC : M4uContextMonoBehaviour
{
    PlayerVM Player { get; set; }

    bool inited = false;

    M4uProperty<bool> isLevelUpEnable = new M4uProperty<bool>();

    public bool IsLevelUpEnable
    {
        get { return isLevelUpEnable.Value; }
        set { isLevelUpEnable.Value = value; }
    }

    void TryInit()
    {
        if (!inited)
        {
            // This flag keeps later enables from adding the handler again.
            inited = true;
            Player = new PlayerVM();
            RecordManager.Inst.onRecordChange += Refresh;
        }
    }

    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    void OnEnable()
    {
        TryInit();
        Refresh();
    }

    void Refresh()
    {
        bool levelUpEnable = false;
        int level = RecordManager.Inst.playerRecord.guanzhiLevel;
        // At the top level, or when the level has no table row, the flag stays false.
        if (level < ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel)
        {
            var entry = ConfigManager.Inst.FindPlayerLevel(level);
            if (entry != null)
            {
                levelUpEnable = RecordManager.rec.guanzhiExp >= entry.next_exp;
            }
        }
        IsLevelUpEnable = levelUpEnable;
    }
}
