using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Jail screen (prefab Jail), shown by GSJail. The enemy bark hides the hit tip while it talks, and
/// the prisoner buttons open the prisoner detail. The jail's refresh (JailHandler) opens the
/// unlocked popup for a prisoner new to the record and hands its reward to the item thrower.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class JailVC : MonoBehaviour
{
	// the "hit him" tip
	public Transform hitTip;

	// detail window of one prisoner
	public JailPrisonerDetailVC prisonerDetail;

	// progress bar of the prisoners held
	public JailNavController nav;

	// popup of a newly held prisoner
	public JailUnlockPrisonerVC unlockPrisoner;

	// throws the reward's items
	public JailItemThrower itemThrower;

	/// <summary>
	/// The last prisoner held is the current one; those before it are killed.
	/// </summary>
	void OnEnable()
	{
		List<string> prisoners = RecordManager.rec.jailMap.List;
		nav.InitPrisonerList(prisoners);
		nav.SetCurrent(prisoners.Count - 1);
		itemThrower.Throw();
	}
}
