using M4u;
using XLua;

/// <summary>
/// Charge reward screen (prefab ChargeReward), shown by GSChargeReward.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChargeRewardVC : M4uContextMonoBehaviour
{
	// the daily-charge rewards of the current loop (refreshes itself on enable and record change)
	public YamenPRankViewVC dailyCharge;
}
