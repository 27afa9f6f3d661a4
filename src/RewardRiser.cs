/*
 * Queues reward entries and shows them one at a time as pooled pop-ups with a sound, spaced by
 * riseInterval. Callers clear with ClearItems, add entries through the AddThing overloads, then
 * call Rise; with autoRise set, enabling the object starts the rise itself. DoRise consumes the
 * list from the front inside a coroutine, and isRising tracks that run for IsRiseEnded.
 * RiseItemDef holds either a ThingGroup or a text-plus-number pair, with its type saying which.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class RewardRiser : MonoBehaviour
{
    public UIItemAlloter itemAlloter;
    public float riseInterval = 0.3f;
    /// <summary>
    /// DoRise removes from index 0, so entries rise in the order they were added.
    /// </summary>
    public List<RiseItemDef> items = new List<RiseItemDef>();
    public bool autoRise;  
    private AudioClip resAC;
    private AudioClip itemAC;

    /// <summary>
    /// Set while DoRise runs; it is cleared at the end of DoRise and also in OnDisable, because a
    /// stopped coroutine never reaches its last line.
    /// </summary>
    private bool isRising;

	// Use this for initialization
	void Start ()
    {
        // Loaded once per component; RiseItem uses itemAC for props and resAC for every other
        // entry.
        resAC = ResourceManager.Inst.Load<AudioClip>("sound/common/GetRes");
        itemAC = ResourceManager.Inst.Load<AudioClip>("sound/common/GetItem");
    }

    void OnEnable()
    {
        if (autoRise)
        {
            Rise();
        }
    }

    /// <summary>
    /// Stops any rise in progress, so the rise counts as ended, and releases pooled pop-ups; items
    /// remaining are kept only when autoRise is set, so they rise again on the next enable.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        isRising = false;
        itemAlloter.ReleaseAllItems(true);
        if (!autoRise)
        {
            items.Clear();
        }
    }

    //每次飘之前必须清空上一次的数据
    public void ClearItems()
    {
        itemAlloter.ResetAllItems();
        items.Clear();
    }

    public void AddThings(List<ThingGroup> _items)
    {
        for (int i = 0; i < _items.Count; i++)
        {
            items.Add(new RiseItemDef(_items[i]));
        }
    }

    /// <summary>
    /// Each pair becomes a ThingGroup of key and count; rise order follows the dictionary's
    /// enumeration order.
    /// </summary>
    public void AddThings(Dictionary<string, int> _dict)
    {
        foreach(var kvp in _dict)
        {
            items.Add(new RiseItemDef(new ThingGroup(kvp.Key, kvp.Value)));
        }
    }

    public void AddThings(Dictionary<string, long> _dict)
    {
        foreach(var kvp in _dict)
        {
            items.Add(new RiseItemDef(new ThingGroup(kvp.Key, kvp.Value)));
        }
    }

    public void AddThing(ThingGroup _tg)
    {
        items.Add(new RiseItemDef(_tg));
    }

    public void AddThing(string _text, long _num)
    {
        items.Add(new RiseItemDef(_text, _num));
    }

    /// <summary>
    /// The first entry rises as soon as the coroutine starts, and each later one waits
    /// riseInterval. For example, 10 entries at 0.3 s appear from 0 to 2.7 s, and isRising drops at
    /// 3.0 s.
    /// </summary>
    IEnumerator DoRise()
    {
        isRising = true;
        while (items.Count > 0)
        {
            RiseItem(items[0]);
            items.RemoveAt(0);
            yield return new WaitForSeconds(riseInterval);
        }
        isRising = false;
    }

    public void Rise()
    {
        // Entries added while a rise runs are still picked up, because the loop rechecks
        // items.Count after every wait.
        StartCoroutine(DoRise());
    }

    public void RiseItem(RiseItemDef def)
    {
        // If the alloter returns null, the entry is already off the queue and is dropped with no
        // pop-up and no sound.
        GameObject go = itemAlloter.MakeNewItem();

        if (go != null)
        {
            RewardRiserItem ri = go.GetComponent<RewardRiserItem>();
            if (ri != null)
            {
                ri.SetData(def);
            }
            // Props use the item sound; every other case, text entries included, uses the resource
            // sound.
            if(def.type == RiseItemDef.RiseItemType.ThingGroup)
            {
                if(def.thingGroup.type == ThingType.Props)
                {
                    UISoundHelper.Inst.PlaySE(itemAC);
                }
                else if(def.thingGroup.type == ThingType.Resource)
                {
                    UISoundHelper.Inst.PlaySE(resAC);
                }
                else
                {
                    UISoundHelper.Inst.PlaySE(resAC);
                }
            }
            else
            {
                UISoundHelper.Inst.PlaySE(resAC);
            }
        }
    } 

    //判断飘东西是否结束
    public bool IsRiseEnded()
    {
        return !isRising;
    }

    [ContextMenu("RiseTen")]
    void Test_ThrowTen()
    {
        items.Clear();
        for (int i = 0; i < 10; i++)
        {
            items.Add(new RiseItemDef("属性", 10 + i));
        }
        StartCoroutine(DoRise());
    }

    [ContextMenu("RiseOne")]
    void Test_ThrowOne()
    {
        // Editor test of the public path: clear, add 160 gold, rise.
        ClearItems();
        AddThing(new ThingGroup(ResourceType.gold, 160));
        Rise();
    }
}

/// <summary>
/// Each constructor sets only the fields that match type; the rest keep their defaults, so a text
/// entry has a null thingGroup.
/// </summary>
[Hotfix]
public class RiseItemDef
{
    public enum RiseItemType
    {
        ThingGroup = 0,
        Text = 1
    }

    public ThingGroup thingGroup;

    public string text;
    public long number;

    public RiseItemType type;

    public RiseItemDef(ThingGroup _tg)
    {
        thingGroup = _tg;
        type = RiseItemType.ThingGroup;
    }

    public RiseItemDef(string _text, long _number)
    {
        text = _text;
        number = _number;
        type = RiseItemType.Text;
    }
}
