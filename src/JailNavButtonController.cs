/*
 * One prisoner button in the jail navigation bar. SetData stores the prisoner id and shows its
 * icon, Killed is a bound flag that JailNavController sets, and a click fills and opens the shared
 * prisoner detail panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[XLua.Hotfix]
public class JailNavButtonController : M4u.M4uContextMonoBehaviour
{
	M4u.M4uProperty<Sprite> icon = new M4u.M4uProperty<Sprite>();
	M4u.M4uProperty<bool> killed = new M4u.M4uProperty<bool>();
	public Sprite Icon
	{
		get
		{
			return icon.Value;
		}

		set
		{
			icon.Value = value;
		}
	}

	public bool Killed
	{
		get
		{
			return killed.Value;
		}

		set
		{
			killed.Value = value;
		}
	}
	private string prisonerId;
	public void SetData(string _prisonerId)
	{
		prisonerId = _prisonerId;
		class_Config_PrisonerTable_hx.class_Entry_hx cfg = ConfigManager.Inst.FindPrisoner(prisonerId);
		Icon = cfg.iconSprite;
	}

	public void SetCurrent(bool _value)
	{
		DOTweenAnimation ani = gameObject.GetComponentInChildren<DOTweenAnimation>(true);
		if (ani != null)
		{
			if (_value)
			{
				ani.DOPlay();
			}
			else
			{
				// Rewinds before pausing so a button that stops being current goes back to its
				// first frame instead of freezing mid-tween.
				ani.DORewind();
				ani.DOPause();
			}

		}
	}

	public void OnClick()
	{
		CommonObjects.Inst.jail.Component.prisonerDetail.SetData(prisonerId);
		CommonObjects.Inst.jail.Component.prisonerDetail.gameObject.SetActive(true);
	}
}
