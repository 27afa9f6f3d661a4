using M4u;
using XLua;

/// <summary>
/// Daily task screen (prefab DailyTask), shown by GSDailyTask.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class DailyTaskVC : M4uContextMonoBehaviour
{
}
