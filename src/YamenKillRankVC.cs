/*
 * Loads the defense log from the server each time the panel is enabled, unless the game state is
 * GSInvalid. The first entry fills a separate top bar. Every entry, including that first one, also
 * gets a numbered row in the list. ShowTip is reset to false on each enable and flips on each
 * button click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class YamenKillRankVC : M4uContextMonoBehaviour
{
	public GameObject bar;
	public GameObject window;

	public YamenKillRankItemVC barVC;
	public UIItemAlloter alloter;

	private M4uProperty<bool> showTip = new M4uProperty<bool>();
	public bool ShowTip
	{
		get { return showTip.Value; }
		set { showTip.Value = value; }
	}

	void OnEnable()
	{
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid)
        {
            return;
        }
		Refresh();
		ShowTip = false;
	}

	private void Refresh()
	{
		if (RecordManager.rec == null)
		{
			return;
		}

		YamenHandler h = new YamenHandler(YamenHandler.Module.log, string.Empty, string.Empty, string.Empty, string.Empty, (bool success, System.Object retBody) =>
		{
            if(success)
            {
                // A successful log reply is expected to carry a list of defense messages as its
                // body.
                SetData((List<YamenHandler.class_RetBody_DefenseMsg_hx>)retBody);
            }
		});
		h.func_Send_hx();
	}

	public void SetData(List<YamenHandler.class_RetBody_DefenseMsg_hx> list)
	{
		// An empty list hides the top bar and leaves only an empty list.
		if(list.Count > 0)
		{
			bar.SetActive(true);
			barVC.SetData(list[0]);
		}
		else
		{
			bar.SetActive(false);
		}

		// Clears the rows from earlier refreshes so that re-enabling the panel does not append
		// duplicates.
		alloter.ResetAllItems();
		for (int i = 0; i < list.Count; i++)
		{
			GameObject entryRootGameObject = alloter.MakeNewItem();
			YamenKillRankItemVC vc = entryRootGameObject.GetComponent<YamenKillRankItemVC>();
			// Positions are 1-based: index 0 becomes Id 1.
			vc.Id = i + 1;
			vc.SetData(list[i]);
		}
	}

	public void OnClick_Button()
	{
		ShowTip = !ShowTip;
    }
}
