using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_RoleTable
{
    public Config_RoleEntry[] array;
	/// <summary>
	/// Every row is parsed in place.
	/// </summary>
	public void func_Parse()
	{
		for (int i = 0; i < array.Length; i++)
		{
			array[i].func_Parse();
		}
	}
}
