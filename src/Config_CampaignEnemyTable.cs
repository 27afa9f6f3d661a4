/*
 * Serializable wrapper holding all campaign enemy rows in one array.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_CampaignEnemyTable {
	public Config_CampaignEnemyEntry[] array;
}
