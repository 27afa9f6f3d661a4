using UnityEngine;
using XLua;

/// <summary>
/// Root of the Yamen prefab: holds its sub-panels, which reach each other through
/// CommonObjects.Inst.yamen.Component.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class YamenVC : MonoBehaviour
{
	// Which record the panels read: Yamen = rec.yamenMap (the local yamen), KF = rec.gvgMap (cross-server).
	// The Yamen prefab is the local yamen entered through GSYamen.
	public YamenKF kf = YamenKF.Yamen;

	public YamenBattleVC battle;
	public YamenMainVC main;
	public YamenHeroListVC heroList;
	// 消息面板
	public YamenMsgVC message;
	// 排行面板
	public YamenRankVC rank;
	// cross-server rank reward panel (the rule panel's reward button)
	public YamenKFRankVC Rank;
	// 出使结束面板
	public YamenBattleEndVC battleEnd;

	/// <summary>
	/// The prefab opens on the main panel; the other panels stay hidden until their buttons open them.
	/// </summary>
	private void Awake()
	{
		battle.gameObject.SetActive(false);
		heroList.gameObject.SetActive(false);
		message.gameObject.SetActive(false);
		rank.gameObject.SetActive(false);
		battleEnd.gameObject.SetActive(false);
	}
}
