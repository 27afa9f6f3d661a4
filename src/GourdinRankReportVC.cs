using UnityEngine;

/// <summary>
/// Rank report of the last 围剿葛二蛋 round; PlotVC shows it while RecordManager.Inst.gourdinRankReward is set.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GourdinRankReportVC : MonoBehaviour
{
}
