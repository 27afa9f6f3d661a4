/*
 * Serializable table of nested Entry rows, each an id, a name and a description.
 */
using System;
using UnityEngine;

using XLua;

[Hotfix]
[System.Serializable]
public class Config_QQ
{
	[Serializable]
	[Hotfix]
	public class Entry
	{
		public int id;
		public string name;
		public string describe;
	}
	public Entry[] array;
}
