/*
 * Chat window that shows one channel's messages from ChatManager and sends the typed text.
 * Enabling it requests recent messages and subscribes to OnMsgUpdate, and disabling it clears the
 * rows and unsubscribes. Each update for the shown channel rebuilds every row from
 * ChatManager.msgList and, except for history loads, scrolls to the row made from index 0.
 */
using System;
using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;

public class ChatWindowVC : M4uContextMonoBehaviour
{

    public UIItemAlloter alloter;


    public ItemVM ChatItem
    {
        get;
        set;
    }

    public InputField inputField;
    public Toggle serverChannelToggle;
    public Toggle unionChannelToggle;
    /// <summary>
    ///  跨服战频道切换按钮
    /// </summary>
    public Toggle gvgChannelToggle;
    public Button historyMsgButton;
    public ScrollRect scroll;
    public LayoutGroup contentLayout;
    public GameObject loading;
    public GameObject serverDown;

    private int level;

    public ChatManager.ChatChannel chatChannel = ChatManager.ChatChannel.ServerChannel;


    public Text textSize;
    public void OnTextChanged(string _text)
    {
        // Shows the typed length against the limit, for example 12/50. The argument is ignored and
        // the field is read directly.
        textSize.text = string.Format("{0}/{1}", inputField.text.Length, inputField.characterLimit);
    }

    private void OnEnable()
    {
        this.inputField.text = String.Empty;
        this.loading.SetActive(false);

        ChatManager.instance.GetMoreHistoryMsg(chatChannel, ChatManager.MessageUpdateReason.RecentMsg);

        ChatManager.instance.OnMsgUpdate += OnMsgUpdate;
        // For players without a union (id 0), the union toggle is hidden and the manager's current
        // channel is reset to ServerChannel.
        if (RecordManager.rec.LMMap.id == 0)
        {
            ChatManager.instance.currentChannel = ChatManager.ChatChannel.ServerChannel;
            unionChannelToggle.gameObject.SetActive(false);
        }
        else
        {
            unionChannelToggle.gameObject.SetActive(true);
        }
        if (ChatItem == null)
        {
            ChatItem = new ItemVM();
            ChatItem.SetData("dj128");
        }
        OnTextChanged(string.Empty);
    }

    public void OnToggleChanged()
    {
        ChatManager.ChatChannel _channel;
        // Only the server toggle is read, so any other state maps to UnionChannel. A fetch runs
        // only when the channel actually changes.
        if (serverChannelToggle.isOn)
        {
            _channel = ChatManager.ChatChannel.ServerChannel;
        }
        else
        {
            _channel = ChatManager.ChatChannel.UnionChannel;
        }

        if (chatChannel != _channel)
        {
            chatChannel = _channel;
            ChatManager.instance.GetMoreHistoryMsg(chatChannel, ChatManager.MessageUpdateReason.RecentMsg);
        }
    }

    private void ClearMsg()
    {
        historyMsgButton.gameObject.SetActive(false);
        alloter.ResetAllItems();
    }

    private void OnDisable()
    {
        ClearMsg();
        // Pairs with the subscription in OnEnable; without this, the manager's delegate would keep
        // calling this disabled window.
        ChatManager.instance.OnMsgUpdate -= OnMsgUpdate;
    }

    public void RefreshMsgs(ChatManager.MessageUpdateReason _reason)
    {
        Debug.Log("RefreshMsgs start");

        var msgs = ChatManager.instance.msgList[chatChannel];

        // The history button appears only when there is at least one message.
        historyMsgButton.gameObject.SetActive(msgs.Count > 0);
        alloter.ResetAllItems();
        // Rows are made from the last index down to 0, and the row for index 0 is kept as the
        // scroll target.
        GameObject lastItem = null;
        //最后一条往前遍历
        for (int i = msgs.Count - 1; i >= 0; i--)
        {
            Debug.LogFormat("RefreshMsg {0}", msgs[i].text);
            GameObject item = alloter.MakeNewItem();
            var itemVc = item.GetComponent<ChatWindowItemVC>();
            itemVc.SetData(msgs[i], chatChannel != ChatManager.ChatChannel.WorldChannel);
            if (i == 0)
            {
                lastItem = item;
            }
        }

        alloter.ClearInValidItems();

        if (_reason != ChatManager.MessageUpdateReason.HistoryMsg && lastItem != null)
        {
            var rect = contentLayout.GetComponent<RectTransform>();
            // The layout is rebuilt first so that the row's localPosition is current when read.
            // The content is then moved to the negated vector, so a row at y -800 puts the content
            // at y 800; x and z are negated as well.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
            Vector3 pos = scroll.content.localPosition;
            pos.y = lastItem.transform.localPosition.y;
            scroll.content.localPosition = -pos;
        }

        Debug.Log("RefreshMsgs end");
    }

    public void OnClick_SendMsg()
    {
        // The required level text is parsed with Convert.ToInt32, which throws if it is not a
        // whole number.
        if (!string.IsNullOrEmpty(TextRes.Get("PLAYER_LEVEL")))
        {
            var level = Convert.ToInt32(TextRes.Get("PLAYER_LEVEL"));
            Debug.Log(level);
        }
        if (inputField.text.Length <= 0)
        {
            MessageVC.Show("不能为空");
        }
        else if (!string.IsNullOrEmpty(TextRes.Get("PLAYER_LEVEL")) && RecordManager.rec.guanzhiLevel < Convert.ToInt32(TextRes.Get("PLAYER_LEVEL")))
        {
            var requiredLevel = ConfigManager.Inst.FindPlayerLevel(Convert.ToInt32(TextRes.Get("PLAYER_LEVEL")));
            //你的官职等级不足，水平级的才可发言
            MessageVC.Show(string.Format("{0}以上才可发言", requiredLevel.level_name));
        }
        else
        {
            string message = inputField.text;
            if (IllegalWordsHelper.instance.CheckIllegalWords(message))
            {
                //替换字符串
                message = IllegalWordsHelper.instance.ReplaceIllegalWords(message);
            }
            ChatManager.instance.SendMsg(chatChannel, message);
            // The field is cleared right after SendMsg returns, whatever the send result.
            inputField.text = string.Empty;
        }
    }

    public void OnClick_GetMoreHistoryMsg()
    {
        ChatManager.instance.GetMoreHistoryMsg(chatChannel, ChatManager.MessageUpdateReason.HistoryMsg, true);
        // The next OnMsgUpdate for any channel hides the loading indicator.
        loading.SetActive(true);
    }

    public void OnMsgUpdate(ChatManager.ChatChannel _channel, List<ChatManager.ChatMsg> _msgList, ChatManager.MessageUpdateReason _reason)
    {
        this.loading.gameObject.SetActive(false);

        if (_channel == chatChannel)
        {
            RefreshMsgs(_reason);
        }
    }
}
