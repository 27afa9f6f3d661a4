using System;
using XLua;

/// <summary>
/// The campaign progress (rec.battleMap).
/// </summary>
[Hotfix]
[Serializable]
public class Record_Battle
{
    public int chapter;
}
