/*
 * Serializable row pairing a hero level with its exp value.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_HeroLevelEntry
{
    public int level;
	public int exp;
}
