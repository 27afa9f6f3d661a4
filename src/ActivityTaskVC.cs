using M4u;
using XLua;

/// <summary>
/// Activity task screen (prefab ActivityTask), shown by GSActivityTask.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ActivityTaskVC : M4uContextMonoBehaviour
{
}
