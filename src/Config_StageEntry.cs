/*
 * Stage row built on Config_Dialogues that adds text key, chapter, level and name; its parse only
 * forwards to the base.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_StageEntry : Config_Dialogues {
	public int text_key;
	public int chapter;
	public int level;
	public string level_name;
    public override void func_Parse() {
        base.func_Parse();
    }
}
