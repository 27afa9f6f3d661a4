/*
 * One row of the union ranking. SetData copies a rank entry into bindable properties, and the
 * row's buttons either join that union or open its info panel. Joining first checks the local
 * cooldown and then sends a join request. On success, the callback separates joining directly,
 * where the local union id is now nonzero, from a request waiting for approval.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class UnionRankItemVC : M4uContextMonoBehaviour
{
	private UnionHandler.RetBody_Rank.RankEntry data;
	private M4uProperty<int> rank = new M4uProperty<int>();
	public int Rank
	{
		set { rank.Value = value; }
		get { return rank.Value; }
	}

	private M4uProperty<string> name = new M4uProperty<string>();
	public string Name
	{
		set { name.Value = value; }
		get { return name.Value; }
	}

	private M4uProperty<int> level = new M4uProperty<int>();
	public int Level
	{
		set { level.Value = value; }
		get { return level.Value; }
	}

	private M4uProperty<string> owner = new M4uProperty<string>();
	public string Owner
	{
		set { owner.Value = value; }
		get { return owner.Value; }
	}

	private M4uProperty<long> power = new M4uProperty<long>();
	public long Power
	{
		set { power.Value = value; }
		get { return power.Value; }
	}

	private M4uProperty<int> memberNow = new M4uProperty<int>();
	public int MemberNow
	{
		set { memberNow.Value = value; }
		get { return memberNow.Value; }
	}

	private M4uProperty<int> maxMember = new M4uProperty<int>();
	public int MaxMember
	{
		set { maxMember.Value = value; }
		get { return maxMember.Value; }
	}

	private M4uProperty<bool> canJoin = new M4uProperty<bool>();
	public bool CanJoin
	{
		set { canJoin.Value = value; }
		get { return canJoin.Value; }
	}

	public void SetData(UnionHandler.RetBody_Rank.RankEntry _data, bool _canJoin)
	{
		data = _data;
		Name = data.name;
		Level = data.level;
		Owner = data.adminName;
		Power = data.power;
		MemberNow = data.member;
		MaxMember = data.up;
		// Entries carry a zero-based rank and the display is one-based, so 0 shows as 1.
		Rank = data.rank + 1;
		CanJoin = _canJoin;
	}

	public void OnClick_Join()
	{
		if(RecordManager.rec.LMMap.IsInUnionCD())
		{
			// No request is sent while the cooldown applies.
			MessageVC.Show("退出联盟后1天无法加入联盟");
		}
		else
		{
			DoJoin();
		}
	}

	private void DoJoin()
	{
		UnionHandler.Extension_UnionId extension = new UnionHandler.Extension_UnionId();
		// The entry id is a string; Convert.ToInt32 needs it to be a decimal integer, so "12"
		// becomes 12.
		extension.unionId = System.Convert.ToInt32(data.id);

		UnionHandler handler = new UnionHandler(UnionHandler.Module.join, extension, (bool success, object retBody) =>
		{
			if(success)
			{
				// A nonzero id after success means the player is now in a union, so the root view
				// is refreshed.
				if(RecordManager.rec.LMMap.id != 0)
				{
					CommonObjects.Inst.union.Component.Refresh();
				}
				else
				{
					class_Record_Union_hx.class_JoinInfo_hx info = RecordManager.rec.LMMap.joinInfo;
					// Otherwise a message shows only if join requests are pending; with a null or
					// empty req nothing is shown.
					if(info != null && info.req != null && info.req.Count > 0)
					{
						MessageVC.Show("正在等待审批");
					}
				}
			}
		});
		handler.func_Send_hx();
	}

	public void OnClick()
	{
		CommonObjects.Inst.union.Component.unionInfo.SetData(System.Convert.ToInt32(data.id));
		CommonObjects.Inst.union.Component.unionInfo.gameObject.SetActive(true);
	}
}
