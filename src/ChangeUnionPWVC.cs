/*
 * Sets the union password from two matching fields. Show opens the panel and records whether it
 * was opened for a new admin. That flag is sent as the check value and, after success, also moves
 * the game to the Union state.
 */
using M4u;
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChangeUnionPWVC : M4u.M4uContextMonoBehaviour
{
	public InputField input1;
	public InputField input2;
	private bool newAdmin;
	private Action callback;

	private void DoChange(string _pw)
	{
		UnionHandler.Extension_PW ext = new UnionHandler.Extension_PW();
		ext.pw = _pw;
		ext.check = this.newAdmin;
		new UnionHandler(UnionHandler.Module.pw, ext, delegate (bool success, object retBody) {
			if (success)
			{
				MessageVC.Show("修改成功");
				base.gameObject.SetActive(false);
				if (this.newAdmin)
				{
					GameStateManager.Inst.ToState(GameStateEnum.Union);
				}
			}
		}).func_Send_hx();
	}

	public void OnClick_Yes()
	{
		// Checks run in order: mismatch, then empty, then fewer than six characters. Two empty
		// fields therefore report empty rather than mismatch.
		if (this.input1.text != this.input2.text)
		{
			MessageVC.Show("两次输入的密码不一致");
		}
		else if (this.input1.text.Length == 0)
		{
			MessageVC.Show("密码不能为空");
		}
		else if (this.input1.text.Length < 6)
		{
			MessageVC.Show("密码至少需要6个字符");
		}
		else
		{
			this.DoChange(this.input1.text);
		}
	}

	public void Show(bool _newAdmin = false)
	{
		base.gameObject.SetActive(true);
		this.newAdmin = _newAdmin;
	}

	public static ChangeUnionPWVC Inst
	{
		get
		{
			return CommonObjects.Inst.union.Component.changePW;
		}
	}
}
