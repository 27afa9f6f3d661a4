using UnityEngine;
using XLua;

/// <summary>
/// Alliance build (建设) panel, opened from the alliance main panel: one row per build of the build
/// table.
/// </summary>
[Hotfix]
public class UnionBuildVC : MonoBehaviour
{
	public UIItemAlloter alloter;

	private void OnEnable()
	{
		alloter.ResetAllItems();
		class_Config_UnionBuildTable_hx.class_Entry_hx[] cfgArray = ConfigManager.Inst.config_UnionBuildTable.array;
		for(int i = 0;i < cfgArray.Length;i++)
		{
			alloter.MakeNewItemAndGetComponent<UnionBuildItemVC>().SetData(cfgArray[i]);
		}
	}
}
