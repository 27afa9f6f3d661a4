using System.Collections.Generic;
using System.Reflection;
using M4u;
using UnityEngine.UI;
using XLua;

/// <summary>
/// One hero card of the hero picker (HeroListVC): the hero, a row per asked property (label and the
/// value found at its path under this card, e.g. "Hero.Level"), and a riser for the gains of an item
/// used on the hero.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class HeroListCardVC : M4uContextMonoBehaviour
{
	/// <summary>
	/// One property row of a card: its label and the binding path of its value ("Hero.Level").
	/// </summary>
	[Hotfix(HotfixFlag.Stateless)]
	public class HeroPropItem
	{
		public string label;
		public string bindingPath;

		public HeroPropItem(string _label, string _bindingPath)
		{
			label = _label;
			bindingPath = _bindingPath;
		}
	}

	// one row per HeroPropItem; the row carries a Text
	public UIItemAlloter propAlloter;
	// shows the gains of RisePropReward
	public RewardRiser riser;

	public string heroId;

	public HeroVM Hero { get; set; }

	HeroPropItem[] props = new HeroPropItem[0];

	public void SetData(string _heroId, HeroPropItem[] _props)
	{
		heroId = _heroId;
		props = _props;
		if (Hero == null)
		{
			Hero = new HeroVM();
		}
		Hero.SetData(_heroId);
		RefreshProps();
	}

	/// <summary>
	/// Redraws the property rows from the hero record (already updated by the item use), then lets
	/// each gain rise over the card, e.g. "武力 +5".
	/// </summary>
	public void RisePropReward(Dictionary<HeroPropertyType, int> _adds)
	{
		Hero.SetData(heroId);
		RefreshProps();

		foreach (var kv in _adds)
		{
			riser.AddThing(GetPropName(kv.Key), kv.Value);
		}
		if (riser.IsRiseEnded())
		{
			riser.Rise();
		}
	}

	void RefreshProps()
	{
		propAlloter.ResetAllItems();
		for (int i = 0; i < props.Length; i++)
		{
			Text row = propAlloter.MakeNewItemAndGetComponent<Text>();
			row.text = props[i].label + FindValue(props[i].bindingPath);
		}
	}

	/// <summary>
	/// Follows the dotted path from this card through public properties or fields; a segment that
	/// names nothing gives "".
	/// </summary>
	string FindValue(string _path)
	{
		object obj = this;
		string[] names = _path.Split('.');
		for (int i = 0; i < names.Length && obj != null; i++)
		{
			PropertyInfo property = obj.GetType().GetProperty(names[i]);
			if (property != null)
			{
				obj = property.GetValue(obj, null);
				continue;
			}
			FieldInfo field = obj.GetType().GetField(names[i]);
			obj = field != null ? field.GetValue(obj) : null;
		}
		return obj != null ? obj.ToString() : string.Empty;
	}

	/// <summary>
	/// Display name of a hero property.
	/// </summary>
	public static string GetPropName(HeroPropertyType _type)
	{
		switch (_type)
		{
			case HeroPropertyType.force:
				return "武力";
			case HeroPropertyType.intelligence:
				return "智力";
			case HeroPropertyType.political:
				return "政治";
			case HeroPropertyType.charm:
				return "魅力";
			case HeroPropertyType.bookExp:
				return "书籍经验";
			case HeroPropertyType.skillExp:
				return "技能经验";
			default:
				return _type.ToString();
		}
	}
}
