using M4u;
using XLua;

/// <summary>
/// Welfare and sign-in screen (prefab Fuli), shown by GSFuli.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class FuliVC : M4uContextMonoBehaviour
{
}
