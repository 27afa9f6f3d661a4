using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_RoleTable
{
    public Config_RoleEntry[] array;
	/// <summary>
	/// The local copy of the array only shortens access. Every row is parsed in place.
	/// </summary>
	public void func_Parse()
	{
		Config_RoleEntry[] array = this.array;
		for (int i = 0; i < array.Length; i++)
		{
			Config_RoleEntry config_RoleEntry = array[i];
			config_RoleEntry.func_Parse();
		}
	}
}
