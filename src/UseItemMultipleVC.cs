/*
 * A shared dialog for choosing how many of an item to use. Show activates the common instance and
 * gives it the item, a cap and a callback. The count starts at 1, and the plus, minus and slider
 * controls change it. Confirming or cancelling hides the dialog and then reports the choice to the
 * callback.
 */
using System;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Object = UnityEngine.Object;

[Hotfix (HotfixFlag.Stateless)]
public class UseItemMultipleVC : M4uContextMonoBehaviour
{
    public ItemVM Item { get; set; }

    public Slider slider;

    [HideInInspector]
    public string itemId;

    M4uProperty<int> maxUseNumber = new M4uProperty<int>();
    M4uProperty<int> useNumber = new M4uProperty<int>();

    public int MaxUseNumber {
        get { return maxUseNumber.Value; }
        set { maxUseNumber.Value = value; }
    }

    public int UseNumber {
        get { return useNumber.Value; }
        set { useNumber.Value = value; }
    }

    public delegate void Delegate(bool yes, int useNumber);
	public Delegate del;
    
    public void Awake()
    {
        Item = new ItemVM();
        RecordManager.Inst.onRecordChange += OnChange;
    }

    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    public static void Show(string _itemId, int _maxUseNumber, Delegate _del)
    {
        if (null != CommonObjects.Inst.useItemMultiple)
        {
            var useItem = CommonObjects.Inst.useItemMultiple;
            // Activating before SetData lets Awake run first on the first show, so Item exists
            // when it is filled.
            useItem.Component.gameObject.SetActive(true);
            useItem.Component.SetData(_itemId, _maxUseNumber, _del);
        }
    }

    public void SetData(string _itemId, int _maxUseNumber, Delegate _del)
    {
        itemId = _itemId;
        // Refreshes the item model so the inventory count used below is current.
        OnChange();
        del = _del;
        // Example: a cap of 10 with 3 in stock gives a maximum of 3.
        MaxUseNumber = Mathf.Min(_maxUseNumber, Item.InventoryNumber);
        UseNumber = 1;
    }

    public void OnChange()
    {
        Item.SetData(itemId);
    }

    public void OnSliderValueChanged()
    {
        // The slider value is truncated toward zero.
        UseNumber = (int) slider.value;
    }

    public void OnClick_Add()
    {
        if (UseNumber < MaxUseNumber)
        {
            UseNumber++;
        }
    }

    public void OnClick_Sub()
    {
        // The count can go down to 0, which OnClick_Yes reports as not used.
        if (UseNumber > 0)
        {
            UseNumber--;
        }
    }

    public void OnClick_Yes()
    {
        // Hiding first means a callback that calls Show again leaves the dialog open.
        gameObject.SetActive(false);
        if (null != del) {
            del(UseNumber > 0, UseNumber);
        }
    }

    public void OnClick_No()
    {
        gameObject.SetActive(false);
        if (null != del)
        {
            del(false, 0);
        }
    }
}
