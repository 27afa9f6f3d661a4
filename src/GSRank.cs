/// <summary>
/// Game state that activates the rank view on start and destroys it on quit; needRequest returns
/// false, so no request is needed before entry.
/// </summary>
[XLua.Hotfix]
public class GSRank : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.rank.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();

		CommonObjects.Inst.rank.DestroyInst();
	}

	public override bool needRequest
	{
		get
		{
			return false;
		}
	}
}
