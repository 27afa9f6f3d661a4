/*
 * Drives the inventory screens end to end through the shared GameFixture. Each test logs in with a
 * JSON record and queues server replies by route before the action that sends the request. It then
 * enters a screen or calls a view's click handlers directly. Finally it checks the record, the
 * cells the pools show and the request bodies the fake server received. OpenPage is the usual
 * entry point. Its record and its props_sync reply carry the same counts, so the page starts in
 * step with the record. Shown, CellIds and Tap all read pools after one engine step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Joins the game collection, so xUnit runs these tests one at a time with the other classes in it
/// and hands them all the same GameFixture.
/// </summary>
[Collection("game")]
public class InventoryTests
{
    /// <summary>
    /// Shared with every class in the collection, so its received-request log and record outlive a
    /// single test; each test here starts by logging in again.
    /// </summary>
    readonly GameFixture game;

    public InventoryTests(GameFixture fixture)
    {
        game = fixture;
    }

    // Logs in with these item counts (and extra record fields), enters the inventory through its props sync
    // (answered with the same counts) and opens a page of it, as the prefab's tab would.
    T OpenPage<T>(string props, string extra = "") where T : Component
    {
        // extra is pasted straight into the JSON, so it must start with a comma, as in ",
        // \"heroMap\": {...}".
        game.LogIn("{\"recordName\": \"Li\"" + extra + ", \"propsMap\": " + props + "}");
        // Queued before Enter because entering the inventory sends props_sync and, as
        // AFailedPropsSyncKeepsTheInventoryClosed shows, fails without a good reply.
        game.Reply("props_sync", 1000, "{\"props\": " + props + "}");
        Assert.True(GameFixture.Enter(GameStateEnum.Inventory));
        // Looks up a direct child named exactly like T, so the type name must match the object
        // name in the inventory prefab, or Find yields null and GetComponent throws.
        return CommonObjects.Inst.inventory.Inst.transform.Find(typeof(T).Name).GetComponent<T>();
    }

    // The shown items of a pool, in order.
    static List<GameObject> Shown(UIItemAlloter alloter)
    {
        // One engine step first, so cells allotted or hidden by the previous call are in place
        // before they are read.
        EngineLoop.Step();
        // Cells are siblings of the pool's prefab; only active children count, so hidden cells are
        // skipped and the order is the hierarchy order.
        Transform parent = alloter.itemPrefab.transform.parent;
        List<GameObject> cells = new List<GameObject>();
        for (int i = 0; i < parent.childCount; i++)
            if (parent.GetChild(i).gameObject.activeSelf)
                cells.Add(parent.GetChild(i).gameObject);
        return cells;
    }

    static List<string> CellIds(ItemListVC list)
    {
        return Shown(list.alloter).Select(c => c.GetComponent<ItemVC>().Item.itemId).ToList();
    }

    // Taps the cell of an item, as its button would.
    static void Tap(ItemListVC list, string itemId)
    {
        // First throws when no shown cell carries the id, so tapping an item the list hides fails
        // the test instead of doing nothing.
        Shown(list.alloter).First(c => c.GetComponent<ItemVC>().Item.itemId == itemId).GetComponent<Button>().onClick.Invoke();
    }

    string LastBody(string route)
    {
        // Takes the newest body on the route and throws if none was ever received.
        return game.Server.Received.Last(r => r.Route == route).Body;
    }

    int Count(string route)
    {
        // Counts since the fixture started, earlier tests included, so callers compare a count
        // taken before the action with one taken after.
        return game.Server.Received.Count(r => r.Route == route);
    }

    [Fact]
    public void TheInventoryOpensAfterThePropsSyncAndShowsTheMergeBadge()
    {
        game.LogIn("{\"propsMap\": {\"dj017\": 1}}");
        game.Reply("props_sync", 1000, "{\"props\": {\"dj017\": 3}}");

        Assert.True(GameFixture.Enter(GameStateEnum.Inventory));

        InventoryVC inventory = CommonObjects.Inst.inventory.Component;
        Assert.Equal(3, RecordManager.rec.propsMap["dj017"]);
        Assert.True(inventory.gameObject.activeInHierarchy);
        // The merge detail stays hidden until a merge entry is tapped, as
        // TheMergePageMakesOneItemFromItsMaterials does.
        Assert.False(inventory.mergeDetail.gameObject.activeSelf);
        Assert.True(inventory.ShowNotice);
    }

    [Fact]
    public void TheListShowsOwnedItemsInConfigOrderAndItsDetailClosesWhenUsedUp()
    {
        // dj003 comes first in the JSON but after dj001 in the list, and dj002 with a count of 0
        // is left out: order comes from config, not from the map.
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj003\": 2, \"dj001\": 1, \"dj002\": 0}");
        Assert.Equal(new[] { "dj001", "dj003" }, CellIds(page.itemList));

        Tap(page.itemList, "dj003");
        Assert.True(page.ShowDetail);
        Assert.True(page.CanBeUse);
        Assert.Equal("新手礼包", page.CurrentItem.Name);

        // Setting the count alone changes nothing on screen; func_UpdateRecord_hx is what pushes
        // the change to the page, which then closes the open detail and drops the cell.
        RecordManager.Inst.func_SetProps_hx("dj003", 0);
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.False(page.ShowDetail);
        Assert.Equal(new[] { "dj001" }, CellIds(page.itemList));
    }

    [Fact]
    public void TheSkinListShowsEveryOutfitAndWearsAnOwnedOne()
    {
        // Nothing is in propsMap; only the clothesMap entry makes dj015 owned.
        InventoryListVC page = OpenPage<InventoryListVC>("{}", ", \"clothesMap\": {\"dj015\": []}");
        page.mode = InventoryListVC.Mode.Skin;
        // The disable and enable cycle makes the page rebuild in the newly set mode; without it
        // the list would still be the normal one.
        page.gameObject.SetActive(false);
        page.gameObject.SetActive(true);
        Assert.Equal(new[] { "dj014", "dj015" }, CellIds(page.itemList));
        Tap(page.itemList, "dj014");
        Assert.False(page.CanBeUse);
        Tap(page.itemList, "dj015");
        Assert.True(page.CanBeUse);

        game.Reply("props_use", 1000, "{\"record\": {\"clothesMap\": {\"dj015\": []}, \"Clothes\": \"dj015\"}}");
        page.OnClick_Use();
        // Waits for the reply's Clothes field to reach the record before checking the request and
        // the message.
        GameFixture.RunUntil(() => RecordManager.rec.Clothes == "dj015");

        Assert.Contains("\"props_id\":\"dj015\"", LastBody("props_use"));
        // Wearing an outfit goes out on props_use with exc set to change.
        Assert.Contains("\"exc\":\"change\"", LastBody("props_use"));
        Assert.Equal("使用成功", CommonObjects.Inst.message.Component.Message);
    }

    [Fact]
    public void UsingAResourceItemUpdatesTheRecordAndRisesTheGain()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj001\": 2}");
        Tap(page.itemList, "dj001");
        // resource sets copper to the new total, 10500, while add carries the amount gained,
        // 10000; the riser shows the gain, not the total.
        game.Reply("props_use", 1000, "{\"add\": {\"copper\": 10000}, \"resource\": {\"copper\": 10500}, \"props\": {\"dj001\": 1}}");

        page.OnClick_Use();
        GameFixture.RunUntil(() => RecordManager.rec.copper == 10500);

        Assert.Equal(1, RecordManager.rec.propsMap["dj001"]);
        Assert.Contains("\"use\":1", LastBody("props_use"));
        Assert.Equal(new[] { "+10000" }, Shown(page.riseItemMaker.itemAlloter).Select(i => i.GetComponentInChildren<Text>().text));
    }

    [Fact]
    public void TheRiserCopiesTheListItIsGivenSoItCanBeGivenAgain()
    {
        RiseItemMaker riser = OpenPage<InventoryListVC>("{\"dj001\": 2}").riseItemMaker;
        List<KeyValuePair<string, int>> gains = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("dj001", 3) };

        riser.SetItems(gains);
        riser.SetItem("dj002", 1);
        Assert.Equal("dj001", Assert.Single(gains).Key);
        // Giving the same list again replaces what was set, so after Rise only "+3" shows and the
        // dj002 entry from SetItem is gone.
        riser.SetItems(gains);
        riser.Rise();

        Assert.Equal(new[] { "+3" }, Shown(riser.itemAlloter).Select(i => i.GetComponentInChildren<Text>().text));
    }

    [Fact]
    public void AHeroItemIsUsedOnThePickedHeroAndItsGainRisesOverTheCard()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj004\": 1}",
            ", \"heroMap\": {\"hero01\": {\"level\": 3, \"force\": 50}, \"hero02\": {\"level\": 5, \"force\": 80}}");
        Tap(page.itemList, "dj004");
        page.OnClick_Use();
        Assert.True(page.heroList.gameObject.activeSelf);
        List<HeroListCardVC> cards = Shown(page.heroList.alloter).Select(c => c.GetComponent<HeroListCardVC>()).ToList();
        // The picker puts hero02, with level 5 and force 80, ahead of hero01, with level 3 and
        // force 50. Each card lists that hero's level and force.
        Assert.Equal(new[] { "hero02", "hero01" }, cards.Select(c => c.heroId));
        Assert.Equal(new[] { "等级：5", "武力: 80" }, Shown(cards[0].propAlloter).Select(r => r.GetComponent<Text>().text));

        // The reply keys record and add by hero id, with the force gain nested under a source key;
        // the riser turns that 10 into a force row.
        game.Reply("props_use", 1000, "{\"record\": {\"hero01\": {\"level\": 3, \"force\": 60}}, \"add\": {\"hero01\": {\"force\": {\"elixir\": 10}}}, \"property\": {}, \"props\": {\"dj004\": 0}}");
        // cards[1] is hero01 because of the ordering checked above.
        cards[1].GetComponent<Button>().onClick.Invoke();
        GameFixture.RunUntil(() => RecordManager.rec.heroMap["hero01"].force == 60);

        Assert.Contains("\"hero_id\":\"hero01\"", LastBody("props_use"));
        RewardRiserItem rise = Shown(cards[1].riser.itemAlloter).Single().GetComponent<RewardRiserItem>();
        Assert.Equal("武力", rise.ThingName);
        Assert.Equal("10", rise.Number);
    }

    [Fact]
    public void ARandomWifeItemUpdatesTheWifeAndShowsTheRewardPanel()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj008\": 1}", ", \"wifeMap\": {\"wife01\": {\"attraction\": 10, \"intimacy\": 2}}");
        Tap(page.itemList, "dj008");
        game.Reply("props_use", 1000, "{\"record\": {\"wife01\": {\"attraction\": 15, \"intimacy\": 2}}, \"add\": {\"wife01\": {\"attraction\": 5}}, \"unlock_wifeSkill\": {}, \"props\": {\"dj008\": 0}}");

        page.OnClick_Use();
        GameFixture.RunUntil(() => RecordManager.rec.wifeMap["wife01"].attraction == 15);

        // A random wife item sends an empty wife_id, so the record's wife01 is changed only by
        // what the reply returns.
        Assert.Contains("\"wife_id\":\"\"", LastBody("props_use"));
        MultiRoleRewardVC reward = CommonObjects.Inst.multiRoleReward.Component;
        Assert.True(reward.gameObject.activeSelf);
        // The reward panel shows one line for the one changed wife, opening with her display name
        // and a space.
        Assert.StartsWith("貂蝉 ", Shown(reward.alloter).Single().GetComponent<Text>().text);
    }

    [Fact]
    public void AThroneFromTheNormalListIsConfirmedAndSentWithItsSpeech()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj014\": 1}");
        Tap(page.itemList, "dj014");
        // A throne item from the normal list first asks for confirmation in the single-use dialog,
        // and only after Yes shows the speech input.
        page.OnClick_Use();
        UseItemSingleVC confirm = CommonObjects.Inst.useItemSingle.Component;
        Assert.True(confirm.gameObject.activeSelf);
        confirm.OnClick_Yes();
        Assert.True(page.throneInfo.gameObject.activeSelf);

        game.Reply("props_use", 1000, "{\"record\": {\"playerIdc\": \"dj014\"}, \"props\": {\"dj014\": 0}}");
        page.throneInfo.speakInput.text = "坏蛋退散";
        page.throneInfo.OnClick_Yes();
        GameFixture.RunUntil(() => RecordManager.rec.playerIdc == "dj014");

        // The first two characters of the speech go out masked with asterisks; the same two
        // characters make a name illegal in AChangeNameItemRenamesThePlayer.
        Assert.Contains("\"speak\":\"**退散\"", LastBody("props_use"));
        Assert.Contains("\"exc\":\"\"", LastBody("props_use"));
        Assert.Equal("使用成功", CommonObjects.Inst.message.Component.Message);
    }

    [Fact]
    public void AChangeNameItemRenamesThePlayer()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj009\": 1}");
        Tap(page.itemList, "dj009");
        page.OnClick_Use();
        NameWindowVC window = CommonObjects.Inst.nameWindow.Component;
        Assert.True(window.gameObject.activeSelf);

        int sent = Count("props_use");
        window.nameInput.text = "Zhao坏蛋";
        window.OnClick_Yes();
        // The tuple checks three things at once: the illegal-character message is shown, the
        // window stays open and no request was sent.
        Assert.Equal(("名字中含有非法字符", true, sent), (CommonObjects.Inst.message.Component.Message, window.gameObject.activeSelf, Count("props_use")));

        game.Reply("props_use", 1000, "{\"record\": {\"recordName\": \"Zhao\"}, \"props\": {\"dj009\": 0}}");
        window.nameInput.text = "Zhao";
        window.OnClick_Yes();
        GameFixture.RunUntil(() => RecordManager.rec.recordName == "Zhao");

        Assert.Contains("\"name\":\"Zhao\"", LastBody("props_use"));
        Assert.Equal("修改成功", CommonObjects.Inst.message.Component.Message);
    }

    [Fact]
    public void AChangeHeadItemOpensTheAvatarPickerInChangeIconMode()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj010\": 1}");
        Tap(page.itemList, "dj010");

        page.OnClick_Use();
        // A change-head item leaves the inventory for the CreatePlayer state instead of sending a
        // request; the picker carries the item id so it can spend it later.
        GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.CreatePlayer);

        CreatePlayerVC picker = CommonObjects.Inst.createPlayer.Component;
        Assert.True(picker.gameObject.activeInHierarchy);
        Assert.Equal(CreatePlayerVC.EStyle.ChangeIcon, picker.Style);
        Assert.Equal("dj010", picker.itemId);
    }

    [Fact]
    public void AJoinItemSignsUpForTheCrossServerEvent()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj016\": 1}", ", \"gvgMap\": {\"gvg\": {\"join\": false}}");
        Tap(page.itemList, "dj016");
        game.Reply("gvg_join", 1000, "{\"props\": {\"dj016\": 0}}");

        // This item goes out on gvg_join, not props_use.
        page.OnClick_Use();
        // The reply has no gvgMap, yet join becomes true, so the client sets the flag itself once
        // the reply comes back.
        GameFixture.RunUntil(() => RecordManager.rec.gvgMap.gvg.join);

        Assert.Contains(game.Server.Received, r => r.Route == "gvg_join");
        Assert.Equal(0, RecordManager.rec.propsMap["dj016"]);
    }

    [Fact]
    public void TheSimplePageListsEveryOwnedEntryAndUsesOnlyResourceAndHeroItems()
    {
        // The simple page lists xx99 as well, so it shows any owned id, and leaves out dj001
        // because its count is 0.
        InventoryVC_Page1 page = OpenPage<InventoryVC_Page1>("{\"dj009\": 1, \"xx99\": 2, \"dj001\": 0}");
        Assert.Equal(new[] { "dj009", "xx99" }, CellIds(page.itemList));

        Tap(page.itemList, "dj009");
        Assert.True(page.ShowDetail);
        Assert.True(page.CanBeUse);
        int sent = game.Server.Received.Count;
        page.OnClick_Use();
        // Three frames give a request time to go out; the unchanged count shows that dj009 counts
        // as usable here but sends nothing.
        EngineLoop.Run(3);
        Assert.Equal(sent, game.Server.Received.Count);
    }

    [Fact]
    public void TheSimplePageHeroPickerShowsTheSkillExpOfEachHero()
    {
        InventoryVC_Page1 page = OpenPage<InventoryVC_Page1>("{\"dj024\": 1}", ", \"heroMap\": {\"hero01\": {\"level\": 3, \"skillExp\": 30}}");
        Tap(page.itemList, "dj024");

        page.OnClick_Use();

        HeroListCardVC card = Shown(page.heroList.alloter).Single().GetComponent<HeroListCardVC>();
        // On this page the hero cards show skill exp in place of force for dj024.
        Assert.Equal(new[] { "等级：3", "技能经验：30" }, Shown(card.propAlloter).Select(r => r.GetComponent<Text>().text));
    }

    [Fact]
    public void TheQuantityPickerSendsTheChosenCountUpToWhatThePlayerHolds()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj001\": 7}");
        Tap(page.itemList, "dj001");
        page.OnClick_Use();
        UseItemMultipleVC picker = CommonObjects.Inst.useItemMultiple.Component;
        Assert.True(picker.gameObject.activeSelf);
        // The picker's maximum is the seven held, and it starts at one.
        Assert.Equal(7, picker.MaxUseNumber);
        Assert.Equal(1, picker.UseNumber);
        for (int i = 0; i < 9; i++)
            picker.OnClick_Add();
        Assert.Equal(7, picker.UseNumber);
        picker.OnClick_Sub();

        game.Reply("props_use", 1000, "{\"add\": {\"copper\": 60000}, \"resource\": {\"copper\": 60000}, \"props\": {\"dj001\": 1}}");
        picker.OnClick_Yes();
        GameFixture.RunUntil(() => RecordManager.rec.copper == 60000);

        Assert.False(picker.gameObject.activeSelf);
        Assert.Contains("\"use\":6", LastBody("props_use"));
    }

    [Fact]
    public void NoRequestIsSentForACountOfZeroOrARefusalAndAFailedUseShowsNothing()
    {
        InventoryListVC page = OpenPage<InventoryListVC>("{\"dj001\": 7}");
        Tap(page.itemList, "dj001");
        UseItemMultipleVC picker = CommonObjects.Inst.useItemMultiple.Component;
        int before = Count("props_use");
        page.OnClick_Use();
        // Sub from the starting 1 brings the count to 0, and Yes at 0 sends nothing; No on the
        // second opening sends nothing either.
        picker.OnClick_Sub();
        picker.OnClick_Yes();
        page.OnClick_Use();
        picker.OnClick_No();
        EngineLoop.Run(3);
        Assert.Equal(before, Count("props_use"));

        // No body is given with the error status, so there is nothing to apply.
        game.Reply("props_use", (int)SERVER_RET.RET_SAVE_DATA_ERROR);
        page.OnClick_Use();
        picker.OnClick_Yes();
        // Waits only until the request has been received, then runs three frames so any handling
        // of the failed reply has finished before the checks.
        GameFixture.RunUntil(() => Count("props_use") == before + 1);
        EngineLoop.Run(3);
        Assert.Equal(7, RecordManager.rec.propsMap["dj001"]);
        Assert.Empty(Shown(page.riseItemMaker.itemAlloter));
    }

    [Fact]
    public void TheSpendDialogConfirmsOnlyWhatThePlayerHolds()
    {
        game.LogIn("{\"gold\": 50, \"copper\": 10}");
        UseItemSingleVC dialog = CommonObjects.Inst.useItemSingle.Component;
        List<int> spent = new List<int>();

        // The callback records n when confirmed and -1 when refused, so the list shows which
        // outcomes ever reached it.
        UseItemSingleVC.Show(ResourceType.gold, 50, "", (yes, n) => spent.Add(yes ? n : -1));
        Assert.Equal(50, dialog.HaveNumber);
        // Exactly the 50 held is enough: the callback gets 50 and the dialog closes.
        dialog.OnClick_Yes();
        Assert.Equal(new[] { 50 }, spent);
        Assert.False(dialog.gameObject.activeSelf);

        // One more than held closes the dialog and opens the recharge confirm instead; the
        // callback is not called.
        UseItemSingleVC.Show(ResourceType.gold, 51, "", (yes, n) => spent.Add(yes ? n : -1));
        dialog.OnClick_Yes();
        Assert.False(dialog.gameObject.activeSelf);
        Assert.True(CommonObjects.Inst.confirm.Inst.activeSelf);
        Assert.Equal("仙玉不足，是否充值", CommonObjects.Inst.confirm.Component.Text);

        // The player holds no dj001, so this item shortfall shows a message and leaves the dialog
        // open.
        UseItemSingleVC.Show("dj001", 2, "", (yes, n) => spent.Add(yes ? n : -1));
        dialog.OnClick_Yes();
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("道具不足", CommonObjects.Inst.message.Component.Message);

        // Copper is 10, so asking for 11 gives the resource shortfall message and keeps the dialog
        // open.
        UseItemSingleVC.Show(ResourceType.copper, 11, "", (yes, n) => spent.Add(yes ? n : -1));
        dialog.OnClick_Yes();
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("资源不足", CommonObjects.Inst.message.Component.Message);
        // No is the only path after a shortfall that reaches the callback, adding the -1.
        dialog.OnClick_No();
        Assert.Equal(new[] { 50, -1 }, spent);
    }

    [Fact]
    public void TheMergePageMakesOneItemFromItsMaterials()
    {
        game.LogIn("{\"propsMap\": {\"dj017\": 3, \"dj018\": 1}}");
        game.Reply("props_sync", 1000, "{\"props\": {\"dj017\": 3, \"dj018\": 1}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Inventory));
        InventoryVC inventory = CommonObjects.Inst.inventory.Component;
        // Only dj018 is listed: it is what the held dj017 can be merged into.
        Assert.Equal(new[] { "dj018" }, CellIds(inventory.merge.itemList));

        Tap(inventory.merge.itemList, "dj018");
        Assert.True(inventory.mergeDetail.gameObject.activeSelf);
        ItemVM material = Shown(inventory.mergeDetail.materialAlloter).Single().GetComponent<ItemVC>().Item;
        // The material row needs 3 dj017 and shows the 3 held; Number is a long, hence 3L.
        Assert.Equal(("dj017", 3L, 3), (material.itemId, material.Number, material.InventoryNumber));

        game.Reply("props_use", 1000, "{\"props\": {\"dj017\": 0}}");
        inventory.mergeDetail.OnClick_Merge();
        GameFixture.RunUntil(() => RecordManager.rec.propsMap["dj017"] == 0);

        Assert.Equal(2, RecordManager.rec.propsMap["dj018"]);
        Assert.Contains("\"exc\":\"material\"", LastBody("props_use"));
        // With the materials spent, the badge checked in the first test goes away.
        Assert.False(inventory.ShowNotice);
    }

    [Fact]
    public void AnItemUseFailsOnAnErrorStatusAnEmptyBodyOrAnUnusableItem()
    {
        game.LogIn("{\"propsMap\": {\"dj001\": 2, \"dj017\": 2}}");
        List<bool> results = new List<bool>();
        // A full body that would change copper and both counts; the zero copper and unchanged
        // dj001 at the end show it was never applied.
        string body = "{\"resource\": {\"copper\": 5}, \"props\": {\"dj001\": 1, \"dj017\": 1}}";
        // The first pass replies with an error status and this body. The second replies with the
        // 1000 status and no body at all.
        foreach (int status in new[] { (int)SERVER_RET.RET_SAVE_DATA_ERROR, 1000 })
        {
            game.Reply("props_use", status, status == 1000 ? null : body);
            // The callback adds ok || ret != null, so a result counts as a failure only if both
            // are false.
            new PropsUseHandler("dj001", 1, (ok, ret) => results.Add(ok || ret != null), "").func_Send_hx();
            // Each pass waits for its own callback: the error pass is the first result and the
            // empty-body pass the second.
            GameFixture.RunUntil(() => results.Count == (status == 1000 ? 2 : 1));
        }
        game.Reply("props_use", 1000, body);
        // dj017 is a merge material; even with a full body the use reports failure.
        new PropsUseHandler("dj017", 1, (ok, ret) => results.Add(ok || ret != null), "").func_Send_hx();
        GameFixture.RunUntil(() => results.Count == 3);

        Assert.Equal(new[] { false, false, false }, results);
        Assert.Equal(0, RecordManager.rec.copper);
        Assert.Equal(2, RecordManager.rec.propsMap["dj001"]);
    }

    [Fact]
    public void APropsSyncSentWithoutACallbackTakesItsReply()
    {
        game.LogIn("{\"propsMap\": {\"dj001\": 1}}");
        game.Reply("props_sync", 1000, "{\"props\": {\"dj001\": 4}}");

        Assert.Empty(GameFixture.Thrown(new PropsSyncHandler()));

        Assert.Equal(4, RecordManager.rec.propsMap["dj001"]);
    }

    [Fact]
    public void AFailedPropsSyncKeepsTheInventoryClosed()
    {
        game.LogIn("{\"propsMap\": {\"dj001\": 1}}");
        game.Reply("props_sync", (int)SERVER_RET.RET_SAVE_DATA_ERROR);

        // Entering fails when the sync is refused.
        Assert.False(GameFixture.Enter(GameStateEnum.Inventory));

        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        // The failed entry never creates the inventory instance.
        Assert.Null(CommonObjects.Inst.inventory.instance);
    }
}
