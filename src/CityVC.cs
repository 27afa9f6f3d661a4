using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// City screen (prefab CityUI), shown by GSCity. The tutorial puts the scrolled city map back at its
/// start through scroll.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class CityVC : MonoBehaviour
{
	// the scrolled city map ("CityUI/Scroll View")
	public ScrollRect scroll;
}
