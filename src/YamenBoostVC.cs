/*
 * A boost button. SetData looks up the boost config by id, fills the bound icon, name, value, cost
 * and colour properties, and chooses between showing the tip and the purchased stamp. A click
 * checks the cost against green or gold by cost type. For an HP boost that would exceed full HP it
 * asks for confirmation. It then sends a gain request, and on success the battle view's upgrade
 * panel animates and the battle view refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenBoostVC : M4u.M4uContextMonoBehaviour
{
	#region 成员
	private string boostId;
	private class_Config_YamenBoostTable_hx.class_Entry_hx cfg;
	private Button btn;
	private bool inited;
	#endregion

	// 加成的buff贴图
	public M4u.M4uProperty<Sprite> boostIconTexture = new M4u.M4uProperty<Sprite>();
	public Sprite BoostIconTexture { get { return boostIconTexture.Value; } set { boostIconTexture.Value = value; } }
	// 加成属性名称
	public M4u.M4uProperty<string> propName = new M4u.M4uProperty<string>();
	public string PropName { get { return propName.Value; } set { propName.Value = value; } }
	// 加成属性数值
	public M4u.M4uProperty<float> boostValue = new M4u.M4uProperty<float>();
	public float BoostValue { get { return boostValue.Value; } set { boostValue.Value = value; } }
	// 消耗的图标
	public M4u.M4uProperty<Sprite> costIconSprite = new M4u.M4uProperty<Sprite>();
	public Sprite CostIconSprite { get { return costIconSprite.Value; } set { costIconSprite.Value = value; } }
	// 消耗的数值
	public M4u.M4uProperty<int> costIconNumber = new M4u.M4uProperty<int>();
	public int CostIconNumber { get { return costIconNumber.Value; } set { costIconNumber.Value = value; } }
	public M4u.M4uProperty<string> costDesc = new M4u.M4uProperty<string>();
	public string CostDesc { get { return costDesc.Value; } set { costDesc.Value = value; } }
	// 按钮颜色
	public M4u.M4uProperty<Color> buttonColor = new M4u.M4uProperty<Color>();
	public Color ButtonColor { get { return buttonColor.Value; } set { buttonColor.Value = value; } }
	// 已加成显示
	public M4u.M4uProperty<bool> showStamp = new M4u.M4uProperty<bool>();
	public bool ShowStamp { get { return showStamp.Value; } set { showStamp.Value = value; } }
	// 可加成显示
	public M4u.M4uProperty<bool> showTip = new M4u.M4uProperty<bool>();
	public bool ShowTip { get { return showTip.Value; } set { showTip.Value = value; } }

	private void TryInit()
	{
		if (!inited)
		{
			inited = true;
			// The Button comes from this same GameObject on first use, so SetData can set its
			// interactable flag.
			btn = base.GetComponent<Button>();
		}
	}

	public void SetData(string _boostId, bool _enable, bool _purchased)
	{
		this.TryInit();
		boostId = _boostId;
		cfg = ConfigManager.Inst.config_YamenBoostTable.Find(boostId);
		// An unknown id updates nothing, and the previous values, including the button state,
		// stay.
		if (cfg != null)
		{
			BoostIconTexture = cfg.iconTexture;
			PropName = GetPropName(cfg.type);
			BoostValue = cfg.up;
			CostIconSprite = cfg.costIconSprite;
			CostIconNumber = cfg.cost;
			CostDesc = GetCostDesc(cfg.cost_type);
			ButtonColor = GetButtonColor(cfg.type);
			btn.interactable = _enable;
			// An enabled boost shows the tip; a disabled one shows the stamp only if purchased, so
			// a disabled, unpurchased boost shows neither.
			if (_enable)
			{
				ShowStamp = false;
				ShowTip = true;
			}
			else
			{
				ShowStamp = _purchased;
				ShowTip = false;
			}
		}
	}

	#region 静态配置

	string GetPropName(int type)
	{
		switch (type)
		{
			case 1:
				return "血量加成";
			case 2:
				return "暴击加成";
			case 3:
				return "攻击加成";
			default:
				return "未知加成";
		}
	}

	string GetCostDesc(int cost_type)
	{
		switch (cost_type)
		{
			case 1:
				return "燃烧精元";
			case 2:
				return "抽取灵气";
			default:
				return "未知";
		}
	}

	/// <summary>
	/// Unity's Color takes channels from 0 to 1, so each 0–255 value is divided by 255.
	/// </summary>
	Color GetButtonColor(int type)
	{
		switch (type)
		{
            // 1 => yellow
            // 2 => blue
            // 3 => orange
			case 1:
				return new Color(255f / 255f, 186f / 255f, 0f / 255f);
			case 2:
				return new Color(47f / 255f, 86f / 255f, 150f / 255f);
			case 3:
				return new Color(255f / 255f, 78f / 255f, 30f / 255f);
			default:
				return Color.white;
		}
	}
	#endregion

	#region 端内逻辑
	/// <summary>
	/// 检测是否会超出血量上限
	/// </summary>
	/// <returns></returns>
	private bool CheckHPOverflow()
	{
		// Only type 1 boosts are checked, and cfg.up is a percentage added to the current HP
		// ratio. hp 1000, less 900 and up 20 give 0.9 + 0.2 = 1.1, which is over 1, so the
		// confirmation appears. up 10 gives exactly 1.0 and passes.
		if (cfg.type != 1)
			return false;
		long max = RecordManager.rec.yamenMap.battle.selfInfo.hp;
		long rest = RecordManager.rec.yamenMap.battle.selfInfo.less;
		float percent = (float)rest / max;
		if (percent + cfg.up / 100f > 1.0f)
		{
			return true;
		}
		return false;
	}
	#endregion

	#region 交互逻辑

	/// <summary>
	/// cost_type 1 compares yamenMap's green with the cost, cost_type 2 the player's gold; any
	/// other cost type does nothing.
	/// </summary>
	public void OnClick()
	{
		if (cfg.cost_type == 1)
		{
			if (RecordManager.rec.yamenMap.green >= cfg.cost)
			{
				DoCheckOverflow();
			}
			else
			{
				MessageVC.Show("资源不足");
			}
		}
		else if (cfg.cost_type == 2)
		{
			if (RecordManager.rec.gold >= cfg.cost)
			{
				DoCheckOverflow();
			}
			else
			{
				MessageVC.Show("资源不足");
			}
		}
	}

	private void DoCheckOverflow()
	{
		if (CheckHPOverflow())
		{
			ConfirmWindowVC.Show("当前加成超出上限，超出部分将被忽略，是否选择加成？", (yes) => {
				if (yes)
				{
					this.DoGainBoost();
				}
			}, ConfirmWindowVC.Style.YesAndNo);
		}
		else
		{
			this.DoGainBoost();
		}
	}

	private void DoGainBoost()
	{
		YamenHandler handle = new YamenHandler(YamenHandler.Module.gain,
            string.Empty,
            string.Empty,
            boostId,
			string.Empty,
            (success, retBody) => {
				if (success)
				{
					// After a successful gain the upgrade panel animates the boosted type and
					// updates through OnChange. The battle view then re-reads score, enemies and
					// HP.
					CommonObjects.Inst.yamen.Component.battle.upgrade.PlayUpgradeAnim(cfg.type);
					CommonObjects.Inst.yamen.Component.battle.upgrade.OnChange();
					CommonObjects.Inst.yamen.Component.battle.Refresh();
				}
			});
			handle.func_Send_hx();
	}
    #endregion
}
