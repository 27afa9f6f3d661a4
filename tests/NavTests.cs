/*
 * Covers navigation and the shared bars through the shared GameFixture. It checks back navigation,
 * with one screen active at a time, and that a screen change asked while another screen is
 * starting is dropped. It checks screens unlocked by record fields, panel loading and hiding, and
 * badges on the bottom bar. It also covers promotion on the top bar, a close button, and refusals
 * from the login server and role creation. ActiveScreens counts the state objects that are active.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class NavTests
{
    readonly GameFixture game;

    public NavTests(GameFixture fixture)
    {
        game = fixture;
    }

    static int ActiveScreens()
    {
        // Counts every state the manager knows whose object is active; values with no state are
        // skipped.
        return Enum.GetValues(typeof(GameStateEnum)).Cast<GameStateEnum>()
            .Count(s => GameStateManager.Inst.FindState(s) != null && GameStateManager.Inst.FindState(s).gameObject.activeSelf);
    }

    [Fact]
    public void BackReturnsToTheScreenLeftWithOneScreenActiveAtATime()
    {
        game.LogIn("{}");
        Assert.True(GameFixture.Enter(GameStateEnum.PlayerInfo));
        Assert.Equal(1, ActiveScreens());
        // Entering from Home records Home as the previous state.
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.GetPrevStateType());

        GameStateManager.Inst.ReturnToPrevState();
        // Waits for newStateIniting to clear as well, so Home has finished starting before screens
        // are counted.
        GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.Home && !GameStateManager.Inst.newStateIniting);
        Assert.Equal(1, ActiveScreens());
        Assert.True(GameStateManager.Inst.FindState(GameStateEnum.Home).gameObject.activeSelf);
        Assert.Null(CommonObjects.Inst.playerInfoVC.instance);
        // After going back, Home's own previous state, Login, becomes the previous one.
        Assert.Equal(GameStateEnum.Login, GameStateManager.Inst.GetPrevStateType());
    }

    [Fact]
    public void AScreenChangeAskedWhileAScreenIsStartingIsIgnored()
    {
        game.LogIn("{}");
        // Sets the flag by hand so ToState sees a screen still starting; after clearing it and
        // running three frames the change never happens, so it was dropped rather than deferred.
        GameStateManager.Inst.newStateIniting = true;
        GameStateManager.Inst.ToState(GameStateEnum.Boss);
        GameStateManager.Inst.newStateIniting = false;
        EngineLoop.Run(3);
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        Assert.Null(CommonObjects.Inst.boss.instance);
    }

    [Fact]
    public void ScreensUnlockByTheRecordAndStayLockedWithoutOne()
    {
        // Level 5 unlocks Visit and Party but not Union, Yamen or Jail; Jail needs prisoners in
        // the record, as JailTests shows.
        game.LogIn("{\"guanzhiLevel\": 5}");
        GameStateManager states = GameStateManager.Inst;
        Assert.True(states.FindState(GameStateEnum.Visit).IsUnlocked());
        Assert.True(states.FindState(GameStateEnum.Party).IsUnlocked());
        Assert.False(states.FindState(GameStateEnum.Union).IsUnlocked());
        Assert.False(states.FindState(GameStateEnum.Jail).IsUnlocked());
        Assert.False(states.FindState(GameStateEnum.Yamen).IsUnlocked());

        // LoginTests shows there is no record on the login screen, and without one Visit locks
        // again.
        GameFixture.ToState(GameStateEnum.Login);
        Assert.False(states.FindState(GameStateEnum.Visit).IsUnlocked());
    }

    [Fact]
    public void APanelIsLoadedOnceUnderTheUIRootAndHiddenWithAllButTheMessage()
    {
        game.LogIn("{}");
        GameObject home = CommonObjects.Inst.homeUI.Inst;
        // Inst loads the panel once and returns the same object again, parented under the UI root
        // and registered in allObjects.
        Assert.Same(home, CommonObjects.Inst.homeUI.Inst);
        Assert.Same(CommonObjects.Inst.uiroot.transform, home.transform.parent);
        Assert.Contains(home, CommonObjects.allObjects);

        MessageVC.Show("hello");
        // Hides every registered panel except the message, which stays shown.
        CommonObjects.Inst.DeactiveAllObjects();
        Assert.False(home.activeSelf);
        Assert.True(CommonObjects.Inst.message.Inst.activeSelf);
    }

    [Fact]
    public void TheBottomBarBadgesAReachedLivenessRewardAndADoneAchievement()
    {
        // A liveness point total of 20 with no reward taken and a first achievement done with no
        // reward taken each raise a badge.
        game.LogIn("{\"taskMap\": {\"DayCountMap\": {\"data\": [0, 0, 0], \"point\": 20}, \"SnCountData\": [1, 0, 0, 0], \"SnCountReward\": [0, 0, 0, 0]}}");
        BottomNavBarVC bar = CommonObjects.Inst.bottomNavBarVC.Component;
        Assert.True(bar.DailyTaskNotice);
        Assert.True(bar.AcvNotice);
    }

    [Fact]
    public void TakenRewardsRaiseNoBadge()
    {
        // Makes the device look as if it never signed in, so today's sign is open and the welfare
        // badge shows.
        LocalSaveManager.Inst.SetInt("DailySignLastDay", -1); // this device never signed in
        // active [1] marks the liveness reward as taken and SnCountReward [1] the achievement
        // reward, so only the welfare badge remains and it needs the steps below.
        game.LogIn("{\"vipLevel\": 1, \"VipMap\": {\"firstPay\": 1}, \"taskMap\": {\"DayCountMap\": {\"data\": [0, 0, 0], \"point\": 20, \"active\": [1]}, \"SnCountData\": [1, 0, 0, 0], \"SnCountReward\": [1, 0, 0, 0]}}");
        Assert.True(CommonObjects.Inst.bottomNavBarVC.Component.FuliNotice);
        game.Reply("fuli.sign", 1000, "{}");
        game.Reply("fuli.firstpay", 1000, "{\"VipMap\": {\"firstPay\": 2}}");
        game.Reply("fuli.vip", 1000, "{\"VipMap\": {\"firstPay\": 2, \"reward\": [1]}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Fuli));
        FuliVC fuli = CommonObjects.Inst.fuli.Component;
        DailySignItemVC sign = fuli.GetComponentInChildren<DailySignItemVC>();
        sign.OnClick_Sign();
        fuli.OnClick_FirstPay();
        // Signing and the first-pay reward are both sent before waiting for either.
        GameFixture.RunUntil(() => !fuli.FirstPayAvailable && !sign.CanSign);
        fuli.OnClick_Vip();
        GameFixture.RunUntil(() => !fuli.VipAvailable);

        GameFixture.ToState(GameStateEnum.Home);
        BottomNavBarVC bar = CommonObjects.Inst.bottomNavBarVC.Component;
        // Back at Home, the freshly read bar shows no badge once all three rewards are taken.
        Assert.False(bar.DailyTaskNotice);
        Assert.False(bar.AcvNotice);
        Assert.False(bar.FuliNotice);
    }

    [Fact]
    public void TheTopBarOffersPromotionOnceTheExpReachesTheNextLevel()
    {
        game.LogIn("{\"guanzhiLevel\": 2, \"guanzhiExp\": 799}");
        TopPlayerInfoVC top = CommonObjects.Inst.topPlayerInfoVC.Component;
        Assert.False(top.IsLevelUpEnable);

        RecordManager.rec.guanzhiExp = 800;
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.True(top.IsLevelUpEnable);

        // At the maximum level promotion is never offered, whatever the exp.
        RecordManager.rec.guanzhiLevel = ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel;
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.False(top.IsLevelUpEnable);
    }

    [Fact]
    public void ACloseButtonHidesItsPanel()
    {
        game.LogIn("{}");
        Transform home = CommonObjects.Inst.homeUI.Inst.transform;
        // The path is the mission panel inside the home prefab; it starts visible.
        GameObject panel = home.Find("MainMission/PanelRoot_MainMission").gameObject;
        Assert.True(panel.activeSelf);

        home.Find("MainMission/PanelRoot_MainMission/CloseButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void ClientDownloadHandsOnTheStringTheLoginServerSends()
    {
        game.LogIn("{}");
        // The reply body is a bare JSON string, which the handler passes on as it is.
        game.Reply("down", 1000, "\"https://dl.example/client.apk\"");
        string link = "unset";
        new ClientDownloadHandler(7, s => link = s).func_Send_hx();
        GameFixture.RunUntil(() => link != "unset");

        Assert.Equal("https://dl.example/client.apk", link);
        Assert.Contains("\"id\":7", game.Server.Received.Last(r => r.Route == "down").Body);
    }

    [Fact]
    public void RefusedLoginServerRepliesShowTheFailureAndHandOnNothing()
    {
        game.LogIn("{}");
        game.Reply("loginQuickSdk", 1001);
        game.Reply("down", 1001);
        GameFixture.ToState(GameStateEnum.Login);
        // Clears the message first so the wait below sees a new one.
        MessageVC.Show(string.Empty);
        CommonObjects.Inst.loginVC.Component.OnClick_Login();
        GameFixture.RunUntil(() => CommonObjects.Inst.message.Component.Message == "登录失败");
        EngineLoop.Run(3);
        Assert.Equal(GameStateEnum.Login, GameStateManager.Inst.curGameStateType);
        // loginQuickSdk is the last request received, so the refused login never went on to
        // home_info.
        Assert.Equal("loginQuickSdk", game.Server.Received.Last().Route);

        string link = "unset";
        new ClientDownloadHandler(7, s => link = s).func_Send_hx();
        GameFixture.RunUntil(() => link != "unset");
        // A refused download reply calls back with null rather than leaving the callback uncalled.
        Assert.Null(link);
    }

    [Fact]
    public void RoleCreationRefusesAnEmptyNameAndStaysWhenTheServerRefuses()
    {
        game.LogIn("{}");
        GameFixture.ToState(GameStateEnum.CreatePlayer);
        CreatePlayerVC create = CommonObjects.Inst.createPlayer.Component;
        int sent = game.Server.Received.Count;
        create.nameInput.text = string.Empty;
        // An empty name shows a message and sends nothing.
        create.OnClick_Yes();
        Assert.Equal("名字不能为空", CommonObjects.Inst.message.Component.Message);
        Assert.Equal(sent, game.Server.Received.Count);

        game.Reply("creat_role", 1001);
        create.nameInput.text = "Wang";
        create.OnClick_Yes();
        // A refused role creation shows its failure message and keeps the player on CreatePlayer.
        GameFixture.RunUntil(() => CommonObjects.Inst.message.Component.Message == "创建角色失败");
        Assert.Equal(GameStateEnum.CreatePlayer, GameStateManager.Inst.curGameStateType);
    }
}
