using M4u;
using XLua;

/// <summary>
/// The alert panel (prefab _Prefabs/_UIRoot/Alert). Nothing in the code calls into it; its
/// content comes from the prefab.
/// </summary>
[Hotfix]
public class AlertVC : M4uContextMonoBehaviour
{
}
