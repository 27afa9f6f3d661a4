using System;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// One child of the player (value of rec.chidrenMap). The server names its stage "mode".
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_Child_hx
{
    public string name;
    public string IDC;
    [JsonProperty("mode")]
    public ChildMode childMode;
}
