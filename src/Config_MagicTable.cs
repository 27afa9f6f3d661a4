/*
 * Serializable wrapper holding all magic rows.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_MagicTable
{
	public Config_MagicEntry[] array;
}
