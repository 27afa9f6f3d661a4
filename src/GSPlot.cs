/// <summary>
/// Game state for the plot screen, shown on start and destroyed on quit. needRequest is always
/// true, so entry sends a PlotHandler "enter" request with the log action and an empty level and
/// event id, and the callback passes its success flag to onRequestDone.
/// </summary>
[XLua.Hotfix]
public class GSPlot : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.plot.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.plot.DestroyInst();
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
		PlotHandler request = new PlotHandler(
			PlotHandler.Module.enter,   //模块
			PlotHandler.Exc.log,		//请求方法
			string.Empty,				//级别
			string.Empty,				//事件id
			delegate (bool success, object retObj)  //委托方法          成功和失败响应
			{
				if (success)
				{
					this.onRequestDone(true);
				}
				else
				{
					this.onRequestDone(false);
				}
			}
		);

		request.func_Send_hx();
	}
}
