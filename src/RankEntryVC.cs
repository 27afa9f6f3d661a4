using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// One row of a ranking (yamen, XGSR, feast guests). Ranks come 0-based from the server and show
/// 1-based; past 1000 (or unranked, -1) the row shows "1000+". Tapping a player's row opens their info.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class RankEntryVC : M4uContextMonoBehaviour
{
	public enum EEntityType
	{
		Person,
		Union,
	}

	// 个人或联盟条目
	public EEntityType entityType;

	// uid of the player, or id of the alliance
	private string id;

	M4uProperty<string> rank = new M4uProperty<string>();
	public string Rank { get { return rank.Value; } set { rank.Value = value; } }

	M4uProperty<string> name = new M4uProperty<string>();
	public string Name { get { return name.Value; } set { name.Value = value; } }

	// 官职或称号
	M4uProperty<string> idc = new M4uProperty<string>();
	public string Idc { get { return idc.Value; } set { idc.Value = value; } }

	M4uProperty<long> score = new M4uProperty<long>();
	public long Score { get { return score.Value; } set { score.Value = value; } }

	private static string MakeRankText(int rankIdx)
	{
		if (rankIdx >= 0 && rankIdx < 1000)
		{
			return (rankIdx + 1).ToString();
		}
		return "1000+";
	}

	private void SetData(int rankIdx, string _id, string _name, string _idc, long _score)
	{
		this.id = _id;
		this.Rank = MakeRankText(rankIdx);
		this.Name = _name;
		this.Idc = _idc;
		this.Score = _score;
	}

	public void SetData(RankHandler.RetBody_Get.RankEntry _entry)
	{
		this.SetData(_entry.rank, _entry.uid, _entry.recordName, _entry.idcText, _entry.score);
	}

	/// <summary>
	/// The player's own place (extension of a rank reply).
	/// </summary>
	public void SetData(RankHandler.RetBody_Get.Extension _mine)
	{
		class_PlayerRecord_Main_hx rec = RecordManager.rec;
		this.SetData(_mine.rank, rec.uid, rec.recordName, CommonFunctions.GetIdcName(rec.guanzhiLevel, rec.playerIdc), _mine.score);
	}

	public void SetData(int _rankIdx, string _name, string _id, int _score)
	{
		this.SetData(_rankIdx, _id, _name, string.Empty, _score);
	}

	/// <summary>
	/// _rank counts from 1 here (the visitor list's position).
	/// </summary>
	public void SetData(int _rank, string _uid, class_Record_PartyMap_hx.class_Visitor_hx _visitor)
	{
		this.SetData(_rank - 1, _uid, _visitor.recordName, string.Empty, _visitor.score);
	}

	/// <summary>
	/// _rankIdx counts from 0 (the guest's index in the feast report).
	/// </summary>
	public void SetData(int _rankIdx, class_Record_PartyEnd_hx.class_Guest_hx _guest)
	{
		this.SetData(_rankIdx, _guest.uid, _guest.recordName, string.Empty, _guest.score);
	}

	public void OnClick_Head()
	{
		if (entityType == EEntityType.Person && !string.IsNullOrEmpty(this.id))
		{
			CommonObjects.Inst.otherPlayer.Component.SetData(this.id, null);
			CommonObjects.Inst.otherPlayer.Inst.SetActive(true);
		}
	}
}
