/// <summary>
/// Game state for the player info view: it shows the view on start and, on quit, calls the
/// unlockNewHero TryShow before destroying the view.
/// </summary>
[XLua.Hotfix]
public class GSPlayerInfo : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.playerInfoVC.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();

		CommonObjects.Inst.unlockNewHero.Component.TryShow();

		CommonObjects.Inst.playerInfoVC.DestroyInst();
	}
}
