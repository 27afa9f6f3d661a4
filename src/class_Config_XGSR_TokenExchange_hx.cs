using System;
using XLua;

/// <summary>
/// The XGSR token store: item sold, price in tokens, purchases allowed per event.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_XGSR_TokenExchange_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string item_id;
        public int price;
        public int limit;
    }

    public class_Entry_hx[] array;
}
