/*
 * Serializable row for one campaign enemy: id, name, icon and drawing names, and four text fields,
 * with no logic.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_CampaignEnemyEntry {
	public string enemy_id;
	public string enemy_name;
	public string enemy_icon;
	public string enemy_draw;
	public string enemy_text1;
	public string enemy_text2;
	public string enemy_text3;
	public string enemy_text4;
}
