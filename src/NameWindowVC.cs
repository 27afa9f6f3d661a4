using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Window asking for a new player name (prefab NameWindow). Show opens it with an empty input; the
/// callback gets (true, name) on Yes and (false, "") on No.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class NameWindowVC : MonoBehaviour
{
	public delegate void Delegate(bool yes, string name);

	Delegate del;

	// where the name is typed
	public InputField nameInput;

	public static void Show(Delegate _del)
	{
		NameWindowVC vc = CommonObjects.Inst.nameWindow.Component;
		vc.gameObject.SetActive(true);
		vc.del = _del;
		vc.nameInput.text = string.Empty;
	}

	/// <summary>
	/// An empty name or one holding a banned word keeps the window open and sends nothing.
	/// </summary>
	public void OnClick_Yes()
	{
		string name = nameInput.text.Trim();
		if (name.Length <= 0)
		{
			MessageVC.Show("不能为空");
			return;
		}
		if (IllegalWordsHelper.instance.CheckIllegalWords(name))
		{
			MessageVC.Show("名字中含有非法字符");
			return;
		}

		// Hidden before the callback so the callback can open the window again.
		gameObject.SetActive(false);
		if (del != null)
		{
			del(true, name);
		}
	}

	public void OnClick_No()
	{
		gameObject.SetActive(false);
		if (del != null)
		{
			del(false, string.Empty);
		}
	}
}
