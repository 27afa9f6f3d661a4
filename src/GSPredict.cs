/*
 * Game state for the predict screen, shown on start and destroyed on quit. needRequest is true,
 * but SendRequest reports success at once and makes no network call.
 */
using UnityEngine;
using UnityEngine.Events;

public class GSPredict : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.predict.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.predict.DestroyInst();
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
		onRequestDone(true);
	}

	public void SendRequest2()
	{
	}
}
