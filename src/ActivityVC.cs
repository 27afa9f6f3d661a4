using UnityEngine;
using XLua;

/// <summary>
/// Activity screen (prefab Activity), shown by GSActivity. Activity cards open the detail panel.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ActivityVC : MonoBehaviour
{
	// detail of one activity
	public ActivityDetailVC detail;
}
