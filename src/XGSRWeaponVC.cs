using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// Weapon view of the XGSR event UI, shown from the main and battle views: the event's weapons
/// with the player's count of each; a tap chooses that weapon for the attacks.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class XGSRWeaponVC : MonoBehaviour
{
	public UIItemAlloter alloter;

	HashSet<ItemVC> hookedItems = new HashSet<ItemVC>();

	void OnEnable()
	{
		Refresh();
	}

	void Refresh()
	{
		class_Config_XGSR_Main_hx.class_Entry_hx cfg = RecordManager.Inst.currentXGSREvent.GetEventTemplateConfig();

		alloter.ResetAllItems();
		for( int i = 0; i < cfg.weaponIds.Count; ++i )
		{
			ItemVC item = alloter.MakeNewItemAndGetComponent<ItemVC>();
			item.SetData( cfg.weaponIds[i], MonoSingleton<XGSRHelper>.instance.GetWeaponNumber( cfg.weaponIds[i] ) );
			if( hookedItems.Add( item ) )
			{
				item.GetComponent<Button>().onClick.AddListener( () => OnClick_Choose( item ) );
			}
		}
	}

	void OnClick_Choose( ItemVC _item )
	{
		RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex = MonoSingleton<XGSRHelper>.instance.GetWeaponIndex( _item.Item.itemId );
		MonoSingleton<XGSRHelper>.instance.currentXgsrUIRoot.battle.RefreshWeapon();

		CommonFunctions.Hide( this );
	}
}
