/*
 * Holds the event's five panels. On enable it first initializes the battle panel's config, then
 * shows the main panel and hides the others, so every visit starts on the main page.
 */
using UnityEngine;
using M4u;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class XGSRRootVC : MonoBehaviour
{
	public XGSRMainVC main;
	public XGSRBattleVC battle;
	public XGSRWeaponVC weapon;
	public XGSRStoreVC store;
	public XGSRRankVC rank;


	void OnEnable()
	{
		battle.Init();
		CommonFunctions.Show( main );
		CommonFunctions.SetActive( battle.gameObject, false );
		CommonFunctions.Hide( battle );
		CommonFunctions.Hide( weapon );
		CommonFunctions.Hide( store );
		CommonFunctions.Hide( rank );
	}


	void OnDisable()
	{

	}


}
