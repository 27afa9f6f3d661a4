using UnityEngine;

/// <summary>
/// 围剿葛二蛋 battle view of the plot screen (PlotVC shows it in the boss window).
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GourdinVC : MonoBehaviour
{
}
