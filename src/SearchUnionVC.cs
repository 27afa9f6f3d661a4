/*
 * Looks up a union by numeric id and lets the player join it. Search parses the input and fetches
 * the union base record. On success it shows the info panel and fills the view model; otherwise it
 * hides the panel and drops the record. Join works only once a record is held and the player is
 * not in the union cooldown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class SearchUnionVC : M4u.M4uContextMonoBehaviour
{
	public InputField idInput;
	public GameObject unionInfo;
	private bool inited;
	private class_Record_UnionBase_hx unionRec;

	private void DoJoin()
	{
		UnionHandler.Extension_UnionId ext = new UnionHandler.Extension_UnionId();
		ext.unionId = this.unionRec.id;
		new UnionHandler(UnionHandler.Module.join, ext, delegate (bool success, object retBody) {
			if (success)
			{
				// A nonzero LMMap.id after success means the player joined at once. Otherwise a
				// pending entry in joinInfo.req means the request awaits approval, and with
				// neither nothing is shown.
				if (RecordManager.rec.LMMap.id != 0)
				{
					CommonObjects.Inst.union.Component.Refresh();
					MessageVC.Show("联盟聊天已开启!");
				}
				else
				{
					class_Record_Union_hx.class_JoinInfo_hx joinInfo = RecordManager.rec.LMMap.joinInfo;
					if (joinInfo != null && joinInfo.req != null && joinInfo.req.Count > 0)
					{
						MessageVC.Show("正在等待审批");
					}
				}
			}
		}).func_Send_hx();
	}

	public void OnClick_Join()
	{
		if (this.unionRec != null)
		{
			if (RecordManager.rec.LMMap.IsInUnionCD())
			{
				MessageVC.Show("暂时无法加入新的联盟");
			}
			else
			{
				this.DoJoin();
			}
		}
	}

	public void OnClick_Search()
	{
		this.TryInit();
		UnionHandler.Extension_UnionId ext = new UnionHandler.Extension_UnionId();
		try
		{
			// Convert.ToInt32 throws on empty, non-numeric or out-of-range text, and the catch
			// turns that into a message without sending anything.
			ext.unionId = Convert.ToInt32(this.idInput.text);
			new UnionHandler(UnionHandler.Module._base, ext, delegate (bool success, object retBody) {
				if (success)
				{
					this.unionInfo.SetActive(true);
					this.unionRec = (class_Record_UnionBase_hx)retBody;
					this.Union.SetData(this.unionRec);
				}
				else
				{
					this.unionInfo.SetActive(false);
					this.unionRec = null;
				}
			}).func_Send_hx();
		}
		catch (Exception)
		{
			MessageVC.Show("请输入正确的联盟编号");
		}
	}

	private void OnEnable()
	{
		this.TryInit();
		this.unionInfo.SetActive(false);
	}

	/// <summary>
	/// Makes the view model once, so every search fills the one the panel shows.
	/// </summary>
	private void TryInit()
	{
		if (!this.inited)
		{
			this.inited = true;
			this.Union = new UnionBaseVM(false);
		}
	}

	public UnionBaseVM Union { get; set; }
}
