using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The player's own data for one XGSR event (value of rec.XgsrPersonalData).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_XgsrPersonal_hx
{
    /// <summary>
    /// Weapon counts, in the order of the event template's weaponIds.
    /// </summary>
    public List<int> weapon_bag = new List<int>();
    public int got_prank_reward;
    public int got_urank_reward;
    /// <summary>
    /// Token exchanges made, by item id.
    /// </summary>
    public Dictionary<string, int> token_buy_times = new Dictionary<string, int>();
    public long token;

    /// <summary>
    /// The weapon chosen on the battle screen (index into weapon_bag).
    /// </summary>
    public int currentWeaponIndex;
}
