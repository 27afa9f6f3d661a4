using System;
using XLua;

/// <summary>
/// Holds the reply shape of another player's base info. Nothing sends a PlayerInfoHandler itself;
/// WorldRoleHandler (player_base_info_internal) parses its replies into RetBody.
/// </summary>
[Hotfix]
public class PlayerInfoHandler
{
    /// <summary>
    /// The public profile of one player, named like the player record fields it mirrors.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public string uid;
        public string recordName;
        public string iconId;
        public string Clothes;
        public string playerIdc;
        public int vipLevel;
        public int guanzhiLevel;
    }
}
