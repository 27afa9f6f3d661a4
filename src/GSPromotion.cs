/// <summary>
/// Game state that activates the promotion view when started and destroys it when quit.
/// </summary>
[XLua.Hotfix]
public class GSPromotion : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.promotion.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();
		CommonObjects.Inst.promotion.DestroyInst();
	}
}
