using M4u;
using XLua;

/// <summary>
/// Activity exchange screen (prefab ActivityExchange), shown by GSActivityExchange.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ActivityExchangeVC : M4uContextMonoBehaviour
{
}
