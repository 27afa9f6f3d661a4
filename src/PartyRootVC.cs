using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Root of the Party prefab, shown by GSParty: holds the feast panels, which reach each other
/// through CommonObjects.Inst.partyRoot.Component. It opens a feast by its host's id, holds new
/// feasts and reports the player's ended one.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class PartyRootVC : MonoBehaviour
{
	// window of one open feast
	public InPartyVC inParty;
	// gift picker shown before taking a seat
	public PartyGiftVC partyGift;
	// reward popup shown after taking a seat
	public Party_JoinRewardVC joinReward;
	// main feast window
	public Party_MainVC main;
	// report of the player's ended feast
	public Party_PartyReportVC partyReport;
	// notice of a feast just held
	public Party_CreateSuccessVC createSuccess;
	// id of the host whose feast to open
	public InputField uidInput;

	/// <summary>
	/// The player's ended feast is reported when the screen opens.
	/// </summary>
	void OnEnable()
	{
		if (RecordManager.rec == null || !CheckPartyEnd())
		{
			return;
		}
		new PartyHandler(PartyHandler.Module.report, new PartyHandler.PostBody.Extension(), (success, ret) => {
			if (success)
			{
				partyReport.SetData((class_Record_PartyEnd_hx)ret);
				CommonFunctions.Show(partyReport.gameObject);
			}
		}).func_Send_hx();
	}

	/// <summary>
	/// True when the player's newest feast in the party record has run its time
	/// (start + partyDuration reached on the server clock); false without a feast.
	/// </summary>
	public bool CheckPartyEnd()
	{
		class_Record_PartyInst_hx party = Party_MainVC.FindNewestParty();
		if (party == null)
		{
			return false;
		}
		return party.time + ConstantConfigManager.Inst.partyDuration <= NetConfigManager.Inst.SimServerTime;
	}

	/// <summary>
	/// Opens the feast of the host whose id is entered in place of the main window.
	/// </summary>
	public void OnClick_Search()
	{
		var extension = new PartyHandler.PostBody.Extension();
		extension.user_id = uidInput.text;
		new PartyHandler(PartyHandler.Module.find, extension, (success, ret) => {
			if (success)
			{
				inParty.SetData(((PartyHandler.RetBody_Open)ret).open);
				CommonFunctions.Hide(main.gameObject);
				CommonFunctions.Show(inParty.gameObject);
			}
		}).func_Send_hx();
	}

	/// <summary>
	/// Holds a feast of that size (EPartySize) and shows its notice.
	/// </summary>
	public void OnClick_Create(int _size)
	{
		var extension = new PartyHandler.PostBody.Extension();
		extension.index = _size;
		new PartyHandler(PartyHandler.Module.create, extension, (success, ret) => {
			if (success)
			{
				main.Refresh();
				createSuccess.SetData(((PartyHandler.RetBody_Open)ret).open);
				CommonFunctions.Show(createSuccess.gameObject);
			}
		}).func_Send_hx();
	}
}
