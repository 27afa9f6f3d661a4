using M4u;
using XLua;

/// <summary>
/// Children screen (prefab Child), shown by GSChild.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChildVC : M4uContextMonoBehaviour
{
}
