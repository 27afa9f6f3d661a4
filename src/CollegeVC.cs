using M4u;
using XLua;

/// <summary>
/// College screen (prefab College), shown by GSCollege.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class CollegeVC : M4uContextMonoBehaviour
{
}
