/// <summary>
/// Game state for the party screen: starting it activates the party root object and quitting
/// destroys it. Before entry it sends a party "enter" request with an empty extension body, unless
/// UI test mode is on, and it unlocks once the record's guanzhiLevel reaches 5.
/// </summary>
[XLua.Hotfix]
public class GSParty : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.partyRoot.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.partyRoot.DestroyInst();
	}

	public override bool needRequest
	{
		get
		{
			if (GameManager.Inst.UITest)
			{
				return false;
			}

			return true;
		}
	}

	public override void SendRequest()
	{
		PartyHandler request = new PartyHandler(
			PartyHandler.Module.enter, //模块
			new PartyHandler.PostBody.Extension(),
			delegate (bool success, object ret)  //委托方法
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

	public override bool IsUnlocked()
	{
		bool unlocked = false;

		// With no record loaded the state stays locked; for example level 4 gives false and level
		// 5 gives true.
		if (RecordManager.rec != null)
		{
			unlocked = RecordManager.rec.guanzhiLevel >= 5;
		}

		return unlocked;
	}
}
