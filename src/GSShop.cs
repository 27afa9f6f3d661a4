/// <summary>
/// Game state for the shop, shown on start and destroyed on quit. Entry needs two chained activity
/// requests: SendRequest sends "enter", and only when that succeeds does SendRequest2 send "group"
/// for item group 3. onRequestDone(true) is reached only when both succeed, and a failure at either
/// step calls onRequestDone(false).
/// </summary>
[XLua.Hotfix]
public class GSShop : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.shop.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.shop.DestroyInst();
	}

	public override bool needRequest
	{
		get
		{
			return true;
		}
	}

	public override void SendRequest()
	{
		ActivityHandler activityHandler = new ActivityHandler(
			ActivityHandler.Module.enter, //模块
			0,                              //活动类型
			0,                              //活动id
			string.Empty,                   //活动子类型(包含枚举)
			0,                              //item组id
			string.Empty,                   //参数组(json)
			delegate (bool success, object ret)  //委托方法
			{
				if (success)
				{
					// Success here starts the second request instead of finishing, so the state
					// waits for both replies.
					this.SendRequest2();
				}
				else
				{
					this.onRequestDone(false);
				}
			},
			string.Empty
		);

		activityHandler.func_Send_hx();
	}

	public void SendRequest2()
	{
		ActivityHandler request = new ActivityHandler(
			ActivityHandler.Module.group,   //模块
			0,                              //活动类型
			0,                              //活动id
			string.Empty,                   //活动子类型(包含枚举)
			3,                              //item组id
			string.Empty,                   //参数组(json)
			delegate (bool success, object ret)   //委托方法
			{
				if (success)
				{
					this.onRequestDone(true);
				}
				else
				{
					this.onRequestDone(false);
				}
			},
			string.Empty
		);

		request.func_Send_hx();
	}
}
