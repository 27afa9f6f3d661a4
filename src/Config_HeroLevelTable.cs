/*
 * Serializable wrapper holding all hero level rows.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_HeroLevelTable
{
	public Config_HeroLevelEntry[] array;
}
