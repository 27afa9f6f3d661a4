using M4u;
using XLua;

/// <summary>
/// Rankings screen (prefab Rank), shown by GSRank.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class RankVC : M4uContextMonoBehaviour
{
}
