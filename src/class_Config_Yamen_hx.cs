using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Yamen rank rewards by rank bracket (startRank..endRank; rank is the bracket's label).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_Yamen_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string rank;
        public int startRank;
        public int endRank;
        public List<ThingGroup> rewards = new List<ThingGroup>();
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// The bracket holding the player's yamen rank (the player record's id), or null when the rank
    /// is in no bracket.
    /// </summary>
    public class_Entry_hx FindYamenId(string id)
    {
        int rank;
        if (!int.TryParse(id, out rank))
        {
            return null;
        }
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].startRank <= rank && rank <= array[i].endRank)
                return array[i];
        }
        return null;
    }
}
