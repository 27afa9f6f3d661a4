using UnityEngine;
using XLua;

/// <summary>
/// Root of the Party prefab, shown by GSParty: holds the feast panels, which reach each other
/// through CommonObjects.Inst.partyRoot.Component.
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
}
