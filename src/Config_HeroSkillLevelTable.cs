/*
 * Serializable wrapper holding all hero skill level rows.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_HeroSkillLevelTable
{
	public Config_HeroSkillLevelEntry[] array;
}
