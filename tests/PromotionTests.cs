/*
 * Covers promotion, the player info screens, player lookups, rankings and the palace screen
 * against the scripted server. Most tests log in with Record and queue the replies their actions
 * need with game.Reply before acting. Rows renders a ranked list as name and title. The title
 * comes from kingIdc when an entry has one, otherwise from guanzhiLevel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class PromotionTests
{
    readonly GameFixture game;

    public PromotionTests(GameFixture fixture)
    {
        game = fixture;
    }

    /// <summary>
    /// 900 experience is enough to leave level 2; the 799 in another test is not.
    /// </summary>
    const string Record = "{\"uid\": \"u1\", \"gold\": 100, \"guanzhiLevel\": 2, \"guanzhiExp\": 900, \"heroMap\": {\"hero01\": {}}}";

    static PromotionVC OpenPromotion()
    {
        Assert.True(GameFixture.Enter(GameStateEnum.Promotion));
        return CommonObjects.Inst.promotion.Component;
    }

    // Presses the promote button, answered with level 3 and a new hero, and waits for the celebration.
    PromotionVC Promote()
    {
        game.LogIn(Record);
        PromotionVC promotion = OpenPromotion();
        // Queued before the click, which sends player_go_up. unlock_hero names the hero greeted
        // after the celebration.
        game.Reply("player_go_up", 1000, "{\"record\": {\"uid\": \"u1\", \"guanzhiLevel\": 3, \"heroMap\": {\"hero01\": {}, \"hero03\": {}}}, \"unlock_hero\": [\"hero03\"]}");
        promotion.OnClick_Promotion();
        GameFixture.RunUntil(() => promotion.celebrate.activeSelf);
        return promotion;
    }

    static string[] Rows(UIItemAlloter alloter) =>
        alloter.GetAvailableItems().Select(go => go.GetComponent<RankEntryVC>()).Select(e => e.Name + " " + e.Idc).ToArray();

    [Fact]
    public void ThePromotionPanelShowsTheBonusesOfThisAndTheNextTitle()
    {
        game.LogIn(Record);

        PromotionVC promotion = OpenPromotion();

        Assert.Equal("1. 解锁弟子-张飞\n2. 银两累积上限提升至2000\n3. 粮食累积上限提升至2000\n4. 士兵累积上限提升至2000\n" +
            "5. 事务累积上限提升至2000\n6. 每日膜拜200仙玉\n", promotion.CurrentLvBonus);
        Assert.Equal("七品知县", promotion.NextLvName);
        // The next title is level 3's, and so are its bonuses.
        Assert.StartsWith("1. 解锁弟子-诸葛亮, 黄忠\n2. 银两累积上限提升至3000\n", promotion.NextLvBonus);
        Assert.True(promotion.IsLevelUpEnable);
        Assert.False(promotion.IsMaxTitle);
        Assert.False(promotion.celebrate.activeSelf);
    }

    [Fact]
    public void PromotingTakesTheServerRecordAndCelebrates()
    {
        PromotionVC promotion = Promote();

        Assert.Equal(3, RecordManager.rec.guanzhiLevel);
        // Taking the server record stamps an update time.
        Assert.True(RecordManager.rec.lastUpdateTime > 0);
        Assert.Equal("成功!", CommonObjects.Inst.message.Component.Message);
        // After promotion to level 3, the next title moves on one level.
        Assert.Equal("六品通判", promotion.NextLvName);
    }

    [Fact]
    public void ARefusedPromotionReportsFailureAndOneSentWithoutACallbackIsTaken()
    {
        game.LogIn(Record);
        OpenPromotion();
        game.Reply("player_go_up", 1001, "{}");
        bool? promoted = null;

        // The handler is built directly. The failure reply calls the callback with false.
        Assert.Empty(GameFixture.Thrown(new PromotionHandler(ok => promoted = ok)));
        Assert.False(promoted);
        // The record stays at level 2.
        Assert.Equal(2, RecordManager.rec.guanzhiLevel);

        game.Reply("player_go_up", 1000, "{\"record\": {\"uid\": \"u1\", \"guanzhiLevel\": 3}}");
        // Without a callback, a success reply is still applied to the record.
        Assert.Empty(GameFixture.Thrown(new PromotionHandler()));
        Assert.Equal(3, RecordManager.rec.guanzhiLevel);
    }

    [Fact]
    public void TooLittleExperienceRefusesThePromotionWithItsMessage()
    {
        game.LogIn("{\"uid\": \"u1\", \"guanzhiLevel\": 2, \"guanzhiExp\": 799}");
        PromotionVC promotion = OpenPromotion();
        // Requests before this count are ignored in the check that nothing was sent.
        int sent = game.Server.Received.Count;

        promotion.OnClick_Promotion();

        Assert.False(promotion.IsLevelUpEnable);
        Assert.Equal("政绩不足", CommonObjects.Inst.message.Component.Message);
        // The refusal happens locally, so no player_go_up goes out.
        Assert.DoesNotContain(game.Server.Received.Skip(sent), r => r.Route == "player_go_up");
    }

    [Fact]
    public void ClosingTheCelebrationGreetsTheNewHero()
    {
        PromotionVC promotion = Promote();

        promotion.celebrate.GetComponent<PromotionCloseBUtton>().OnClick();

        Assert.False(promotion.celebrate.activeSelf);
        UnlockNewHeroVC greeting = CommonObjects.Inst.unlockNewHero.Component;
        Assert.True(greeting.gameObject.activeSelf);
        // The greeting shows hero03 from the reply's unlock_hero.
        Assert.Equal("hero03", greeting.dialogue.hreoid);
        // The pending list is emptied once its hero is shown.
        Assert.Empty(RecordManager.Inst.newUnlockHero);
    }

    [Fact]
    public void LeavingThePlayerInfoScreenShowsThePendingNewHero()
    {
        game.LogIn(Record);
        Assert.True(GameFixture.Enter(GameStateEnum.PlayerInfo));
        Assert.True(CommonObjects.Inst.playerInfoVC.Inst.activeInHierarchy);
        PlayerVM player = CommonObjects.Inst.playerInfoVC.Component.Player;
        Assert.Equal(("八品县丞", 100L), (player.LevelName, player.Gold));
        // A hero is queued for greeting before leaving the screen.
        RecordManager.Inst.newUnlockHero.Add("hero02");

        GameFixture.ToState(GameStateEnum.Home);

        // Leaving the state destroys the info screen.
        Assert.Null(CommonObjects.Inst.playerInfoVC.instance);
        Assert.True(CommonObjects.Inst.unlockNewHero.Inst.activeSelf);
        Assert.Equal("hero02", CommonObjects.Inst.unlockNewHero.Component.dialogue.hreoid);
        Assert.Empty(RecordManager.Inst.newUnlockHero);
    }

    [Fact]
    public void LookingUpAPlayerDeliversTheProfileAndAFailureDeliversNothing()
    {
        game.LogIn(Record);
        game.Reply("player_base_info_internal", 1000, "{\"uid\": \"u7\", \"recordName\": \"Zhou\"}");
        bool? ok = null;
        object body = null;
        // Each call builds and sends a new lookup for u7.
        System.Action lookUp = () => new WorldRoleHandler("u7", (success, retBody) => { ok = success; body = retBody; }).func_Send_hx();

        lookUp();
        GameFixture.RunUntil(() => ok != null);
        Assert.True(ok.Value);
        Assert.Equal("Zhou", ((PlayerInfoHandler.RetBody)body).recordName);
        // The request body carries only the uid.
        Assert.Equal("{\"uid\":\"u7\"}", game.Server.Received.Last(r => r.Route == "player_base_info_internal").Body);

        game.Reply("player_base_info_internal", 1001);
        // ok is reset to detect the next callback. body still holds Zhou's profile.
        ok = null;
        lookUp();
        GameFixture.RunUntil(() => ok != null);
        Assert.False(ok.Value);
        // body held the earlier profile until the callback replaced it, so null shows the failure
        // delivered null.
        Assert.Null(body);
    }

    [Fact]
    public void TheSendersNameInChatOpensTheirProfileAndARefusedLookupShowsNoEarlierPlayer()
    {
        game.LogIn(Record);
        // Two history entries: u7 with server id 4, then u8 with none.
        game.Reply("chat_history", 1000, "[{\"text\": \"hi\", \"roleBaseInfo\": {\"uid\": \"u7\", \"server_id\": \"4\"}}, {\"text\": \"yo\", \"roleBaseInfo\": {\"uid\": \"u8\"}}]");
        game.Reply("player_base_info_internal", 1000, "{\"uid\": \"u7\", \"recordName\": \"Zhou\", \"guanzhiLevel\": 3, \"playerIdc\": \"king002\", \"iconId\": \"h1\"}");
        CommonObjects.Inst.homeUI.Component.OnClick_Chat();
        ChatWindowVC chat = CommonObjects.Inst.chat.Component;
        GameFixture.RunUntil(() => chat.alloter.GetAvailableItems().Count == 2);
        // The rows run in reverse of the history reply, so rows[1] is u7.
        ChatWindowItemVC[] rows = chat.alloter.GetAvailableItems().Select(r => r.GetComponent<ChatWindowItemVC>()).ToArray();

        rows[1].OnClick_Name();

        OtherPlayerInfoVC profile = CommonObjects.Inst.otherPlayer.Component;
        Assert.True(profile.gameObject.activeInHierarchy);
        // The server id comes from the chat entry itself and shows before the lookup returns.
        Assert.Equal("4", profile.ServerId);
        GameFixture.RunUntil(() => profile.PlayerName == "Zhou");
        Assert.Equal("亲王", profile.IdcName);
        // The head texture is named after the profile's iconId.
        Assert.Equal("h1", profile.bust.HeadTexture.name);

        game.Reply("player_base_info_internal", 1001);
        rows[0].OnClick_Name();
        // Waits until the u8 lookup has been sent.
        GameFixture.RunUntil(() => game.Server.Received.Last().Body == "{\"uid\":\"u8\"}");
        // A few steps let the failed reply be handled.
        EngineLoop.Run(5);
        // The profile shows u8 with empty name and title, not Zhou's.
        Assert.Equal(("u8", "", ""), (profile.Uid, profile.PlayerName, profile.IdcName));
    }

    [Fact]
    public void TheRankScreenShowsARankingWithThePlayersPlaceAndClaimsItsReward()
    {
        game.LogIn(Record);
        // The extension's rank 2 shows as 3. Li has a kingIdc, so its title shows instead of a
        // level.
        game.Reply("rank.power", 1000, "{\"msg\": 1, \"extension\": {\"score\": 50, \"rank\": 2}, \"rank\": [{\"recordName\": \"Li\", \"kingIdc\": \"king001\"}, {\"recordName\": \"Wu\", \"guanzhiLevel\": 3}]}");

        Assert.True(GameFixture.Enter(GameStateEnum.Rank));
        RankVC rank = CommonObjects.Inst.rank.Component;
        GameFixture.RunUntil(() => rank.myInfo.Rank == "3");
        Assert.Equal(50, rank.myInfo.Score);
        Assert.Equal(new[] { "Li 皇帝", "Wu 七品知县" }, Rows(rank.alloter));
        Assert.Equal("{\"module\":\"power\",\"exc\":\"get\"}", game.Server.Received.Last(r => r.Route == "rank").Body);

        // rank 0 shows as 1. The resource gold 120 replaces the login's 100.
        game.Reply("rank.intimacy", 1000, "{\"extension\": {\"rank\": 0}, \"rank\": [{\"recordName\": \"Zhou\", \"guanzhiLevel\": 2}], \"add\": {\"gold\": 20}, \"resource\": {\"gold\": 120}}");
        rank.OnClick_Tab((int)RankHandler.Module.intimacy);
        GameFixture.RunUntil(() => rank.myInfo.Rank == "1");
        Assert.Equal(new[] { "Zhou 八品县丞" }, Rows(rank.alloter));
        rank.OnClick_Reward();
        GameFixture.RunUntil(() => RecordManager.rec.gold == 120);
        // The reward request names the current tab's module.
        Assert.Equal("{\"module\":\"intimacy\",\"exc\":\"reward\"}", game.Server.Received.Last(r => r.Route == "rank").Body);
    }

    [Fact]
    public void ThePalaceScreenShowsTheKingsAndTheSalaryFlag()
    {
        game.LogIn(Record);
        game.Reply("palace.list", 1000, "{\"record\": [{\"recordName\": \"Li\", \"kingIdc\": \"king001\"}], \"salaryAvailable\": true}");

        Assert.True(GameFixture.Enter(GameStateEnum.Palace));

        PalaceVC palace = CommonObjects.Inst.palace.Component;
        GameFixture.RunUntil(() => palace.alloter.GetAvailableItems().Count > 0);
        Assert.Equal(new[] { "Li 皇帝" }, Rows(palace.alloter));
        Assert.True(palace.SalaryAvailable);
        Assert.True(palace.gameObject.activeInHierarchy);
    }

    [Fact]
    public void FailedRankAndPalaceRequestsReportFalseAndLeaveTheRecord()
    {
        game.LogIn(Record);
        // This failed reply also carries resource gold 5; it must not be applied.
        game.Reply("rank.power", 1001, "{\"resource\": {\"gold\": 5}}");
        game.Reply("palace.list", 1001);

        // The Rank screen still opens although its request fails.
        Assert.True(GameFixture.Enter(GameStateEnum.Rank));
        CommonObjects.Inst.rank.Component.OnClick_Reward();
        // Waits until the reward request has gone out.
        GameFixture.RunUntil(() => game.Server.Received.Last().Body.Contains("reward"));
        Assert.False(GameFixture.Enter(GameStateEnum.Palace));

        // Gold stays 100, so nothing from the failed replies reached the record.
        Assert.Equal(100, RecordManager.rec.gold);
        Assert.Null(CommonObjects.Inst.palace.instance);
    }
}
