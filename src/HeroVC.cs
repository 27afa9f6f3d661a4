using M4u;
using XLua;

/// <summary>
/// Heroes screen (prefab Heroes), shown by GSHerores.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class HeroVC : M4uContextMonoBehaviour
{
}
