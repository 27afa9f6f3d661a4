using M4u;
using XLua;

/// <summary>
/// Player info screen (prefab PlayerInfo), shown by GSPlayerInfo.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class PlayerInfoVC : M4uContextMonoBehaviour
{
}
