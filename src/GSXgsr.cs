/*
 * Game state that shows the helper's currentXgsrUI on start and only hides it on quit; unlike the
 * other states here, it does not destroy it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GSXgsr : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonFunctions.SetActive(MonoSingleton<XGSRHelper>.instance.currentXgsrUI, true);
	}

	public override void QuitState()
	{
		base.QuitState();

		CommonFunctions.SetActive(MonoSingleton<XGSRHelper>.instance.currentXgsrUI, false);
	}
}
