using M4u;
using XLua;

/// <summary>
/// Rules panel (prefab Rule).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class RuleVC : M4uContextMonoBehaviour
{
}
