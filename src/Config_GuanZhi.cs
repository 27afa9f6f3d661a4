/*
 * Serializable settings for the starting guanzhi level and experience, and the level cap.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[Serializable]
public class Config_GuanZhi
{
	public int default_guanzhi_level;
	public int default_guanzhi_exp;
	public int max_guanzhi_level;
}
