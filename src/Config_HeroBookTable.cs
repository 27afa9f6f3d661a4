/*
 * Serializable wrapper holding all hero book rows.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_HeroBookTable
{
	public Config_HeroBookEntry[] array;
}
