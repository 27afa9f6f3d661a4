using M4u;
using XLua;

/// <summary>
/// Charge reward screen (prefab ChargeReward), shown by GSChargeReward.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChargeRewardVC : M4uContextMonoBehaviour
{
}
