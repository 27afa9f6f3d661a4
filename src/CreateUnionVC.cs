/*
 * Collects the fields for a new union and sends the create request. Opening the panel sets a fixed
 * cost of 2000 once and clears every input. The create button then checks the name, the gold and
 * the password length in that order, and offers the IAP state when gold is short.
 */
using M4u;
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class CreateUnionVC : M4u.M4uContextMonoBehaviour
{
	public InputField nameIF;
	public InputField wechatIF;
	public InputField qqIF;
	public InputField pwIF;
	public InputField msgIF;
	public Toggle randomJoinToggle;
	private bool inited;
	private M4uProperty<int> cost = new M4uProperty<int>();

	private void ClearInputFields()
	{
		this.nameIF.text = string.Empty;
		this.wechatIF.text = string.Empty;
		this.qqIF.text = string.Empty;
		this.pwIF.text = string.Empty;
		this.msgIF.text = string.Empty;
	}

	private void DoCreateUnion()
	{
		UnionHandler.Extension_CreateUnion ext = new UnionHandler.Extension_CreateUnion();
		ext.name = this.nameIF.text;
		ext.wx = this.wechatIF.text;
		ext.qq = this.qqIF.text;
		ext.pw = this.pwIF.text;
		ext.dec = this.msgIF.text;
		ext.notify = string.Empty;
		// show is 1 when the toggle is on and 0 when it is off; notify is always sent empty on
		// creation.
		ext.show = !this.randomJoinToggle.isOn ? 0 : 1;
		new UnionHandler(UnionHandler.Module.create, ext, delegate(bool success, object retBody) {
			if (success)
			{
				MessageVC.Show("成功创建联盟");
				CommonObjects.Inst.union.Component.Refresh();
				// Invoke looks the method up by name after one second, so renaming LiaoTian would
				// silently stop the message.
				base.Invoke("LiaoTian", 1f);
			}
		}).func_Send_hx();
	}

	private void LiaoTian()
	{
		MessageVC.Show("联盟聊天已开启！");
	}

	public void OnClick_Create()
	{
		if (this.nameIF.text.Length < 1)
		{
			MessageVC.Show("联盟名称不能为空");
		}
		else if (RecordManager.rec.gold >= this.Cost)
		{
			if (this.pwIF.text.Length < 6)
			{
				MessageVC.Show("密码至少需要6个字符");
			}
			else
			{
				this.DoCreateUnion();
			}
		}
		else
		{
			ConfirmWindowVC.Show(string.Format("{0}不足，是否前往充值", CommonFunctions.GetResName(ResourceType.gold)), delegate (bool yes) {
				if (yes)
				{
					GameStateManager.Inst.ToState(GameStateEnum.IAP);
				}
			}, ConfirmWindowVC.Style.Yes);
		}
	}

	private void OnEnable()
	{
		this.TryInit();
		this.ClearInputFields();
	}

	private void TryInit()
	{
		if (!this.inited)
		{
			this.inited = true;
			this.Cost = 2000;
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
