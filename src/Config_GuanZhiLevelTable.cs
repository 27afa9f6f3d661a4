/*
 * Holds guanzhi level rows and looks one up by its 1-based level.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[Serializable]
public class Config_GuanZhiLevelTable
{
	public Config_GuanZhiLevelEntry[] array;
    /// <summary>
    /// Level n maps to array[n-1]: with 5 rows, level 3 returns array[2] and level 6 returns null.
    /// The level must be at least 1.
    /// </summary>
    public Config_GuanZhiLevelEntry Find(int _level)
    {
        if (_level <= array.Length)
        {
            return array[_level - 1];
        }
        return null;
    }
}
