/*
 * Fills the bound fields of a prisoner detail panel from the prisoner config: the image, name and
 * title, the cost taken from use, the limit taken from hp, and a single line of reward names.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix]
public class JailPrisonerDetailVC : M4u.M4uContextMonoBehaviour
{
	private class_Config_PrisonerTable_hx.class_Entry_hx cfg;

	M4u.M4uProperty<String> prisonerName = new M4u.M4uProperty<String>();
	public String PrisonerName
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
	public String PrisonerTitle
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

	M4u.M4uProperty<int> cost = new M4u.M4uProperty<int>();
	public int Cost
	{
		get
		{
			return cost.Value;
		}

		set
		{
			cost.Value = value;
		}
	}

	M4u.M4uProperty<int> limit = new M4u.M4uProperty<int>();
	public int Limit
	{
		get { return limit.Value; }
		set { limit.Value = value; }
	}

	M4u.M4uProperty<String> awardList = new M4u.M4uProperty<String>();
	public String AwardList
	{
		get
		{
			return awardList.Value;
		}

		set
		{
			awardList.Value = value;
		}
	}


	M4u.M4uProperty<Sprite> prisonerImage = new M4u.M4uProperty<Sprite>();
	public Sprite PrisonerImage
	{
		get
		{
			return prisonerImage.Value;
		}

		set
		{
			prisonerImage.Value = value;
		}
	}

	public void SetData(string _prisonerId)
	{
		cfg = ConfigManager.Inst.FindPrisoner(_prisonerId);
		PrisonerImage = cfg.drawSprite;
		PrisonerName = cfg.name;
		PrisonerTitle = cfg.des;
		Cost = cfg.use;
		Limit = cfg.hp;
		// Resource names come first, then item names, joined by a separator that is added only
		// once the string is non-empty; for example, one resource and two items give A、B、C.
		string award = String.Empty;
		for (int i = 0; i < cfg.resList.Count; i++)
		{
			if (award != string.Empty)
			{
				award += "、";
			}
			award += CommonFunctions.GetResName(cfg.resList[i]);
		}
		for (int i = 0; i < cfg.itemList.Count; i++)
		{
			if (award != string.Empty)
			{
				award += "、";
			}
			class_Config_ItemEntry_hx itemCfg = ConfigManager.Inst.FindItem(cfg.itemList[i]);
			// If FindItem returns null, the separator has already been added but no name follows
			// it.
			if (itemCfg!=null)
			{
				award += itemCfg.name;
			}

		}
		AwardList = award;
	}
}
