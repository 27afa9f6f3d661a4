using M4u;
using XLua;

/// <summary>
/// Boss screen (prefab BossUI), shown by GSBoss.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BossVC : M4uContextMonoBehaviour
{
}
