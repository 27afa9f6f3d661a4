/*
 * Gift picker that builds one card per banquet list config entry the first time it is enabled. It
 * hides itself when a card reports a choice and hands the gift id to the callback from SetData.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class PartyGiftVC : M4uContextMonoBehaviour {
    bool inited;

    public UIItemAlloter alloter;

    public PlayerVM Player { get; set; }

    void TryInit()
    {
        if (inited)
            return;
        inited = true;
        Player = new PlayerVM();
        // Cards are built only once, and later enables reuse them. Each card's callback points
        // back to Callback_ChooseGift here.
        InitItemList();
    }

    private void OnEnable()
    {
        TryInit();
    }

    void InitItemList()
    {
        alloter.ResetAllItems();

        var list = ConfigManager.Inst.config_banquetList.array;

        for (int i = 0; i < list.Length; i++)
        {
            var itemGo = alloter.MakeNewItem();
            var item = itemGo.GetComponent<PartyGiftCardVC>();
            item.SetData(list[i], Callback_ChooseGift);
        }
    }

    System.Action<string> callback;
    /// <summary>
    /// The callback is read when a gift is chosen, so a later SetData replaces it even for cards
    /// already built. With no callback set, the picker only hides.
    /// </summary>
    void Callback_ChooseGift(string _giftId)
    {
        CommonFunctions.Hide(gameObject);
        if (callback != null)
            callback(_giftId);
    }

    public void SetData(System.Action<string> _callback)
    {
        callback = _callback;
    }
}
