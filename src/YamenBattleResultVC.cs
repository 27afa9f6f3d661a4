using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// Result of one attack in the yamen battle. YamenBattleVC fills it before the attack animation and
/// shows it when the animation ends; closing it hands control back through onClose.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class YamenBattleResultVC : M4uContextMonoBehaviour
{
	public delegate void Delegate();

	Delegate onClose;

	M4uProperty<bool> isWin = new M4uProperty<bool>();
	public bool IsWin { get { return isWin.Value; } set { isWin.Value = value; } }

	// 敌人名称
	M4uProperty<string> enemyName = new M4uProperty<string>();
	public string EnemyName { get { return enemyName.Value; } set { enemyName.Value = value; } }

	// 造成伤害
	M4uProperty<long> damageDealt = new M4uProperty<long>();
	public long DamageDealt { get { return damageDealt.Value; } set { damageDealt.Value = value; } }

	// 受到伤害
	M4uProperty<long> damageTaken = new M4uProperty<long>();
	public long DamageTaken { get { return damageTaken.Value; } set { damageTaken.Value = value; } }

	// 剩余血量
	M4uProperty<long> hpLeft = new M4uProperty<long>();
	public long HpLeft { get { return hpLeft.Value; } set { hpLeft.Value = value; } }

	// 连胜次数，失败为0
	M4uProperty<int> streak = new M4uProperty<int>();
	public int Streak { get { return streak.Value; } set { streak.Value = value; } }

	public void SetData(YamenHandler.class_RetBody_Battle_hx _ret, long _dealt, long _taken, string _enemyName, Delegate _onClose, int _streak)
	{
		this.SetData(_ret.isWin, _ret.Ahp, _dealt, _taken, _enemyName, _onClose, _streak);
	}

	public void SetData(YamenHandler.class_gvgRetBody_Battle_hx _ret, long _dealt, long _taken, string _enemyName, Delegate _onClose, int _streak)
	{
		this.SetData(_ret.isWin, _ret.Ahp, _dealt, _taken, _enemyName, _onClose, _streak);
	}

	private void SetData(bool _isWin, long _hpLeft, long _dealt, long _taken, string _enemyName, Delegate _onClose, int _streak)
	{
		this.IsWin = _isWin;
		this.HpLeft = _hpLeft;
		this.DamageDealt = _dealt;
		this.DamageTaken = _taken;
		this.EnemyName = _enemyName;
		this.Streak = _streak;
		this.onClose = _onClose;
	}

	/// <summary>
	/// Hides the panel before calling onClose: YamenBattleVC.CheckRefreshEnemy refreshes only once
	/// this panel is inactive.
	/// </summary>
	public void OnClick_Close()
	{
		gameObject.SetActive(false);
		if (this.onClose != null)
		{
			this.onClose();
		}
	}
}
