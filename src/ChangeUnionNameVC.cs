/*
 * Renames the union after checking the player's gold against a cost read from constant config on
 * the first enable. On success it hides itself, writes the new name into the local union base
 * record and calls the record update so other views pick it up.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChangeUnionNameVC : M4u.M4uContextMonoBehaviour
{
	public InputField input;
	private bool inited;
	private M4u.M4uProperty<int> cost = new M4u.M4uProperty<int>();

	private void DoChange()
	{
		UnionHandler.Extension_Name ext = new UnionHandler.Extension_Name();
		ext.name = this.input.text;
		// The callback uses ext.name, the text captured when the request was built, so edits to
		// the field while waiting don't change what is stored locally.
		new UnionHandler(UnionHandler.Module.name, ext, delegate (bool success, object retBody) {
			if (success)
			{
				MessageVC.Show("修改成功");
				base.gameObject.SetActive(false);
				RecordManager.Inst.unionBaseData.name = ext.name;
				RecordManager.Inst.func_UpdateUnionRecord_hx();
			}
		}).func_Send_hx();
	}

	private void OnEnable()
	{
		this.TryInit();
	}

	public void OnClick_Yes()
	{
		if (RecordManager.rec.gold >= this.Cost)
		{
			this.DoChange();
		}
		else
		{
			MessageVC.Show(string.Format("{0}不足", CommonFunctions.GetResName(ResourceType.gold)));
		}
	}

	private void TryInit()
	{
		if (!this.inited)
		{
			this.inited = true;
			this.Cost = ConstantConfigManager.Inst.GetValue<int>("DF_UNION_MODIFY_NAME");
		}
	}

	public int Cost
	{
		get
		{
			return this.cost.Value;
		}
		set
		{
			this.cost.Value = value;
		}
	}
}
