using M4u;
using XLua;

/// <summary>
/// Notice that a miracle (god sign) struck, e.g. a lucky wife reward (prefab MiracleNotice).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MiracleNoticeVC : M4uContextMonoBehaviour
{
	M4uProperty<string> miracleName = new M4uProperty<string>();
	public string MiracleName { get { return miracleName.Value; } set { miracleName.Value = value; } }

	/// <summary>
	/// Names the miracle of that type from the GodSign config and shows the notice.
	/// </summary>
	public void Show(class_Config_GodSign_hx.GodSignType _type)
	{
		var cfg = ConfigManager.Inst.config_GodSign.Find(_type);
		MiracleName = cfg.name;
		gameObject.SetActive(true);
	}
}
