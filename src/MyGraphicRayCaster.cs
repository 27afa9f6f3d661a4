/*
 * Extends the UI graphic raycaster to filter its hits by layer after the base raycast. Each
 * instance adds itself to a shared static list in Awake and leaves it in OnDestroy. With
 * doTutorialMask set, only hits on the Tutorial layer are kept; otherwise hits on the Ignore
 * Raycast or Hide layers are dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class MyGraphicRaycaster : GraphicRaycaster
{
    //可穿透遮罩
    static public List<MyGraphicRaycaster> allCasters = new List<MyGraphicRaycaster>();

    public bool doTutorialMask;

    void Awake()
    {
        allCasters.Add(this);
    }

    void OnDestroy()
    {
        allCasters.Remove(this);
    }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        base.Raycast(eventData, resultAppendList);

        if (doTutorialMask)
        {
            int layerMask = LayerMask.GetMask("Tutorial");
            // Walks backwards so that removing an entry does not shift the entries still to be
            // checked.
            for (int i = resultAppendList.Count - 1; i >= 0; i--)
            {
                if ((layerMask & 1 << resultAppendList[i].gameObject.layer) 
                    == 0)
                    resultAppendList.Remove(resultAppendList[i]);
            }
        }
        else
        {
            int layerMask = LayerMask.GetMask("Ignore Raycast", "Hide");
            for (int i = resultAppendList.Count - 1; i >= 0; i--)
            {
                if ((layerMask & 1<< resultAppendList[i].gameObject.layer)
                    != 0)
                    resultAppendList.Remove(resultAppendList[i]);
            }
        }
        
    }
}
