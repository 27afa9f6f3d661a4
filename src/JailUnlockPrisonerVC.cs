/*
 * Shows a prisoner's name, title and icon sprite in a bound panel that hides itself when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[XLua.Hotfix]
public class JailUnlockPrisonerVC : M4u.M4uContextMonoBehaviour
{
	M4u.M4uProperty<Sprite> prisonerTexture = new M4u.M4uProperty<Sprite>();
	public Sprite PrisonerTexture
	{
		get
		{
			return prisonerTexture.Value;
		}

		set
		{
			prisonerTexture.Value = value;
		}
	}

	M4u.M4uProperty<string> prisonerName = new M4u.M4uProperty<string>();
	public string PrisonerName
	{
		get
		{
			return prisonerName.Value;
		}

		set
		{
			prisonerName.Value = value;
		}
	}

	M4u.M4uProperty<string> prisonerTitle = new M4u.M4uProperty<string>();
	public string PrisonerTitle
	{
		get
		{
			return prisonerTitle.Value;
		}

		set
		{
			prisonerTitle.Value = value;
		}
	}

	public void SetData(string _pid)
	{
		var prisonerCfg = ConfigManager.Inst.FindPrisoner(_pid);
		// An id not found in the config leaves the fields holding whatever an earlier SetData call
		// set.
		if (prisonerCfg!=null)
		{
			PrisonerName = prisonerCfg.name;
			PrisonerTitle = prisonerCfg.des;
			PrisonerTexture = prisonerCfg.iconSprite;
		}
	}

	public void OnClick()
	{
		// Only deactivates the panel; the bound values are kept until the next SetData.
		this.gameObject.SetActive(false);
	}

}
