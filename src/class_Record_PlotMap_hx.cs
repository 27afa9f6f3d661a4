using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The plot (蒙古/围剿) record of the player (rec.PlotMap).
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_PlotMap_hx
{
    public int wave;
    public long hp;
    /// <summary>
    /// Hp left of the 葛二蛋 boss (the Boss requests).
    /// </summary>
    public long bosshp;
    /// <summary>
    /// Status of the heroes that have fought, by hero id.
    /// </summary>
    public Dictionary<string, int> battleOut = new Dictionary<string, int>();
    public int integral;
}
