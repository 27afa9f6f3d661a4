using System;
using XLua;

/// <summary>
/// One alliance boss (value of RecordManager.unionBossMap, by boss id).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_UnionBossMapEntry_hx
{
    public enum BossMode
    {
        Idle = 0,
        Fighting = 1,
        Killed = 2,
    }

    public BossMode mode;
}
