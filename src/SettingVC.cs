using M4u;
using XLua;

/// <summary>
/// Settings panel (prefab Setting).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class SettingVC : M4uContextMonoBehaviour
{
}
