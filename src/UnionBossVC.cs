using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// Alliance boss (联盟副本) panel: shows the boss being fought, if any, and opens the open-boss window
/// for the boss a button names.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class UnionBossVC : M4u.M4uContextMonoBehaviour
{
	public OpenUnionBossVC openBoss;

	private M4uProperty<bool> isFighting = new M4uProperty<bool>();
	public bool IsFighting
	{
		get { return this.isFighting.Value; }
		set { this.isFighting.Value = value; }
	}

	private M4uProperty<string> bossName = new M4uProperty<string>();
	public string BossName
	{
		get { return this.bossName.Value; }
		set { this.bossName.Value = value; }
	}

	private void OnEnable()
	{
		this.openBoss.gameObject.SetActive(false);
		this.Refresh();
	}

	/// <summary>
	/// Reads RecordManager.Inst.unionBossMap (filled by the open request).
	/// </summary>
	public void Refresh()
	{
		this.IsFighting = false;
		this.BossName = string.Empty;
		if (RecordManager.Inst.unionBossMap == null)
		{
			return;
		}
		foreach (KeyValuePair<string, class_Record_UnionBossMapEntry_hx> pair in RecordManager.Inst.unionBossMap)
		{
			if (pair.Value.mode == class_Record_UnionBossMapEntry_hx.BossMode.Fighting)
			{
				this.IsFighting = true;
				class_Config_UnionBossTable_hx.class_Entry_hx cfg = ConfigManager.Inst.config_UnionBossTable.Find(pair.Key);
				if (cfg != null)
				{
					this.BossName = cfg.name;
				}
				break;
			}
		}
	}

	public void OnClick_Open(string bossId)
	{
		this.openBoss.gameObject.SetActive(true);
		this.openBoss.SetData(bossId);
	}
}
