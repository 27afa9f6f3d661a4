using UnityEngine;
using XLua;

/// <summary>
/// Jail screen (prefab Jail), shown by GSJail. The enemy bark hides the hit tip while it talks, and
/// the prisoner buttons open the prisoner detail.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class JailVC : MonoBehaviour
{
	// the "hit him" tip
	public Transform hitTip;

	// detail window of one prisoner
	public JailPrisonerDetailVC prisonerDetail;
}
