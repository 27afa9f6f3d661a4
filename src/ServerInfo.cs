using System;
using XLua;

/// <summary>
/// One game server as the login server lists it.
/// </summary>
[Hotfix]
[Serializable]
public class ServerInfo
{
    public int id;
    public string name;
    public string location;
}
