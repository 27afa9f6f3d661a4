/*
 * One row of the kill ladder, with bindable rank, player name and kill time. Each is exposed
 * through a C# property that reads or writes its M4uProperty Value, and PlotKillLadderVC fills one
 * row per ranking entry.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotKillLadderItemVC : M4u.M4uContextMonoBehaviour
{
    public M4u.M4uProperty<int> rank = new M4u.M4uProperty<int>();
    public M4u.M4uProperty<string> playerName = new M4u.M4uProperty<string>();
    public M4u.M4uProperty<string> killTime = new M4u.M4uProperty<string>();

    public int Rank
    {
        get { return rank.Value; }
        set { rank.Value = value; }
    }

    public string PlayerName
    {
        get { return playerName.Value; }
        set { playerName.Value = value; }
    }

    public string KillTime
    {
        get { return killTime.Value; }
        set { killTime.Value = value; }
    }
}
