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
            // Every hero missing from the snapshot is flagged as new.
            if(!curheroMap.ContainsKey(hero.Key))
            {
                RecordManager.Inst.newUnlockHero.Add(hero.Key);
            }
        }
        // The snapshot then holds every hero, so a second call flags none.
        curheroMap = RecordManager.rec.heroMap;
        CommonObjects.Inst.unlockNewHero.Component.TryShow();
    }
}
