using M4u;
using XLua;

/// <summary>
/// Create-player screen (prefab CreatePlayer), shown by GSCreatePlayer. The same screen picks a new
/// head when an avatar item is used: the inventory sets Style to ChangeIcon and the item to use.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class CreatePlayerVC : M4uContextMonoBehaviour
{
	public enum EStyle
	{
		// a new role is created
		Create,
		// the head of the existing role is changed with an item
		ChangeIcon,
	}

	M4uProperty<EStyle> style = new M4uProperty<EStyle>();
	// what the screen is opened for; the prefab switches its layout on it
	public EStyle Style
	{
		get { return style.Value; }
		set { style.Value = value; }
	}

	// the avatar item used in ChangeIcon style
	public string itemId;
}
