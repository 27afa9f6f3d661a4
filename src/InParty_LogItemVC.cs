using M4u;
using XLua;

/// <summary>
/// One row of a feast's seating log: who took a seat, when, and what it added.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class InParty_LogItemVC : M4uContextMonoBehaviour
{
	M4uProperty<int> index = new M4uProperty<int>();
	public int Index { get { return index.Value; } set { index.Value = value; } }

	M4uProperty<string> guestName = new M4uProperty<string>();
	public string GuestName { get { return guestName.Value; } set { guestName.Value = value; } }

	M4uProperty<string> time = new M4uProperty<string>();
	public string Time { get { return time.Value; } set { time.Value = value; } }

	M4uProperty<int> add = new M4uProperty<int>();
	public int Add { get { return add.Value; } set { add.Value = value; } }

	/// <summary>
	/// _index is the row number shown (counted from 1 by the log list).
	/// </summary>
	public void SetData(int _index, class_Record_PartyInst_hx.class_SeatInfo_hx _seat)
	{
		Index = _index;
		GuestName = _seat.recordName;
		Time = CommonFunctions.MakeDataTimeString(_seat.time);
		Add = _seat.add;
	}
}
