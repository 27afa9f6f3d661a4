using UnityEngine;

/// <summary>
/// 围剿葛二蛋 battle view of the plot screen (PlotVC shows it in the boss window): the boss's hp left
/// and the plot points, from the plot record the boss requests brought.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GourdinVC : M4u.M4uContextMonoBehaviour
{
    public M4u.M4uProperty<long> bossHP = new M4u.M4uProperty<long>();
    public M4u.M4uProperty<int> integral = new M4u.M4uProperty<int>();

    public long BossHP
    {
        get { return bossHP.Value; }
        set { bossHP.Value = value; }
    }

    public int Integral
    {
        get { return integral.Value; }
        set { integral.Value = value; }
    }

    private void OnEnable()
    {
        if (RecordManager.rec != null)
        {
            BossHP = RecordManager.rec.PlotMap.bosshp;
            Integral = RecordManager.rec.PlotMap.integral;
        }
    }
}
