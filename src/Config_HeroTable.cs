/*
 * Holds every hero row. func_Parse parses each row in order, and CountHeroByType scans the whole
 * array, returning 0 when no hero_type matches.
 */
using System;
using UnityEngine;

using XLua;


[Hotfix]
[System.Serializable]
public class Config_HeroTable
{
	public Config_HeroEntry[] array;
	public void func_Parse()
	{
		for (int i = 0; i < array.Length; ++i) {
			array [i].func_Parse ();
		}
	}

	// 通过职业获得武将个数
	public int CountHeroByType(int _heroType)
	{
		int count = 0;
		for (int i = 0; i < array.Length; i++) {
			if (array [i].hero_type == _heroType) {
				count++;
			}
		}
		return count;
	}
}
