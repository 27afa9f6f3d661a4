using M4u;
using XLua;

/// <summary>
/// Affairs screen (prefab Affair), shown by GSAffair.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MasterVC : M4uContextMonoBehaviour
{
	/// <summary>
	/// _module is an ExcMasterHandler.MasterModule value (resource or exp).
	/// </summary>
	public void OnClick_Collect(int _module)
	{
		ExcMasterHandler handler = new ExcMasterHandler((ExcMasterHandler.MasterModule)_module, (bool success) => { });
		handler.func_Send_hx();
	}
}
