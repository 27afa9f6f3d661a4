using System;
using XLua;

/// <summary>
/// Liveness rewards of the day: a reward is reached once the day's points reach condition.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_LivenessTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int id;
        public int condition;
    }

    public class_Entry_hx[] array;
}
