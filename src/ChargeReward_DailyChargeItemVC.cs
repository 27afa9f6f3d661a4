using M4u;
using XLua;

/// <summary>
/// One row of the daily-charge rewards: the day, the charge to reach and the rewards, one ItemVC
/// cell each.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChargeReward_DailyChargeItemVC : M4uContextMonoBehaviour
{
	// one ItemVC cell per reward
	public UIItemAlloter alloter;

	M4uProperty<int> day = new M4uProperty<int>();
	public int Day { get { return day.Value; } set { day.Value = value; } }

	M4uProperty<int> charge = new M4uProperty<int>();
	public int Charge { get { return charge.Value; } set { charge.Value = value; } }

	public void SetData(class_Config_ChargeDayReward_hx.class_Entry_hx _cfg)
	{
		Day = _cfg.day;
		Charge = _cfg.charge;

		alloter.ResetAllItems();
		for (int i = 0; i < _cfg.rewards.Count; i++)
		{
			ItemVC item = alloter.MakeNewItemAndGetComponent<ItemVC>();
			item.SetData(_cfg.rewards[i]);
		}
	}
}
