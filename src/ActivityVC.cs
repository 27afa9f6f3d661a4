using UnityEngine;
using XLua;

/// <summary>
/// Activity screen (prefab Activity), shown by GSActivity. Activity cards open the detail panel.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ActivityVC : MonoBehaviour
{
	// detail of one activity
	public ActivityDetailVC detail;
	// one ActivityCardVC per activity of the list that has a run in the run log
	public UIItemAlloter alloter;

	void OnEnable()
	{
		alloter.ResetAllItems();
		foreach (class_Config_RAList_hx.class_Entry_hx cfg in ConfigManager.Inst.config_RAList.array)
		{
			class_Record_ActivityDetail_hx rec;
			if (RecordManager.Inst.activityRunLog.list.TryGetValue(cfg.id, out rec))
			{
				alloter.MakeNewItemAndGetComponent<ActivityCardVC>().SetData(cfg, rec);
			}
		}
		CommonFunctions.Hide(detail.gameObject);
	}
}
