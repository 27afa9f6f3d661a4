/*
 * Chapter row built on Config_Dialogues. It adds name, art names, boss data and boss HP, and a
 * property that loads the boss sprite on demand.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[Serializable]
public class Config_ChapterEntry : Config_Dialogues
{
	public int chapter;
	public string name;
	public string introduce;
	public string background;
	public string battle_bg;
	public string boss_icon;
	public string boss_name;
	public string boss_text;
	public long boss_hp;

    /// <summary>
    /// Formats a fresh path and calls LoadSprite on every read; boss_icon "b1" gives
    /// "texture/chapter/c_figure/b1".
    /// </summary>
    public Sprite bossTexture { get { return ResourceManager.Inst.LoadSprite( String.Format( "texture/chapter/c_figure/{0}", boss_icon ) ); } }
    /// <summary>
    /// Only forwards to the Config_Dialogues parse.
    /// </summary>
    public override void func_Parse()
    {
        base.func_Parse();
    }
}
