using System;
using XLua;

/// <summary>
/// Hero titles (爵位) by levelLimit: a hero has the title of the highest row its levelLimit reaches.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_LevelLimitTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int levelLimit;
        public string name;
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// An empty string below the first row.
    /// </summary>
    public string CalcTitleName(int levelLimit)
    {
        string title = string.Empty;
        int best = int.MinValue;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].levelLimit <= levelLimit && array[i].levelLimit > best)
            {
                best = array[i].levelLimit;
                title = array[i].name;
            }
        }
        return title;
    }
}
