using XLua;

/// <summary>
/// VIP levels the VIP screen may show: the player's own level and the next one, within the VIP
/// table.
/// </summary>
[Hotfix]
public static class VIPHelper
{
    private const int levelsShownAhead = 1;

    public static int GetMaxVisibleLevel()
    {
        int visible = RecordManager.rec.vipLevel + levelsShownAhead;
        int highest = 0;
        class_Config_VipList_hx.class_Entry_hx[] list = ConfigManager.Inst.config_VipList.array;
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].lv > highest)
            {
                highest = list[i].lv;
            }
        }
        return visible < highest ? visible : highest;
    }
}
