using M4u;
using XLua;

/// <summary>
/// Main feast window (PartyRootVC.main): the player's own feast while it runs, the joins left today
/// and the feast points.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Party_MainVC : M4uContextMonoBehaviour
{
	M4uProperty<bool> hasParty = new M4uProperty<bool>();
	// the player's newest feast is still running
	public bool HasParty { get { return hasParty.Value; } set { hasParty.Value = value; } }

	M4uProperty<string> partyName = new M4uProperty<string>();
	public string PartyName { get { return partyName.Value; } set { partyName.Value = value; } }

	M4uProperty<int> memberNow = new M4uProperty<int>();
	public int MemberNow { get { return memberNow.Value; } set { memberNow.Value = value; } }

	M4uProperty<int> maxMember = new M4uProperty<int>();
	public int MaxMember { get { return maxMember.Value; } set { maxMember.Value = value; } }

	M4uProperty<string> endTime = new M4uProperty<string>();
	public string EndTime { get { return endTime.Value; } set { endTime.Value = value; } }

	M4uProperty<int> times = new M4uProperty<int>();
	// joins left today
	public int Times { get { return times.Value; } set { times.Value = value; } }

	M4uProperty<int> integral = new M4uProperty<int>();
	public int Integral { get { return integral.Value; } set { integral.Value = value; } }

	void OnEnable()
	{
		if (RecordManager.rec == null)
		{
			return;
		}
		Refresh();
	}

	/// <summary>
	/// Redraws the window from the party record; called again when the feast ends.
	/// </summary>
	public void Refresh()
	{
		var partyMap = RecordManager.rec.PartyMap;
		Times = partyMap.times;
		Integral = partyMap.integral;

		class_Record_PartyInst_hx party = FindNewestParty();
		long end = 0;
		if (party != null)
		{
			end = party.time + ConstantConfigManager.Inst.partyDuration;
		}
		HasParty = party != null && end > NetConfigManager.Inst.SimServerTime;
		if (HasParty)
		{
			PartyName = PartyHelper.GetPartyNameBySize(party.up);
			MemberNow = party.joins;
			MaxMember = party.up;
			EndTime = CommonFunctions.MakeDataTimeString(end);
		}
	}

	/// <summary>
	/// The player's feast with the latest start time, or null when the player has held none.
	/// </summary>
	public static class_Record_PartyInst_hx FindNewestParty()
	{
		class_Record_PartyInst_hx newest = null;
		var list = RecordManager.rec.PartyMap.myparty;
		for (int i = 0; i < list.Count; i++)
		{
			if (newest == null || list[i].time > newest.time)
			{
				newest = list[i];
			}
		}
		return newest;
	}
}
