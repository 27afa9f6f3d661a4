using UnityEngine;

/// <summary>
/// Raid log window of 蒙古军来袭: the wave reached, its boss and the hp left, and the plot points.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MongoliaLogVC : M4u.M4uContextMonoBehaviour
{
    public M4u.M4uProperty<int> wave = new M4u.M4uProperty<int>();
    public M4u.M4uProperty<string> bossName = new M4u.M4uProperty<string>();
    public M4u.M4uProperty<long> bossHP = new M4u.M4uProperty<long>();
    public M4u.M4uProperty<int> integral = new M4u.M4uProperty<int>();

    public int Wave
    {
        get { return wave.Value; }
        set { wave.Value = value; }
    }

    public string BossName
    {
        get { return bossName.Value; }
        set { bossName.Value = value; }
    }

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

    /// <summary>
    /// A log without the plot record leaves the window as it was.
    /// </summary>
    public void SetData(PlotHandler.RetBody_Mongolia_Log _log)
    {
        if (_log.PlotMap == null)
            return;

        Wave = _log.PlotMap.wave;
        BossHP = _log.PlotMap.hp;
        Integral = _log.PlotMap.integral;
        var entry = ConfigManager.Inst.config_PlotNoonTable.FindWave(_log.PlotMap.wave);
        if (entry != null)
        {
            BossName = entry.name;
        }
    }
}
