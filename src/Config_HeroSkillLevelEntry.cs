/*
 * Serializable row for a hero skill level: crit chance, crit damage and exp.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_HeroSkillLevelEntry
{
	public int level;
	public float crit_change;
	public float crit_damage;
	public int exp;
}
