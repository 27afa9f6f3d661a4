/*
 * Password prompt reached through the union root. Show stores a callback, clears the input and
 * opens the panel. The buttons close it and report yes with the text, or no.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class VerifyUnionPWVC : MonoBehaviour
{
	public InputField input;

	public delegate void Delegate(bool yes, string pw);
	private Delegate del;

	public static VerifyUnionPWVC Inst
	{
		get { return CommonObjects.Inst.union.Component.verifyPW; }
	}

	public void Show(Delegate _del)
	{
		del = _del;
		input.text = string.Empty;
		gameObject.SetActive(true);
	}

	public void OnClick_Yes()
	{
		// An empty entry keeps the panel open with a message, and the callback does not run.
		if(input.text.Length > 0)
		{
			gameObject.SetActive(false);
			del(true, input.text);
		}
		else
		{
			MessageVC.Show("密码不能为空");
		}
	}

	public void OnClick_No()
	{
		// Reports false with the current text; del must have been set by Show first.
		gameObject.SetActive(false);
		del(false, input.text);
	}
}
