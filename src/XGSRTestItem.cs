/*
 * On first enable, takes the next weapon from the weapons table in turn, and on every enable shows
 * one of it through ItemVC.
 */
using UnityEngine;

public class XGSRTestItem : MonoBehaviour 
{
    static int s_weaponIdx = 0;

    int myWeaponIdx;

    bool inited = false;

    void Init()
    {
        if (inited)
        {
            return;
        }

        inited = true;

        // The counter is shared by all instances; with 3 weapons, the fourth instance gets index 0
        // again.
        myWeaponIdx = s_weaponIdx++ % ConfigManager.Inst.config_xgsr_weapons.array.Length;
    }

    void OnEnable()
    {
        Init();

        ItemVC itemVC = GetComponent<ItemVC>();
        if (itemVC != null)
        {
            itemVC.SetData(ConfigManager.Inst.config_xgsr_weapons.array[myWeaponIdx].xgsr_weapon_id,1);
        }
    }
}
