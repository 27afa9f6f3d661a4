/*
 * Covers the login flow through the shared GameFixture. It checks the login screen before any
 * record exists, then a login that picks a server and reaches Home. It also checks a player with
 * no role going through role creation, a role creation sent with no callback, and the server clock
 * in a reply becoming the game clock. Tests that need their own login replies clear the queue,
 * queue loginQuickSdk and home_info, then press the login button.
 */
using System;
using System.Linq;
using AssetBundles;
using UnityEngine;
using Xunit;

[Collection("game")]
public class LoginTests
{
    readonly GameFixture game;

    public LoginTests(GameFixture fixture)
    {
        game = fixture;
    }

    [Fact]
    public void TheGameStartsOnTheLoginScreenWithItsBundlesLoaded()
    {
        GameFixture.ToState(GameStateEnum.Login);
        string error;
        // Waits until the config bundle is loaded; the error text is not used.
        GameFixture.RunUntil(() => AssetBundleManager.GetLoadedAssetBundle("config", out error) != null);
        Assert.True(CommonObjects.Inst.loginVC.Inst.activeInHierarchy);
        Assert.Null(RecordManager.rec);
    }

    [Fact]
    public void LoginChoosesAServerAndEntersHomeWithThePlayerRecord()
    {
        game.LogIn("{\"uid\": \"u1\", \"recordName\": \"Li\", \"guanzhiLevel\": 2}");

        // The server id and ac come from the server list the fixture's login reply carries.
        Assert.Equal(3, NetConfigManager.Inst.currentServerInfo.id);
        Assert.Equal("a", NetConfigManager.Inst.ac);
        Assert.Equal("Li", RecordManager.rec.recordName);
        Assert.True(CommonObjects.Inst.homeUI.Inst.activeInHierarchy);
        Assert.Null(CommonObjects.Inst.loginVC.instance);
        // The last two requests show the login went out before home_info.
        Assert.Equal(new[] { "loginQuickSdk", "home_info" }, game.Server.Received.Skip(game.Server.Received.Count - 2).Select(r => r.Route));
    }

    [Fact]
    public void APlayerWithNoRoleCreatesOneAndGoesOnToHome()
    {
        // Clears the replies already queued, so only the ones below answer this login.
        game.ClearReplies();
        game.Reply("loginQuickSdk", 1000, GameFixture.Servers);
        // A home_info refused as record-not-exist sends the player to CreatePlayer instead of
        // Home.
        game.Reply("home_info", (int)SERVER_RET.RET_RECORD_NOT_EXIST);
        GameFixture.ToState(GameStateEnum.Login);
        CommonObjects.Inst.loginVC.Component.OnClick_Login();
        GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.CreatePlayer);

        game.Reply("creat_role", 1000);
        // After the role is created, home_info is asked again and this record is what reaches
        // Home.
        game.Reply("home_info", 1000, "{\"record\": {\"recordName\": \"Wang\"}}");
        CreatePlayerVC create = CommonObjects.Inst.createPlayer.Component;
        create.nameInput.text = "Wang";
        create.OnClick_Yes();
        GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.Home);

        Assert.Equal("Wang", RecordManager.rec.recordName);
        Assert.Contains("\"name\":\"Wang\"", game.Server.Received.Last(r => r.Route == "creat_role").Body);
    }

    [Fact]
    public void ARoleCreationSentWithoutACallbackTakesItsReply()
    {
        game.Reply("creat_role", 1000);

        Assert.Empty(GameFixture.Thrown(new CreateRoleHandler("Wang", 1, "icon1")));

        Assert.Contains("\"name\":\"Wang\"", game.Server.Received.Last(r => r.Route == "creat_role").Body);
    }

    [Fact]
    public void TheServersClockInAReplyBecomesTheGameClock()
    {
        long tomorrow = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
        game.ClearReplies();
        game.Reply("loginQuickSdk", 1000, GameFixture.Servers);
        // The fourth argument is the server clock stamped on the reply.
        game.Reply("home_info", 1000, "{\"record\": {\"uid\": \"u1\"}}", tomorrow);
        try
        {
            GameFixture.ToState(GameStateEnum.Login);
            CommonObjects.Inst.loginVC.Component.OnClick_Login();
            GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.Home);
            // Two seconds of slack cover the frames between the reply and the check.
            Assert.InRange(RecordManager.rec.lastUpdateTime - tomorrow, 0, 2);
            Assert.InRange(NetConfigManager.Inst.serverTimeOffset, 86399, 86401);
        }
        finally
        {
            // Resets the server clock to now even if an assert fails, so later tests on the shared
            // fixture do not run a day ahead.
            NetConfigManager.Inst.SetServerTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }
    }
}
