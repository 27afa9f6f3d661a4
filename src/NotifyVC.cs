using M4u;
using XLua;

/// <summary>
/// Notice panel (prefab Notify).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class NotifyVC : M4uContextMonoBehaviour
{
}
