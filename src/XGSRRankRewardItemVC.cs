/*
 * Reuses the activity reward card unchanged under its own type name.
 */
using UnityEngine;
using M4u;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class XGSRRankRewardItemVC : ActivityDetailRewardCardVC
{

}
