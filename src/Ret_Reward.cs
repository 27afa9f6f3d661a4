using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The reward part of a reply (jail refresh, mail, the gourdin rank report); jail and mail pass it
/// on. The gourdin rank report shows the place (0-based) and the items it earned.
/// </summary>
[Hotfix]
[Serializable]
public class Ret_Reward
{
    public int rank;
    public Dictionary<string, int> props = new Dictionary<string, int>();
}
