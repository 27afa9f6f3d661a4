/// <summary>
/// Game state for the yamen screen, shown on start and destroyed on quit. Entry chains two
/// YamenHandler requests with the map, coordinate and hero fields left empty: first "enter", then
/// "defend" in SendRequest2 once "enter" succeeds. Only the second request's success reaches
/// onRequestDone(true); a failure at either step calls onRequestDone(false). The state unlocks once
/// the record holds at least 15 heroes.
/// </summary>
[XLua.Hotfix]
public class GSYamen : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.yamen.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.yamen.DestroyInst();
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
		YamenHandler myHandler = new YamenHandler(
			YamenHandler.Module.enter, //模块
			string.Empty,            //地图id
			string.Empty, //击杀坐标x
			string.Empty, //击杀坐标y
			string.Empty, //攻击的英雄
			delegate (bool success, object retObj)  //委托方法
			{
				if (success)
				{
					// The defend request goes out before the enter reply is read below.
					SendRequest2();

					class_Record_YamenMap_hx retBody = (class_Record_YamenMap_hx)retObj;


					UnityEngine.Debug.Log("NetConfigManager.Inst.SimServerTime:" + NetConfigManager.Inst.SimServerTime);
					long now = NetConfigManager.Inst.SimServerTime;
					long yamenRefreshTime = retBody.ranktime;
				}
				else
				{
					this.onRequestDone(false);
				}
			}
		);

		myHandler.func_Send_hx();
	}

	private void SendRequest2()
	{
		YamenHandler myHandler = new YamenHandler(
			YamenHandler.Module.defend, //模块
			string.Empty,            //地图id
			string.Empty, //击杀坐标x
			string.Empty, //击杀坐标y
			string.Empty, //攻击的英雄
			delegate (bool success, object retBody)  //委托方法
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

		myHandler.func_Send_hx();
	}

	public override bool IsUnlocked()
	{
		bool unlocked = false;

		if (RecordManager.rec != null)
		{
			unlocked = RecordManager.rec.heroMap.Count >= 15;
		}

		return unlocked;
	}
}
