using M4u;
using XLua;

/// <summary>
/// Management screen (prefab ManageUI), shown by GSManage.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ManageVC : M4uContextMonoBehaviour
{
}
