using M4u;
using XLua;

/// <summary>
/// Player info screen (prefab PlayerInfo), shown by GSPlayerInfo: the player, bound as "Player.Name", ...
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class PlayerInfoVC : M4uContextMonoBehaviour
{
	public PlayerVM Player { get; set; }

	void Awake()
	{
		Player = new PlayerVM();
	}

	void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= Player.OnChange;
	}
}
