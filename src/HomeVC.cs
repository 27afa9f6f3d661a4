using M4u;
using XLua;

/// <summary>
/// Home screen (prefab HomeUI), shown by GSHome.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class HomeVC : M4uContextMonoBehaviour
{
}
