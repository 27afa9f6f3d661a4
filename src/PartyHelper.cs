/*
 * Maps a party size to its display name. Sizes 10 and 50 get localized names, and any other size
 * gets a fixed fallback string.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public static class PartyHelper
{
    public static string GetPartyNameBySize(int _size)
    {
        var partyName = "神秘数据";
        if (_size == 10)
            partyName = TextRes.Get("Party_PartyName_Family", "家宴");
        else if (_size == 50)
            partyName = TextRes.Get("Party_PartyName_Goverment", "官宴");
        return partyName;
    }
}
