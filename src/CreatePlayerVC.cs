using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Create-player screen (prefab CreatePlayer), shown by GSCreatePlayer. It makes the player's role and
/// goes on to Home. The same screen picks a new head when an avatar item is used: the inventory sets
/// Style to ChangeIcon and the item to use.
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

	public InputField nameInput;

	M4uProperty<int> sex = new M4uProperty<int>() { Value = (int)Gender.MALE };
	public int Sex
	{
		get { return sex.Value; }
		set { sex.Value = value; }
	}

	M4uProperty<string> iconId = new M4uProperty<string>() { Value = "1" };
	public string IconId
	{
		get { return iconId.Value; }
		set { iconId.Value = value; }
	}

	public void OnClick_Sex(int _sex)
	{
		Sex = _sex;
	}

	public void OnClick_Icon(string _iconId)
	{
		IconId = _iconId;
	}

	/// <summary>
	/// Create style: makes the role with the name, sex and head chosen, then enters Home with the
	/// tutorial started. ChangeIcon
	/// style: uses the avatar item with the head chosen, then goes back to the inventory.
	/// </summary>
	public void OnClick_Yes()
	{
		if (Style == EStyle.ChangeIcon)
		{
			new PropsUseHandler(itemId, string.Empty, string.Empty, 1, string.Empty, IconId, (success, ret) =>
			{
				if (success)
					GameStateManager.Inst.ToState(GameStateEnum.Inventory);
				else
					MessageVC.Show("使用失败");
			}).func_Send_hx();
			return;
		}

		string name = nameInput.text;
		if (string.IsNullOrEmpty(name))
		{
			MessageVC.Show("名字不能为空");
			return;
		}
		new CreateRoleHandler(name, Sex, IconId, (success) =>
		{
			if (success)
			{
				// The new role starts the tutorial; the state change runs its first step at Home.
				TutorialMgr.instance.InitTutorial();
				TutorialMgr.instance.doTutorial = true;
				LoginVC.EnterGame();
			}
			else
				MessageVC.Show("创建角色失败");
		}).func_Send_hx();
	}
}
