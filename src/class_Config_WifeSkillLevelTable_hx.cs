using System;
using XLua;

/// <summary>
/// Wife exp a skill needs to reach a level; exp[i] is for the wife's skill in slot i+1.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_WifeSkillLevelTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int level;
        public int[] exp;
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// Exp for the skill in that slot (1-based) to reach that level; int.MaxValue past the last
    /// level of the table (the skill cannot go higher).
    /// </summary>
    public int GetExp(int level, int slot)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].level == level)
            {
                return array[i].exp[slot - 1];
            }
        }
        return int.MaxValue;
    }
}
