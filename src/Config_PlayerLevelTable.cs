/*
 * Holds player level rows, parses each one, and reports the highest level as the last row's
 * player_level.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_PlayerLevelTable {
	public Config_PlayerLevelEntry[] array;
	/// <summary>
	/// Returns 1 when no table is loaded; otherwise it relies on the rows being sorted by level.
	/// </summary>
	public int maxPlayerLevel{ get { if (array == null) {
					return 1;
				}
				return array [array.Length - 1].player_level;
			}
		}
	public void func_Parse()
	{
		for (int i = 0; i < array.Length; ++i) {
			array [i].func_Parse ();
		}
	}
}
