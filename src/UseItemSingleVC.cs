/*
 * Drives a single confirmation dialog that spends either an item or a resource. A static Show
 * overload reaches the one shared instance held by CommonObjects, activates it and calls the
 * matching SetData. SetData records the type, id or resource, count and callback, then OnChange
 * refreshes the icon, count text and held amount. OnChange is also subscribed to record changes
 * from Awake to OnDestroy, so the held amount stays current while the dialog is open. Confirming
 * or cancelling hides the dialog and reports through the stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UseItemSingleVC : M4uContextMonoBehaviour {
    public enum UseType {
        Resource,
        Item,
    }

    public UseType type;
    public string itemId;
    public ResourceType resType;
    public int useNumber;

    /// <summary>
    /// Called with true and the count on confirm, or with false and 0 on cancel.
    /// </summary>
    public delegate void Delegate(bool yes, int useNumber);
    public Delegate del;

    static ConfirmWindowVC.Delegate aim = null;

    M4uProperty<string> itemName = new M4uProperty<string>();
    M4uProperty<string> propertyName = new M4uProperty<string>();
    public M4uProperty<Sprite> itemIcon = new M4uProperty<Sprite>();
    public M4uProperty<string> useNumberText = new M4uProperty<string>();
    public M4uProperty<long> haveNumber = new M4uProperty<long>();

    private ItemVM Item { get; set; }
    public string ItemName { get { return itemName.Value; } set { itemName.Value = value; } }
    public string PropertyName { get { return propertyName.Value; } set { propertyName.Value = value; } }
    public Sprite ItemIcon { get { return itemIcon.Value; } set { itemIcon.Value = value; } }
    public string UseNumberText { get { return useNumberText.Value; } set { useNumberText.Value = value; } }
    public long HaveNumber { get { return haveNumber.Value; } set { haveNumber.Value = value; } }

    /// <summary>
    /// Item must exist before any SetData runs, since every overload writes through it.
    /// </summary>
    public void Awake()
    {
        Item = new ItemVM();

        RecordManager.Inst.onRecordChange += OnChange;
    }

    private void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    /// <summary>
    /// Each Show does nothing when no shared dialog is registered, and the callback is then never
    /// called.
    /// </summary>
    public static void Show(string _itemId,string _propertyName, Delegate _del)
    {
        if (CommonObjects.Inst.useItemSingle != null)
        {
            CommonObjects.Inst.useItemSingle.Component.gameObject.SetActive(true);
            CommonObjects.Inst.useItemSingle.Component.SetData(_itemId, _propertyName, _del);
        }
    }

    public static void Show(string _itemId,int _useNumber,string _propertyName, Delegate _del)
    {
        if (CommonObjects.Inst.useItemSingle != null)
        {
            CommonObjects.Inst.useItemSingle.Component.gameObject.SetActive(true);
            CommonObjects.Inst.useItemSingle.Component.SetData(_itemId, _useNumber, _propertyName, _del);
        }
    }

    public static void Show(ResourceType _resType, int _resNumber, string _propertyName, Delegate _del)
    {
        if (CommonObjects.Inst.useItemSingle != null)
        {
            CommonObjects.Inst.useItemSingle.Component.gameObject.SetActive(true);
            CommonObjects.Inst.useItemSingle.Component.SetData(_resType, _resNumber, _propertyName, _del);
        }
    }

    /// <summary>
    /// Item form with the count fixed at 1.
    /// </summary>
    public void SetData(string _itemId, string _propertyName, Delegate _del)
    {
        type = UseType.Item;
        itemId = _itemId;
        useNumber = 1;
        del = _del;

        PropertyName = _propertyName;

        Item.SetData(new ThingGroup(_itemId, 1));
        ItemName = Item.Name;

        OnChange();
    }

    public void SetData(string _itemId,int _useNumber,string _propertyName ,Delegate _del)
    {
        type = UseType.Item;
        itemId = _itemId;
        useNumber = _useNumber;
        del = _del;

        PropertyName = _propertyName;

        // itemId and useNumber here are the fields assigned just above.
        Item.SetData(new ThingGroup(itemId, useNumber));
        ItemName = Item.Name;

        OnChange();
    }

    /// <summary>
    /// Resource form; the display name comes from CommonFunctions rather than from Item.
    /// </summary>
    public void SetData(ResourceType _resType, int _resNumber,string _propertyName, Delegate _del)
    {
        type = UseType.Resource;
        resType = _resType;
        useNumber = _resNumber;
        del = _del;
        PropertyName = _propertyName;

        ItemName = CommonFunctions.GetResName(_resType);

        Item.SetData(new ThingGroup(_resType, _resNumber));

        OnChange();
    }

    public void OnChange()
    {
        // The item type reads icon, count and inventory from Item, so the text reads like "x3".
        // The resource type reads them through resType and shows the bare number, like "3".
        if (type == UseType.Item)
        {
            ItemIcon = Item.IconTexture;
            UseNumberText = string.Format("x{0}", Item.Number);

            HaveNumber = Item.InventoryNumber;
        }
        else if (type == UseType.Resource)
        {
            ItemIcon = CommonFunctions.GetItemIcon(resType.ToString());
            UseNumberText = useNumber.ToString();

            HaveNumber = CommonFunctions.GetResNumber(resType);
        }
    }
    public void OnClick_Yes()
    {
        // Passes only when the held amount covers the request. For example, holding 5 with
        // useNumber 3 hides the dialog and calls del(true, 3), while holding 2 falls to the else
        // branch.
        if (HaveNumber >= useNumber)
        {
            gameObject.SetActive(false);

            if (del != null)
            {
                del(true, useNumber);
            }
        }
        else
        {
            // resType is only set by the resource overload, so an item dialog is kept out of the
            // gold top-up by its type.
            if (type == UseType.Resource && resType == ResourceType.gold)
            {
                // The dialog is hidden before the confirm window opens; answering yes there moves
                // the game to the IAP state.
                gameObject.SetActive(false);

                ConfirmWindowVC.Show("仙玉不足，是否充值", delegate (bool yes) {
                    if (yes)
                    {
                        GameStateManager.Inst.ToState(GameStateEnum.IAP);
                    }
                }, ConfirmWindowVC.Style.Yes);
            }
            else
            {
                // Any other shortfall shows the item or resource message according to the type.
                MessageVC.Show(type == UseType.Item ? "道具不足" : "资源不足");
            }
        }
    }

    public void OnClick_No()
    {
        // Cancel hides the dialog and reports false with 0 whatever amount is held.
        gameObject.SetActive(false);

        if (del != null)
        {
            del(false, 0);
        }
    }
}
