/*
 * Checks the chat window opened from Home's chat button against the shared fixture. Open logs in,
 * queues a chat_history reply and taps the button; Updated subscribes to
 * ChatManager.instance.OnMsgUpdate, runs an action, steps frames until an update is reported,
 * unsubscribes and steps one more frame before the rows are read. Tests then check the shown rows,
 * the message box text, the record, and the body of the last request on a route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ChatTests
{
    readonly GameFixture game;
    const string U1 = "{\"uid\": \"u1\"}";
    /// <summary>
    /// Two history messages, newest first by time: 1700, then 1600.
    /// </summary>
    const string Msgs = "[{\"time\": 1700, \"text\": \"newest\", \"roleBaseInfo\": {\"record_name\": \"A\"}}, " +
        "{\"time\": 1600, \"text\": \"older\", \"roleBaseInfo\": {\"record_name\": \"B\"}}]";

    public ChatTests(GameFixture fixture) => game = fixture;

    static CommonObjects UI => CommonObjects.Inst;

    static string Message => UI.message.Component.Message;
    /// <summary>
    /// Body of the latest request sent on the route; Last throws if none was sent.
    /// </summary>
    string Last(string route) => game.Server.Received.Last(r => r.Route == route).Body;
    static ChatWindowItemVC[] Rows(ChatWindowVC chat) => chat.alloter.GetAvailableItems().Select(go => go.GetComponent<ChatWindowItemVC>()).ToArray();

    // Runs act, then frames until the chat manager has reported a message update.
    static void Updated(Action act)
    {
        bool updated = false;
        Action<ChatManager.ChatChannel, List<ChatManager.ChatMsg>, ChatManager.MessageUpdateReason> mark = (c, l, r) => updated = true;
        ChatManager.instance.OnMsgUpdate += mark;
        act();
        GameFixture.RunUntil(() => updated);
        // Removed before returning so the handler does not stay on the shared ChatManager for
        // later tests.
        ChatManager.instance.OnMsgUpdate -= mark;
        EngineLoop.Step();
    }

    // Logs in and taps Home's chat button; the window opens answered with the recent messages.
    ChatWindowVC Open(string record, string msgs = Msgs)
    {
        game.LogIn(record);
        game.Reply("chat_history", 1000, msgs);
        Updated(() => UI.homeUI.Component.OnClick_Chat());
        return UI.chat.Component;
    }

    /// <summary>
    /// Clicks close by invoking the button's onClick directly, since nothing simulates a pointer.
    /// </summary>
    static void Close(ChatWindowVC chat) => chat.transform.Find("CloseButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

    [Fact]
    public void OpeningShowsRecentMessages()
    {
        ChatWindowVC chat = Open(U1);
        // The reply's newest-first order is shown oldest first.
        Assert.Equal(new[] { "older", "newest" }, Rows(chat).Select(r => r.Content));
        // The first history request asks for channel 1, channelID 1000, with time 0.
        Assert.Contains("\"channel\":1,\"channelID\":\"1000\",\"time\":0", Last("chat_history"));
        Assert.Equal((false, true, "dj128"), (chat.unionChannelToggle.gameObject.activeSelf, chat.historyMsgButton.gameObject.activeSelf, chat.ChatItem.itemId));

        Close(chat);
        Assert.False(chat.gameObject.activeSelf);
    }

    [Fact]
    public void SentMessageIsMaskedAndReplacesTheList()
    {
        ChatWindowVC chat = Open("{\"uid\": \"u1\", \"guanzhiLevel\": 3}");
        // The chat reply holds just Me's message, which replaces the two history rows.
        game.Reply("chat", 1000, "[{\"time\": 1800, \"text\": \"hi\", \"roleBaseInfo\": {\"record_name\": \"Me\"}}]");
        chat.inputField.text = "hi 笨蛋";
        Updated(() =>
        {
            chat.OnClick_SendMsg();
            // The input is cleared inside the action, before any frame has delivered the reply.
            Assert.Equal("", chat.inputField.text);
        });

        Assert.Equal("Me: ", Assert.Single(Rows(chat)).RoleName);
        // The two characters of 笨蛋 are sent as two asterisks.
        Assert.Contains("\"channel\":1,\"speak\":\"hi **\"", Last("chat"));
    }

    [Fact]
    public void MessageRefusedWhenEmptyOrTooLow()
    {
        ChatWindowVC chat = Open("{\"uid\": \"u1\", \"guanzhiLevel\": 2}");
        // The empty check comes first: guanzhiLevel 2 is refused only once text is present.
        chat.OnClick_SendMsg();
        Assert.Equal("不能为空", Message);
        chat.inputField.text = "hello";
        chat.OnClick_SendMsg();
        Assert.Equal("七品知县以上才可发言", Message);

        // At level 3 the send goes out; no chat reply is queued, so it fails and the two history
        // rows stay.
        RecordManager.rec.guanzhiLevel = 3;
        chat.OnClick_SendMsg();
        GameFixture.RunUntil(() => Message == "消息发送失败");
        Assert.Equal(2, Rows(chat).Length);
    }

    [Fact]
    public void WorldChannelSpendsTheProp()
    {
        ChatWindowVC chat = Open("{\"uid\": \"u1\", \"guanzhiLevel\": 3}");
        Close(chat);
        // No tap of the window selects the world channel (gvgChannelToggle is read by nothing): the prefab's field does.
        chat.chatChannel = ChatManager.ChatChannel.WorldChannel;
        // The world reply brings no messages and sets the dj128 count to 4.
        game.Reply("world_chat", 1000, "{\"msgs\": [], \"props\": {\"dj128\": 4}}");
        try
        {
            Updated(() => UI.homeUI.Component.OnClick_Chat());
            chat.inputField.text = "all";
            Updated(() => chat.OnClick_SendMsg());
        }
        finally
        {
            // Put back even when an assertion fails, so later tests open on the server channel.
            chat.chatChannel = ChatManager.ChatChannel.ServerChannel;
        }

        Assert.Empty(Rows(chat));
        Assert.Equal(4, RecordManager.rec.propsMap["dj128"]);
        // A world message names the prop it spends, dj128, beside the channelID.
        Assert.Contains("\"speak\":\"all\",\"channelID\":\"1000\",\"id\":\"dj128\"", Last("world_chat"));
    }

    [Fact]
    public void OlderHistoryIsAppended()
    {
        ChatWindowVC chat = Open(U1);
        game.Reply("chat_history", 1000, "[{\"time\": 1500, \"text\": \"oldest\", \"roleBaseInfo\": {}}]");
        Updated(() =>
        {
            chat.OnClick_GetMoreHistoryMsg();
            // The loading mark shows while the request is still unanswered, before any frame runs.
            Assert.True(chat.loading.activeSelf);
        });

        Assert.Equal(new[] { "oldest", "older", "newest" }, Rows(chat).Select(r => r.Content));
        // The older history request asks from 1599, one below the oldest shown time of 1600.
        Assert.Contains("\"time\":1599", Last("chat_history"));
        Assert.Equal((false, "成功获得历史消息！"), (chat.loading.activeSelf, Message));
    }

    [Fact]
    public void ChatRowShowsSenderAndTitle()
    {
        // A time 300 seconds before the simulated server time is shown as five minutes ago.
        long time = NetConfigManager.Inst.SimServerTime - 300;
        ChatWindowVC chat = Open(U1, msgs: "[{\"time\": " + time + ", \"text\": \"yo\", \"roleBaseInfo\": {\"record_name\": \"Zhao\", \"server_id\": \"3\", \"idc\": \"3\", \"vip\": 2}}, " +
            "{\"time\": " + time + ", \"roleBaseInfo\": {\"vip\": 2}}]");
        ChatWindowItemVC[] rows = Rows(chat);

        // Row 1 is the first message of the reply, since rows show in reversed order.
        Assert.Equal(("Zhao: ", "yo", "5分钟前", "3", "郡王"), (rows[1].RoleName, rows[1].Content, rows[1].Time, rows[1].Server, rows[1].Vip));
        // The second message has only vip 2 and shows VIP2.
        Assert.Equal("VIP2", rows[0].Vip);
    }
}
