/*
 * Union ranking screen. On enable, unless the game state is GSInvalid, it requests the ranking and
 * on success makes one UnionRankItemVC per entry. When the player belongs to a union, it finds
 * that union in the list to show its name and one-based rank, and all rows get canJoin false.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class UnionRankMainVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;

	private M4uProperty<string> name = new M4uProperty<string>();
	public string Name
	{
		set { name.Value = value; }
		get { return name.Value; }
	}

	private M4uProperty<string> rank = new M4uProperty<string>();
	public string Rank
	{
		set { rank.Value = value; }
		get { return rank.Value; }
	}

	private void OnEnable()
	{
		if(GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid)
		{
			return;
		}

		Refresh();
	}

	private void Refresh()
	{
		UnionHandler handler = new UnionHandler(UnionHandler.Module.rank, null, (bool success, object retBody) =>
		{
			if(success)
			{
				SetData((UnionHandler.RetBody_Rank)retBody);
			}
		});

		handler.func_Send_hx();
	}

	private void SetData(UnionHandler.RetBody_Rank data)
	{
		alloter.ResetAllItems();

		bool canJoin = false;
		if(RecordManager.rec.LMMap.id == 0)
		{
			canJoin = true;
		}
		else
		{
			// Compares each entry's string id with the local numeric id as text; if none matches,
			// Rank and Name keep their previous values.
			for(int i = 0;i < data.rank.Length;i++)
			{
				if(data.rank[i].id == RecordManager.rec.LMMap.id.ToString())
				{
					Rank = (data.rank[i].rank + 1).ToString();
					Name = data.rank[i].name;
					break;
				}
			}
			canJoin = false;
		}

		for(int i = 0;i < data.rank.Length;i++)
		{
			GameObject go = alloter.MakeNewItem();
			UnionRankItemVC vc = go.GetComponent<UnionRankItemVC>();
			// No null check here, so every allotted item must carry UnionRankItemVC.
			vc.SetData(data.rank[i], canJoin);
		}
	}
}
