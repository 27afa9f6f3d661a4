using M4u;
using XLua;

/// <summary>
/// Story panel (prefab Story).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class StoryVC : M4uContextMonoBehaviour
{
}
