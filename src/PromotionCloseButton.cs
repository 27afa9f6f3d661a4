using System.Collections.Generic;
using UnityEngine;

public class PromotionCloseBUtton : MonoBehaviour {

    /// <summary>
    /// Snapshot of the hero map taken before a promotion, compared against the current one on
    /// close.
    /// </summary>
    public Dictionary<string, class_Record_Hero_hx> curheroMap = new Dictionary<string, class_Record_Hero_hx>();

	void Awake () 
    {
		
	}

    private void OnEnable()
    {
    }

    public void OnClick()
    {
        this.gameObject.SetActive(false);

        hero();
    }

    public void setheros (Dictionary<string, class_Record_Hero_hx> hero)
    {
        curheroMap = hero;
    }

    //解锁英雄红点
    public void hero ()
    {
        foreach (KeyValuePair<string, class_Record_Hero_hx> hero in RecordManager.rec.heroMap)
        {
            // Only the first new hero found is flagged, then the snapshot is cleared, so a second
            // call marks any hero as new.
            if(!curheroMap.ContainsKey(hero.Key))
            {
                RecordManager.Inst.newUnlockHero.Add(hero.Key);
                CommonObjects.Inst.unlockNewHero.Component.TryShow();
                curheroMap.Clear();
                break;
            }
        }
    }
}
