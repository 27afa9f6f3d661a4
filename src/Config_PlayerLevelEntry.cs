/*
 * Player level row. func_Parse turns the comma-separated get_member string into heroList, and
 * clothTexture loads the outfit sprite through PathDef on each read.
 */
using System;
using UnityEngine;

using XLua;
using System.Collections.Generic;
[Hotfix]
[System.Serializable]
public class Config_PlayerLevelEntry {
	public int player_level;
	public string level_name;
	public int getres_limit;
	public int salary;
	public int next_exp;
	public string change_cloth;
    public Sprite clothTexture { get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath( PathDef.playerClothPath , change_cloth)); } }
	public string battle;

	public string get_member;
	public List <string> heroList = new List <string>();

	public void func_Parse()
	{
		// A null or empty get_member leaves heroList empty. "h1,h2" appends h1 and h2, and a
		// second call appends them again.
		if (!String.IsNullOrEmpty (get_member)) {
			heroList.AddRange(get_member.Split ( new char[]{ ',' }));
		}
	}
}
