using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Rewards gathered locally: resources by resource name, items by item id.
/// </summary>
[Hotfix]
[Serializable]
public class class_RewardRet_hx
{
    public Dictionary<string, long> resource = new Dictionary<string, long>();
    public Dictionary<string, long> props = new Dictionary<string, long>();
}
