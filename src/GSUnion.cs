/// <summary>
/// Game state that shows the union view on start and destroys it on quit. needRequest is false, and
/// the state unlocks once the record's guanzhiLevel reaches 6; while no record is loaded it stays
/// locked.
/// </summary>
[XLua.Hotfix]
public class GSUnion : GameState
{
	public override void StartState()
	{
		base.StartState();

		GameStateManager.Inst.newStateIniting = false;

		CommonObjects.Inst.union.Inst.SetActive(true);
	}

	public override void QuitState()
	{
		base.QuitState();

		CommonObjects.Inst.union.DestroyInst();
	}

	public override bool needRequest
	{
		get
		{
			return false;
		}
	}


	public override bool IsUnlocked()
	{
		bool unlocked = false;

		if (RecordManager.rec != null)
		{
			unlocked = RecordManager.rec.guanzhiLevel >= 6;
		}

		return unlocked;
	}
}
