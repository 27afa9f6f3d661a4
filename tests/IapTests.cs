/*
 * Tests for top-up: the product and VIP screens, and App Store callback strings passed to
 * IAPManager. They also cover receipt verification through ios_check_pay, confirmation through
 * check_pay, channel polling, and the QuickSDK and Banana order handlers. The receipt verifier is
 * followed through log messages: Verify watches for a line starting "VerifyEnd " and steps frames
 * until it appears. Replies are queued per route before each action, so the number of requests
 * sent on a route shows how many retries or confirmations took place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class IapTests
{
    readonly GameFixture game;
    const string U1 = "{\"uid\": \"u1\"}";

    /// <summary>
    /// The fixture is shared by the "game" collection, so the record and server log carry over from
    /// earlier tests.
    /// </summary>
    public IapTests(GameFixture fixture) => game = fixture;

    static CommonObjects UI => CommonObjects.Inst;

    static GameObject Loading => UI.iapLoading.Component.gameObject;
    static string Message => UI.message.Component.Message;
    static IAPManager Iap => IAPManager.Inst;

    int Sent(string route) => game.Server.Received.Count(r => r.Route == route);
    string Last(string route) => game.Server.Received.Last(r => r.Route == route).Body;

    // Runs start, then frames until the receipt verifier has ended with the current receipt.
    static void Verify(Action start)
    {
        bool ended = false;
        // The |= keeps the flag set once the end line is seen, whatever is logged after it.
        Application.LogCallback end = (text, stack, type) => ended |= text.StartsWith("VerifyEnd ");
        Application.logMessageReceived += end;
        start();
        GameFixture.RunUntil(() => ended);
        // The handler is removed so later tests are not watching a stale flag.
        Application.logMessageReceived -= end;
    }

    // Opens the top-up screen and taps the card of a product, as its button would.
    static void Buy(string productId)
    {
        Assert.True(GameFixture.Enter(GameStateEnum.IAP));
        // Single throws unless exactly one available card has the product id.
        UI.iap.Component.OnClick_Buy(UI.iap.Component.alloter.GetAvailableItems().Select(c => c.GetComponent<IAPItemVC>()).Single(c => c.productId == productId));
    }

    [Fact]
    public void IapScreenListsTheProductsOfTheTable()
    {
        game.LogIn(U1);
        int sent = game.Server.Received.Count;
        Assert.True(GameFixture.Enter(GameStateEnum.IAP));
        IEnumerable<IAPItemVC> cards = UI.iap.Component.alloter.GetAvailableItems().Select(c => c.GetComponent<IAPItemVC>());
        // Cards follow the product table, with gold and price for each id, and showing them sends
        // no request.
        Assert.Equal(new[] { ("gold_60", 60, 6), ("gold_300", 300, 30), ("gold_980", 980, 98) }, cards.Select(c => (c.productId, c.Gold, c.Price)));
        Assert.Equal(sent, game.Server.Received.Count);
    }

    [Fact]
    public void HomeWiresStorePurchasesToTheVerifier()
    {
        game.LogIn(U1);
        game.Reply("ios_check_pay", 11);
        // The status 11 reply lets the verifier finish. The store string is split on ';' into a
        // product, a transaction and a receipt; the receipt keeps its own ';', so "a;b" is sent
        // whole, and "pay.gold.300" maps to gold_300.
        Verify(() => AppStoreIAP.Inst.AppStoreIAP_TransactionStatePurchased("pay.gold.300;tx2;a;b"));
        Assert.Contains("\"product_id\":\"gold_300\",\"transaction_id\":\"tx2\",\"receipt\":\"a;b\"", Last("ios_check_pay"));
    }

    [Fact]
    public void ABoughtProductIsCreditedOnceTheStoreAndTheServerConfirmIt()
    {
        game.LogIn("{\"uid\": \"u1\", \"gold\": 10}");
        Iap.eatMethod = IAPManager.EatMethod.Apple;
        // With the Apple method, buying logs the store call with the store's product id and shows
        // the loading panel until the purchase resolves.
        Assert.Contains("APPStoreIAP:BuyProduct(pay.gold.60)", GameFixture.Logs(() => Buy("gold_60")));
        Assert.True(Loading.activeSelf);

        game.Reply("ios_check_pay", 1000);
        game.Reply("check_pay", 1000, "{\"resource\": {\"gold\": 70}}");
        // The store callback starts verification; once ios_check_pay is accepted, check_pay is
        // sent and its gold of 70 replaces the 10.
        AppStoreIAP.Inst.AppStoreIAP_TransactionStatePurchased("pay.gold.60;tx1;r");
        GameFixture.RunUntil(() => RecordManager.rec.gold == 70);
        Assert.False(Loading.activeSelf);
        Assert.Contains("\"transaction_id\":\"tx1\"", Last("check_pay"));
    }

    [Fact]
    public void UnconfirmedPaymentCreditsNothing()
    {
        game.LogIn("{\"uid\": \"u1\", \"gold\": 10}");
        Iap.eatMethod = IAPManager.EatMethod.BT;
        int sent = Sent("check_pay");
        Buy("gold_60");
        // With the BT method a check_pay goes out with transaction id SYNC. No reply is queued for
        // it, and the frames run afterwards confirm gold stays 10.
        GameFixture.RunUntil(() => Sent("check_pay") > sent);
        EngineLoop.Run(5);
        Assert.Equal(10L, RecordManager.rec.gold);
        Assert.Contains("\"transaction_id\":\"SYNC\"", Last("check_pay"));
    }

    [Fact]
    public void StoreCallbacksHideLoadingUnlessMalformed()
    {
        game.LogIn(U1);
        Loading.SetActive(true);
        // This string has one field too many, so it is treated as malformed and the loading panel
        // stays up.
        AppStoreIAP.Inst.AppStoreIAP_TransactionStateFailed("pay.gold.60;tx3;no;money;2");
        Assert.True(Loading.activeSelf);

        AppStoreIAP.Inst.AppStoreIAP_TransactionStateFailed("pay.gold.60;tx3;cancelled;2");
        Assert.Equal((false, "购买失败"), (Loading.activeSelf, Message));
        Loading.SetActive(true);
        // A deferred purchase also hides the loading panel.
        AppStoreIAP.Inst.AppStoreIAP_TransactionStateDeferred("pay.gold.60;tx4");
        Assert.False(Loading.activeSelf);
    }

    [Fact]
    public void VerifiedReceiptIsConfirmedWithTheServer()
    {
        game.LogIn(U1);
        game.Reply("ios_check_pay", 1000);
        int sent = Sent("check_pay");
        Verify(() => Iap.TransactionStatePurchased("gold_60", "tx5", "r"));
        GameFixture.RunUntil(() => Sent("check_pay") > sent);
        Assert.Contains("\"transaction_id\":\"tx5\"", Last("check_pay"));
    }

    [Fact]
    public void ReceiptRetriedSixTimesOrDroppedWhenInvalid()
    {
        game.LogIn(U1);
        game.Reply("ios_check_pay", 10);
        int sent = Sent("ios_check_pay");
        Verify(() => Iap.TransactionStatePurchased("gold_60", "tx6", "r"));
        // Status 10 leads to six ios_check_pay requests in all, then a failure message.
        Assert.Equal((6, "订单验证失败，请稍后再试"), (Sent("ios_check_pay") - sent, Message));

        game.Reply("ios_check_pay", 17);
        int checks = Sent("check_pay");
        // Status 17 ends verification without any check_pay, even after five more frames.
        Verify(() => Iap.TransactionStatePurchased("gold_60", "tx7", "r"));
        EngineLoop.Run(5);
        Assert.Equal(checks, Sent("check_pay"));
    }

    [Fact]
    public void LyChannelPollsThePayServer()
    {
        game.LogIn(U1);
        int paid = 0;
        Iap.eatMethod = IAPManager.EatMethod.LYPay;
        game.Reply("check_pay", 1000, "{\"resource\": {\"gold\": 99}}");
        int sent = Sent("check_pay");
        Iap.func_BuyProduct_hx("gold_60", ok => paid++);
        // Steps one second per frame, for at most 100 frames, while isCXpay is set or no check_pay
        // has been sent. Then it waits for the callback to have run six times, matching six
        // check_pay requests.
        for (int frame = 0; frame < 100 && (Iap.isCXpay || Sent("check_pay") == sent); frame++)
            EngineLoop.Step(1f);
        GameFixture.RunUntil(() => paid == 6);

        Assert.Equal((6, 99L), (Sent("check_pay") - sent, RecordManager.rec.gold));
        Assert.Contains("\"transaction_id\":\"ly\"", Last("check_pay"));
    }

    [Fact]
    public void FailedPurchaseIsReported()
    {
        game.LogIn(U1);
        List<string> logs = GameFixture.Logs(() => Iap.TransactionStateFailed("gold_60", "tx8", "denied", 3));
        Assert.Contains(logs, l => l.Contains("IAP_TransactionStateFailed;denied;3"));
        Assert.Contains(logs, l => l.Contains("IAP_Failed {productId=gold_60, description=denied, code=3}"));
        Assert.Equal("购买失败", Message);
    }

    object Answer(string route, int status, string body, Action<Action<bool, object>> send)
    {
        object reply = null;
        game.Reply(route, status, body);
        // A failed reply is stored as "failed", so reply becomes non-null and the wait ends in
        // both cases.
        send((ok, got) => reply = ok ? got : "failed");
        GameFixture.RunUntil(() => reply != null);
        return reply;
    }

    [Fact]
    public void QuickSdkOrderIsMade()
    {
        game.LogIn("{\"uid\": \"u1\", \"recordName\": \"Li\"}");
        Action<Action<bool, object>> order = del => new QuickSDKPayHandler("gold_300", (ok, body) => del(ok, body)).func_Send_hx();
        Assert.Equal("o9", ((QuickSDKPayHandler.RetBody)Answer("quickpay", 1000, "{\"orderId\": \"o9\"}", order)).orderId);
        // The order body carries the product id, its price 30 from the table, and the logged-in
        // uid and recordName.
        Assert.Contains("\"GS\":\"here\",\"Product_Id\":\"gold_300\",\"Product_Price\":30,\"User_Id\":\"u1\",\"UserName\":\"Li\",\"Server_Id\":3", Last("quickpay"));
        Assert.Equal("failed", Answer("quickpay", 1001, null, order));
    }

    [Fact]
    public void BananaOrderCheckGivesThePage()
    {
        game.LogIn(U1);
        Action<Action<bool, object>> check = del => new CheckBananaHandler("o1", (ok, body) => del(ok, body)).func_Send_hx();
        Assert.Equal("pay-page", ((CheckBananaHandler.RetBody)Answer("iappcheck", 1000, "{\"url\": \"pay-page\"}", check)).url);
        // Unlike the JSON bodies, this request is sent as a form string of order id and uid.
        Assert.Equal("order_id=o1&User_Id=u1", Last("iappcheck"));
        // Status 1001 with no body gives the failure path.
        Assert.Equal("failed", Answer("iappcheck", 1001, null, check));
    }

    [Fact]
    public void VipPanelShowsLevelsUpToTheNext()
    {
        game.LogIn("{\"uid\": \"u1\", \"vipLevel\": 2}");
        Assert.True(GameFixture.Enter(GameStateEnum.IAP));
        IAP_VIPInfoVC info = UI.iap.Component.vipInfo;
        Assert.False(info.gameObject.activeSelf);
        UI.iap.Component.OnClick_VIPInfo();

        IAP_VIPCardVC[] cards = info.alloter.GetAvailableItems().Select(go => go.GetComponent<IAP_VIPCardVC>()).ToArray();
        // At VIP level 2, cards are listed up to the next level, VIP3.
        Assert.Equal(new[] { "VIP1", "VIP2", "VIP3" }, cards.Select(c => c.VipName));
        Assert.Equal((100, 2, 2), (cards[1].Money, cards[1].GetChild, cards[1].Child));
        IEnumerable<IAP_VIPMiracleItemVC> miracles = cards[1].miracleAlloter.GetAvailableItems().Select(go => go.GetComponent<IAP_VIPMiracleItemVC>());
        Assert.Equal(new[] { ("红颜神迹", 2), ("经营神迹", 2), ("书院神迹", 2), ("子嗣神迹", 2) }, miracles.Select(m => (m.MiracleName, m.Times)));

        // The panel is closed through its CloseButton's own onClick, as a tap would.
        info.transform.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(info.gameObject.activeSelf);
    }

    [Fact]
    public void DebugTestsSendTheFixedReceipt()
    {
        game.LogIn(U1);
        game.Reply("ios_check_pay", 11);
        int sent = Sent("check_pay");
        // VerifyTest sends a fixed receipt for product cz1; PayCheckTest then confirms the same
        // fixed transaction id through check_pay.
        Verify(() => Iap.VerifyTest());
        Iap.PayCheckTest();
        GameFixture.RunUntil(() => Sent("check_pay") > sent);

        Assert.Contains("\"product_id\":\"cz1\",\"transaction_id\":\"1000000345389102\"", Last("ios_check_pay"));
        Assert.Contains("\"transaction_id\":\"1000000345389102\"", Last("check_pay"));
    }
}
