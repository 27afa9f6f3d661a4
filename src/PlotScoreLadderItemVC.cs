/*
 * One row of the score ladder, with bindable rank, player name and long score, each exposed
 * through a C# property over its M4uProperty Value. PlotScoreLadderVC fills it for each list row
 * and for the player's own row.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotScoreLadderItemVC : M4u.M4uContextMonoBehaviour
{
    public M4u.M4uProperty<int> rank = new M4u.M4uProperty<int>();
    public M4u.M4uProperty<string> playerName = new M4u.M4uProperty<string>();
    public M4u.M4uProperty<long> score = new M4u.M4uProperty<long>();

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

    public long Score
    {
        get { return score.Value; }
        set { score.Value = value; }
    }

}
