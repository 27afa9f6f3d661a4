using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// Rankings screen (prefab Rank), shown by GSRank: the rows of one ranking (power first) with the
/// player's own place, and its reward.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class RankVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;
	public RankEntryVC myInfo;

	RankHandler.Module module = RankHandler.Module.power;

	void OnEnable()
	{
		Refresh();
	}

	/// <summary>
	/// _module is a RankHandler.Module value.
	/// </summary>
	public void OnClick_Tab(int _module)
	{
		module = (RankHandler.Module)_module;
		Refresh();
	}

	public void OnClick_Reward()
	{
		RankHandler handler = new RankHandler(module, RankHandler.EXC_REWARD, (bool success, object retBody) =>
		{
			if (success)
			{
				MessageVC.Show("领取成功");
			}
		});
		handler.func_Send_hx();
	}

	void Refresh()
	{
		RankHandler handler = new RankHandler(module, RankHandler.EXC_GET, (bool success, object retBody) =>
		{
			// A reply that does not parse comes as success with no body.
			if (success && retBody != null)
			{
				SetData((RankHandler.RetBody_Get)retBody);
			}
		});
		handler.func_Send_hx();
	}

	void SetData(RankHandler.RetBody_Get data)
	{
		myInfo.SetData(data.extension);

		alloter.ResetAllItems();
		for (int i = 0; i < data.rank.Count; i++)
		{
			GameObject go = alloter.MakeNewItem();
			go.GetComponent<RankEntryVC>().SetData(data.rank[i]);
		}
	}
}
