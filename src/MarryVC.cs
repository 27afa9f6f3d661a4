using System.Collections.Generic;
using M4u;
using XLua;

/// <summary>
/// Marriage screen (prefab Marry), shown by GSMarry. GSMarry empties the celebration list after the
/// marry map arrives and adds one entry per marriage it settles; the screen celebrates them one
/// after another.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MarryVC : M4uContextMonoBehaviour
{
	// settled marriages still to celebrate
	public List<MarryCelebrateVC.CelebrateInfo> needCelebrateChildren = new List<MarryCelebrateVC.CelebrateInfo>();

	// celebration window of one settled marriage
	public MarryCelebrateVC celebrate;

	void OnEnable()
	{
		ShowCelebrate();
	}

	/// <summary>
	/// Shows the first marriage still to celebrate and takes it off the list; with none left the
	/// window closes.
	/// </summary>
	public void ShowCelebrate()
	{
		if (needCelebrateChildren.Count > 0)
		{
			celebrate.SetData(needCelebrateChildren[0]);
			needCelebrateChildren.RemoveAt(0);
			celebrate.gameObject.SetActive(true);
		}
		else
		{
			celebrate.gameObject.SetActive(false);
		}
	}
}
