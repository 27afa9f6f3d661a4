using UnityEngine;
using XLua;

/// <summary>
/// Login screen (prefab Login), shown by GSLogin, which starts the asset bundle loading through it.
/// Its button signs in with the channel SDK, has the login server list the servers, chooses one and
/// enters the game: Home, or CreatePlayer for an account with no role on that server yet.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class LoginVC : MonoBehaviour
{
	// loads the game's asset bundles in the background
	public AssetBundleLoader assetbundle;

	void OnEnable()
	{
		Debug.Log("LoginVC: the login screen is shown");
	}

	public void OnClick_Login()
	{
		SDkManager.Inst.Login((success, token, uid) =>
		{
			if (!success)
			{
				MessageVC.Show("登录失败");
				return;
			}
			new LoginWithQuickSDKUerInfoHandler(token, uid, OnLoginServerDone).func_Send_hx();
		});
	}

	void OnLoginServerDone(bool success, object retBody)
	{
		if (!success || NetConfigManager.Inst.serverList.Count == 0)
		{
			MessageVC.Show("登录失败");
			return;
		}
		// The first server of the list is the one chosen.
		NetConfigManager.Inst.currentServerInfo = NetConfigManager.Inst.serverList[0];
		NetConfigManager.Inst.logicServerInfo = NetConfigManager.Inst.currentServerInfo;
		EnterGame();
	}

	/// <summary>
	/// Enters Home through its request, which fetches the player record. Coming from login without a
	/// record, the account has no role on this server yet, so the role is created first.
	/// </summary>
	public static void EnterGame()
	{
		GameState home = GameStateManager.Inst.FindState(GameStateEnum.Home);
		home.onRequestDone = (ok) =>
		{
			if (ok)
				GameStateManager.Inst.ToState(GameStateEnum.Home);
			else if (RecordManager.rec == null && GameStateManager.Inst.curGameStateType == GameStateEnum.Login)
				GameStateManager.Inst.ToState(GameStateEnum.CreatePlayer);
			else
				MessageVC.Show("进入游戏失败");
		};
		home.SendRequest();
	}
}
