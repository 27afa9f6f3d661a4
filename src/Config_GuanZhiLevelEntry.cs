/*
 * One guanzhi level row: experience needed, plus unlock_menke and daily_diamond amounts.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[Serializable]
public class Config_GuanZhiLevelEntry
{
	public int need_exp;
	public int unlock_menke;
	public int daily_diamond;
}
