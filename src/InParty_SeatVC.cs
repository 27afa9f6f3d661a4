/*
 * Draws one seat of an open party and relays clicks on it. A seat with no record or an empty uid
 * is shown as Empty; otherwise its guest's head sprite and name are loaded. A click on an empty
 * seat is passed, with this seat's index, to the shared in-party panel. A click on a taken seat
 * opens the other-player panel for that guest.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class InParty_SeatVC : M4u.M4uContextMonoBehaviour {
    class_Record_PartyInst_hx.class_SeatInfo_hx rec;
    int seatIdx;

    M4u.M4uProperty<Sprite> guestIcon = new M4u.M4uProperty<Sprite>();
    public Sprite GuestIcon {
        get { return guestIcon.Value; }
        set { guestIcon.Value = value; }
    }

    M4u.M4uProperty<string> guestName = new M4u.M4uProperty<string>();
    public string GuestName{
        get { return guestName.Value; }
        set { guestName.Value = value; }
    }

    M4u.M4uProperty<EPartySeatStatus> status = new M4u.M4uProperty<EPartySeatStatus>();
    public EPartySeatStatus Status {
        get { return status.Value; }
        set { status.Value = value; }
    }

    M4u.M4uProperty<bool> canJoin = new M4u.M4uProperty<bool>();
    public bool CanJoin {
        get { return canJoin.Value; }
        set { canJoin.Value = value; }
    }
	

	public void SetData (class_Record_PartyInst_hx.class_SeatInfo_hx _rec, int _seatIdx, bool _canJoin) 
    {
        rec = _rec;
        seatIdx = _seatIdx;
        if (rec == null || string.IsNullOrEmpty(rec.uid))
        {
            Status = EPartySeatStatus.Empty;
        }
        else
        {
            Status = EPartySeatStatus.Taken;
            GuestIcon = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.playerHeadPath, rec.iconId));
            GuestName = rec.recordName;
        }
        // The join button works only when the panel allows joining and the seat is empty, so a
        // taken seat always gets false.
        CanJoin = _canJoin && Status == EPartySeatStatus.Empty; // 只有空座位才有按钮的作用
    }

    public void OnCilck_TakeSeat()
    {
        // Taken seats ignore the click here whatever CanJoin holds, which guards against a button
        // that was left active.
        if (Status != EPartySeatStatus.Empty)
            return;
        CommonObjects.Inst.partyRoot.Component.inParty.OnClick_TakeSeat(seatIdx);
    }

    public void OnClick_ShowPlayer()
    {
        // Uses the same empty test as SetData, so an empty seat opens no player panel.
        if (rec == null || string.IsNullOrEmpty(rec.uid))
            return;
        CommonObjects.Inst.otherPlayer.Component.SetData(rec.uid, null);
        CommonObjects.Inst.otherPlayer.Inst.SetActive(true);
    }
}
