/*
 * Plays floating "+amount" item pickups. Callers fill a pending list with item ids and amounts,
 * then Rise starts a coroutine that shows one pooled pickup per entry, 0.1 seconds apart. Each
 * pickup reuses a free object from the allotter, sets its icon and amount text, and restarts every
 * DOTween animation under it. Two context-menu entries fire test rises from the editor.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class RiseItemMaker : MonoBehaviour
{
    [HideInInspector]
    List<KeyValuePair<string, int>> items = new List<KeyValuePair<string, int>>();

    public UIItemAlloter itemAlloter;

    [ContextMenu("RiseTen")]
    void Test_ThrowTen()
    {
        items.Clear();
        for (int i = 0; i < 10; ++i)
        {
            items.Add(new KeyValuePair<string, int>("dj004", 10));
        }
        StartCoroutine(DoRise());
    }
    
    [ContextMenu("RiseOne")]
    void Test_ThrowOne()
    {
        RiseItem("dj004", 10);
    }

    IEnumerator DoRise()
    {
        // The list is read on each step, so replacing it while a rise is running changes the
        // entries still to come.
        for(int i = 0; i < items.Count; ++i)
        {
            RiseItem(items[i].Key, items[i].Value);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Entries follow the dictionary's enumeration order.
    /// </summary>
    public void SetItems(Dictionary<string, int> itemDict)
    {
        items.Clear();
        foreach (var item in itemDict)
        {
            items.Add(new KeyValuePair<string, int>(item.Key, item.Value));
        }
    }

    /// <summary>
    /// Copies the caller's list, so clearing the items here leaves the caller's list whole. A null
    /// list leaves the items empty.
    /// </summary>
    public void SetItems(List<KeyValuePair<string, int>> _items)
    {
        items.Clear();
        if (null != _items)
        {
            items.AddRange(_items);
        }
    }

    public void SetItem(string itemId, int number)
    {
        items.Clear();
        items.Add(new KeyValuePair<string, int>(itemId, number));
    }

    public void Rise()
    {
        StartCoroutine(DoRise());
    }

    public void RiseItem(string itemid, int number)
    {
        var item = itemAlloter.FindAvailableItem();
        // When the pool has no free object, the pickup is skipped without error.
        if (null != item)
        {
            item.gameObject.SetActive(true);

            // Takes the first Image and the first Text found under the object, so both must exist.
            var icon = item.GetComponentInChildren<Image>();
            var text = item.GetComponentInChildren<Text>();

            icon.sprite = CommonFunctions.GetItemIcon(itemid);
            text.text = string.Format("+{0}", number);

            var dotweenChildren = item.GetComponentsInChildren<DG.Tweening.DOTweenAnimation>();
            for (int i = 0; i < dotweenChildren.Length; ++i)
            {
                // Restarting replays the animations on reused objects that have already played.
                dotweenChildren[i].DORestart(false);
            }
        }
    }
}
