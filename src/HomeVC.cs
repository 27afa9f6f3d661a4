using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Home screen (prefab HomeUI), shown by GSHome.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class HomeVC : M4uContextMonoBehaviour
{
	/// <summary>
	/// One entry per XGSR event that Home's request listed: its icon from the event's bundle; a tap
	/// opens the event.
	/// </summary>
	public UIItemAlloter xgsrEntryAlloter;

	Dictionary<GameObject, string> xgsrEntries = new Dictionary<GameObject, string>();

	void OnEnable()
	{
		xgsrEntryAlloter.ResetAllItems();
		foreach (KeyValuePair<string, class_Record_XgsrEvent_hx> pair in RecordManager.Inst.xgsrEventMap)
		{
			GameObject entry = xgsrEntryAlloter.MakeNewItem();
			entry.GetComponent<Image>().sprite = MonoSingleton<XGSRHelper>.instance.LoadEventAsset<Sprite>(XGSRHelper.entry_icon_sprite,
				XGSRHelper.EEventAssetType.Main, pair.Value.event_template_id);
			if (!xgsrEntries.ContainsKey(entry))
			{
				entry.GetComponent<Button>().onClick.AddListener(() => OnClick_XGSREvent(xgsrEntries[entry]));
			}
			xgsrEntries[entry] = pair.Key;
		}
	}

	/// <summary>
	/// Opens the chat window, its own prefab under the UI root; its close button hides it.
	/// </summary>
	public void OnClick_Chat()
	{
		CommonObjects.Inst.chat.Inst.SetActive(true);
	}

	/// <summary>
	/// The event's rank request brings the event and its rankings as they now stand; then its UI is
	/// made current and the XGSR screen shows it (Home stays while the UI cannot be made).
	/// </summary>
	public void OnClick_XGSREvent(string _eventId)
	{
		XGSRHandler.PostBody.Extension extension = new XGSRHandler.PostBody.Extension();
		extension.key = _eventId;

		XGSRHandler handler = new XGSRHandler(XGSRHandler.Module.get_rank, extension, delegate (bool success, object retBody)
		{
			if (success)
			{
				MonoSingleton<XGSRHelper>.instance.ChangeCurrentEventAndCreateUI(_eventId);
				if (MonoSingleton<XGSRHelper>.instance.currentXgsrUI != null)
				{
					GameStateManager.Inst.ToState(GameStateEnum.XGSR);
				}
			}
		});
		handler.func_Send_hx();
	}
}
