using M4u;
using XLua;

/// <summary>
/// Affairs screen (prefab Affair), shown by GSAffair.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MasterVC : M4uContextMonoBehaviour
{
}
