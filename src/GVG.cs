using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// The cross-server yamen event (rec.gvgMap.gvg): id "areaA:areaB", score[0] and score[1] of the
/// two areas, start and end in server seconds.
/// </summary>
[Hotfix]
[Serializable]
public class GVG
{
    public string id;
    public List<int> score = new List<int>();
    public bool join;
    public bool get;
    public long start;
    public long end;
}
