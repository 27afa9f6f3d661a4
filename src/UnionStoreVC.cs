/*
 * Union store list. On enable, unless the game state is GSInvalid, it requests store limits and
 * rebuilds the list from the store config table. Entries more than one level above the union level
 * are skipped, so the next level's goods appear as locked.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class UnionStoreVC : MonoBehaviour
{
	public UIItemAlloter alloter;
	private bool inited;

	private void TryInit()
	{
		if(!inited)
		{
			inited = true;
		}
	}

	private void OnEnable()
	{
		if(GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid)
		{
			return;
		}

		SendRequest();
	}

	private void SendRequest()
	{
		UnionHandler handler = new UnionHandler(UnionHandler.Module.storeup, null, (bool success, object retBody) =>
		{
			if(success)
			{
				UnionHandler.RetBody_StoreUp body = (UnionHandler.RetBody_StoreUp)retBody;
				SetData(body);
			}
		});
		handler.func_Send_hx();
	}

	private void SetData(UnionHandler.RetBody_StoreUp data)
	{
		alloter.ResetAllItems();
		class_Config_UnionStoreTable_hx.class_Entry_hx[] cfgArray = ConfigManager.Inst.config_UnionStoreTable.array;
		for(int i = 0;i < cfgArray.Length;i++)
		{
			// With union level 3, entries up to level 4 are shown, and the level 4 ones show with
			// LevelEnough false.
			if(cfgArray[i].level > RecordManager.Inst.unionBaseData.level + 1)
			{
				continue;
			}

			GameObject go = alloter.MakeNewItem();
			UnionStoreItemVC item = go.GetComponent<UnionStoreItemVC>();
			if(item != null)
			{
				int value = 0;
				// A config id missing from the response leaves value at 0, which becomes that
				// entry's purchase limit.
				data.store.TryGetValue(cfgArray[i].id, out value);
				item.SetData(cfgArray[i], value);
			}
		}
	}
}
