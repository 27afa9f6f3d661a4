/*
 * Edits the union's contact fields and texts. OnEnable fills the inputs from the local base record
 * when one exists. Save sends an update that reuses the stored password and mode, sends an empty
 * name, and takes qq, wechat, notice and message from the inputs.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ModUnionInfoVC : M4u.M4uContextMonoBehaviour
{
	public InputField wechat;
	public InputField qq;
	public InputField notice;
	public InputField msg;
	private bool inited;

	public void OnClick_ChangeUnionName()
	{
		CommonObjects.Inst.union.Component.inUnion.changeUnionName.gameObject.SetActive(true);
	}

	public void OnClick_Save()
	{
		UnionHandler.Extension_CreateUnion ext = new UnionHandler.Extension_CreateUnion();
		ext.name = string.Empty;
		ext.pw = RecordManager.Inst.unionBaseData.pw;
		ext.show = RecordManager.Inst.unionBaseData.mode;
		ext.qq = this.qq.text;
		ext.wx = this.wechat.text;
		ext.notify = this.notice.text;
		ext.dec = this.msg.text;
		new UnionHandler(UnionHandler.Module.update, ext, delegate (bool success, object retBody) {
			if (success)
			{
				MessageVC.Show("修改成功");
				base.gameObject.SetActive(false);
			}
		}).func_Send_hx();
	}

	private void OnEnable()
	{
		this.TryInit();
		class_Record_UnionBase_hx rec = RecordManager.Inst.unionBaseData;
		if (rec != null)
		{
			this.wechat.text = rec.wx;
			this.qq.text = rec.qq;
			this.notice.text = rec.notify;
			// The message field is loaded from xuanyan but is sent back as dec.
			this.msg.text = rec.xuanyan;
		}
	}

	private void TryInit()
	{
		if (!this.inited)
		{
			this.inited = true;
			this.Union = new UnionBaseVM(true);
		}
	}

	public UnionBaseVM Union { get; set; }
}
