using M4u;
using XLua;

/// <summary>
/// One build of the build panel: its name and the score it brings; the reply's LMMap records the
/// day's build.
/// </summary>
[Hotfix]
public class UnionBuildItemVC : M4uContextMonoBehaviour
{
	private class_Config_UnionBuildTable_hx.class_Entry_hx cfg;

	private M4uProperty<string> name = new M4uProperty<string>();
	public string Name
	{
		set { name.Value = value; }
		get { return name.Value; }
	}

	private M4uProperty<int> score = new M4uProperty<int>();
	public int Score
	{
		set { score.Value = value; }
		get { return score.Value; }
	}

	public void SetData(class_Config_UnionBuildTable_hx.class_Entry_hx _cfg)
	{
		cfg = _cfg;
		Name = cfg.name;
		Score = cfg.score;
	}

	public void OnClick_Build()
	{
		UnionHandler.Extension_BuildId ext = new UnionHandler.Extension_BuildId();
		ext.build_id = cfg.id;

		UnionHandler handler = new UnionHandler(UnionHandler.Module.build, ext, (bool success, object retBody) =>
		{
			if(success)
			{
				MessageVC.Show("建设成功");
			}
		});
		handler.func_Send_hx();
	}
}
