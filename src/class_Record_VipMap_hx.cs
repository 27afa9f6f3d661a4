using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// VIP privileges of the player record (rec.VipMap).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_VipMap_hx
{
    [Hotfix]
    [Serializable]
    public class class_Meet_hx
    {
        /// <summary>
        /// Free luck uses left today.
        /// </summary>
        public int luck_less;
    }

    public class_Meet_hx meet = new class_Meet_hx();
    /// <summary>
    /// The first-charge reward as a TaskStatus value.
    /// </summary>
    public int firstPay;
    /// <summary>
    /// VIP levels whose welfare reward has been taken.
    /// </summary>
    public List<int> reward = new List<int>();
}
