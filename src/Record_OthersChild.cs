using System;
using XLua;

/// <summary>
/// The other family's child in a marriage (value of marryMap.marrySuc); the code reads only the keys.
/// </summary>
[Hotfix]
[Serializable]
public class Record_OthersChild
{
}
