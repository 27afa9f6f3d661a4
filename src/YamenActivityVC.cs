using UnityEngine;
using XLua;

/// <summary>
/// Root of the YamenActivity prefab, shown by GSYamenActivity.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class YamenActivityVC : MonoBehaviour
{
}
