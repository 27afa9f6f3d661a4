using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Rank reward brackets. Rows of one type form one reward list; rows of a type with the same
/// startRank are one bracket (several rows = several reward choices).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_RankList_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string type;
        public int startRank;
        public int endRank;
        public List<ThingGroup> rewards = new List<ThingGroup>();
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// type → startRank → the rows of that bracket, in table order. Filled by func_Parse.
    /// </summary>
    public Dictionary<string, Dictionary<int, List<class_Entry_hx>>> typeDict = new Dictionary<string, Dictionary<int, List<class_Entry_hx>>>();

    public void func_Parse()
    {
        typeDict.Clear();
        for (int i = 0; i < array.Length; i++)
        {
            class_Entry_hx entry = array[i];
            Dictionary<int, List<class_Entry_hx>> brackets;
            if (!typeDict.TryGetValue(entry.type, out brackets))
            {
                brackets = new Dictionary<int, List<class_Entry_hx>>();
                typeDict.Add(entry.type, brackets);
            }
            List<class_Entry_hx> rows;
            if (!brackets.TryGetValue(entry.startRank, out rows))
            {
                rows = new List<class_Entry_hx>();
                brackets.Add(entry.startRank, rows);
            }
            rows.Add(entry);
        }
    }

    /// <summary>
    /// The lowest rank that still gets a reward of that type; 0 for an unknown type.
    /// </summary>
    public int GetMaxRewardRank(string type)
    {
        int max = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].type == type && array[i].endRank > max)
                max = array[i].endRank;
        }
        return max;
    }
}
