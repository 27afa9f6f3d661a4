using M4u;
using XLua;

/// <summary>
/// Profile of another player (prefab OtherPlayerInfo), opened from chat, the alliance member list
/// and feast seats. SetData asks the server for the player's base info and shows it when it arrives.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class OtherPlayerInfoVC : M4uContextMonoBehaviour
{
	// the player's bust (head over clothes)
	public BustVC bust;

	M4uProperty<string> uid = new M4uProperty<string>();
	public string Uid { get { return uid.Value; } set { uid.Value = value; } }

	M4uProperty<string> serverId = new M4uProperty<string>();
	// the player's server; empty for a player of the own server
	public string ServerId { get { return serverId.Value; } set { serverId.Value = value; } }

	M4uProperty<string> playerName = new M4uProperty<string>();
	public string PlayerName { get { return playerName.Value; } set { playerName.Value = value; } }

	M4uProperty<int> vipLevel = new M4uProperty<int>();
	public int VipLevel { get { return vipLevel.Value; } set { vipLevel.Value = value; } }

	M4uProperty<int> guanzhiLevel = new M4uProperty<int>();
	public int GuanzhiLevel { get { return guanzhiLevel.Value; } set { guanzhiLevel.Value = value; } }

	M4uProperty<string> idcName = new M4uProperty<string>();
	// king title, or the name of the guanzhi level
	public string IdcName { get { return idcName.Value; } set { idcName.Value = value; } }

	/// <summary>
	/// The panel shows the uid at once and the rest once the reply arrives; until then, and after a
	/// failed lookup, the rest is blank.
	/// </summary>
	public void SetData(string _uid, string _serverId)
	{
		Uid = _uid;
		ServerId = _serverId ?? string.Empty;
		PlayerName = string.Empty;
		VipLevel = 0;
		GuanzhiLevel = 0;
		IdcName = string.Empty;

		WorldRoleHandler handler = new WorldRoleHandler(_uid, (success, retBody) =>
		{
			if (success && retBody != null)
			{
				Show((PlayerInfoHandler.RetBody)retBody);
			}
		});
		handler.func_Send_hx();
	}

	void Show(PlayerInfoHandler.RetBody _info)
	{
		PlayerName = _info.recordName;
		VipLevel = _info.vipLevel;
		GuanzhiLevel = _info.guanzhiLevel;
		IdcName = CommonFunctions.GetIdcName(_info.guanzhiLevel, _info.playerIdc);
		bust.SetData(_info.iconId, _info.guanzhiLevel, _info.Clothes);
	}
}
