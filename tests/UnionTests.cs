/*
 * Drives the alliance screens end to end against the fixture's fake server. Each test queues
 * replies named by route and module, logs in with an LMMap record, and clicks view controllers. It
 * then checks the shown view-model values, the message text and the JSON bodies the client sent.
 * Open is the usual entry: it logs in, queues the enter and base replies, and pumps frames until
 * exactly one of the member and no-alliance panels is active. LogIn sets start, which marks where
 * this test's requests begin in the server's shared Received list, so Sent and Body only see
 * requests made after login. Each test queues its replies before the click that sends the request,
 * and RunUntil then pumps frames until the expected state appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class UnionTests
{
    readonly GameFixture game;

    public UnionTests(GameFixture fixture)
    {
        game = fixture;
    }

    // Alliance 7 at level 1 with 5000 wealth, where u1 has 900 contribution and u9 asks to join.
    const string Base = "{\"id\": 7, \"name\": \"Tang\", \"level\": 1, \"wealth\": 5000, \"pw\": \"secret1\", \"mode\": 1, \"wx\": \"w\", \"qq\": \"q\","
        + " \"notify\": \"n\", \"xuanyan\": \"x\", \"members\": {\"u1\": {\"gxSn\": 900}}, \"apply\": {\"u9\": {\"recordName\": \"Ann\", \"guanzhiLevel\": 3}}}";
    /// <summary>
    /// The player's own record in alliance 7: group 1 with gx 400 and no build yet. The tests use
    /// it as the admin's record.
    /// </summary>
    const string Admin = "{\"id\": 7, \"group\": 1, \"gx\": 400}";
    /// <summary>
    /// u1 is the logged-in player. u2 is in group 4 with gxSn 1500 and build ub02, so the member
    /// list can show a group name and a build name for it.
    /// </summary>
    const string Members = "[{\"uid\": \"u1\", \"guanzhiLevel\": 6, \"group\": 1}, {\"uid\": \"u2\", \"recordName\": \"Bo\", \"guanzhiLevel\": 3,"
        + " \"gxSn\": 1500, \"group\": 4, \"build\": \"ub02\"}]";

    /// <summary>
    /// Read afresh on every use because the root panel can be replaced, which the enter-failure
    /// test checks with Root != root.
    /// </summary>
    static UnionRootVC Root { get { return CommonObjects.Inst.union.Component; } }

    /// <summary>
    /// LogIn clears it, so a RunUntil waiting for a message cannot match one left from an earlier
    /// test.
    /// </summary>
    static string Message { get { return CommonObjects.Inst.message.Component.Message; } }

    static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

    // Logs in with that alliance record and opens the alliance screen until one panel is left (a member's with its base data).
    UnionRootVC Open(string lmMap, string enter = "{}", long gold = 3000)
    {
        LogIn(lmMap, gold);
        game.Reply("union.enter", 1000, enter);
        game.Reply("union.base", 1000, Base);
        Assert.True(GameFixture.Enter(GameStateEnum.Union));
        // The wait ends on the no-alliance panel, or on the member panel once GxLast shows u1's
        // gxSn of 900 from Base, meaning the base reply has been applied.
        GameFixture.RunUntil(() => Root.inUnion.gameObject.activeSelf != Root.noUnion.gameObject.activeSelf && (Root.noUnion.gameObject.activeSelf || Root.inUnion.GxLast == 900));
        return Root;
    }

    void LogIn(string lmMap, long gold = 3000)
    {
        // gold is concatenated as a bare JSON number; lmMap is inserted as raw JSON, so callers
        // pass a complete object.
        game.LogIn("{\"uid\": \"u1\", \"guanzhiLevel\": 6, \"gold\": " + gold + ", \"LMMap\": " + lmMap + "}");
        // Requests that login itself sends are left out of Sent by starting after them.
        start = game.Server.Received.Count;
        CommonObjects.Inst.message.Component.Message = null;
    }

    int start;

    // The alliance requests of this test.
    IEnumerable<ReceivedRequest> Sent
    {
        get { return game.Server.Received.Skip(start).Where(r => r.Route == "union"); }
    }

    string Body(string module)
    {
        // Last throws if this test sent no request with that module, so a missing request fails
        // the test here.
        return Sent.Last(r => r.Module == module).Body;
    }

    static T[] Rows<T>(UIItemAlloter alloter) where T : Component
    {
        // GetComponent yields null for an item without that component, which makes a later member
        // access throw.
        return alloter.GetAvailableItems().Select(g => g.GetComponent<T>()).ToArray();
    }

    // The member list of alliance 7 (u1 and Bo), as the admin sees it.
    UnionMemberListItemVC[] MemberRows()
    {
        game.Reply("union.detailed", 1000, Members);
        Root.inUnion.OnClick_Member();
        GameFixture.RunUntil(() => Rows<UnionMemberListItemVC>(Root.inUnion.memberList.alloter).Length == 2);
        // The rows are read again after the wait, because the alloter fills them only once the
        // detailed reply arrives.
        return Rows<UnionMemberListItemVC>(Root.inUnion.memberList.alloter);
    }

    // The store of alliance 7 with the buys allowed per item (three rows: levels up to 2).
    UnionStoreItemVC[] Store(string lmMap, string buys, long gold = 3000)
    {
        // The lmMap store counts are what the player has already bought; the storeup reply gives
        // the buys allowed per item.
        InUnionMainVC main = Open(lmMap, gold: gold).inUnion;
        game.Reply("union.storeup", 1000, "{\"store\": " + buys + "}");
        main.OnClick_Store();
        GameFixture.RunUntil(() => Rows<UnionStoreItemVC>(main.store.alloter).Length == 3);
        return Rows<UnionStoreItemVC>(main.store.alloter);
    }

    // Alliance 7 found by its id on the no-alliance panel.
    SearchUnionVC Search()
    {
        // An id of 0 means the player has no alliance, so Open ends on the no-alliance panel.
        SearchUnionVC search = Open("{\"id\": 0}").noUnion.searchUnion;
        Root.noUnion.OnClick_Search();
        search.idInput.text = "7";
        search.OnClick_Search();
        GameFixture.RunUntil(() => search.unionInfo.activeSelf);
        return search;
    }

    [Fact]
    public void AMemberSeesTheAlliancePanel()
    {
        Open(Admin);

        Assert.True(Root.inUnion.gameObject.activeSelf);
        Assert.False(Root.noUnion.gameObject.activeSelf);
        // Enter sends an empty extension object.
        Assert.Equal("{\"module\":\"enter\",\"extension\":{}}", Body("enter"));
    }

    [Fact]
    public void FailedEnterTellsOfDisbandingOrMakesANewAdminResetThePassword()
    {
        LogIn(Admin);
        // The error code arrives as a string in the body, and it selects the disband message.
        game.Reply("union.enter", 1481, "{\"code\": \"RET_UNION_CODE_DISBAND\"}");
        GameFixture.Enter(GameStateEnum.Union);
        UnionRootVC root = Root;
        GameFixture.RunUntil(() => Message == "你的联盟已经解散");

        // The second enter answers with the admin code, and Refresh sends enter again to reach it.
        game.Reply("union.enter", (int)SERVER_RET.RET_UNION_CODE_ADMIN);
        Root.Refresh();
        GameFixture.RunUntil(() => Message == "你成为了盟主，请重设联盟密码");
        Assert.True(Root.changePW.gameObject.activeSelf);
        Root.changePW.input1.text = Root.changePW.input2.text = "abcdef";
        game.Reply("union.pw", 1000);
        game.Reply("union.enter", 1000, "{}");
        game.Reply("union.base", 1000, Base);
        Root.changePW.OnClick_Yes();
        // After the new password is saved, enter and base run again on a new root panel, seen once
        // GxLast reaches 900.
        GameFixture.RunUntil(() => Root != root && Root.inUnion.GxLast == 900);
        // check is true on this forced reset; the ordinary password change sends false.
        Assert.Contains("\"check\":true", Body("pw"));
    }

    [Fact]
    public void MainPanelShowsGroupContributionBuildAndBoss()
    {
        // A record that already holds a build (ub01) leaves BuildAvailable false, and a boss entry
        // with mode 1 raises the boss notice.
        InUnionMainVC main = Open("{\"id\": 7, \"group\": 4, \"gx\": 50, \"build\": \"ub01\"}", "{\"bossMap\": {\"uboss01\": {\"mode\": 1}}}").inUnion;

        Assert.Equal("成员", main.GroupName);
        // GxFirst comes from the player's own gx, and GxLast from u1's gxSn in the base data.
        Assert.Equal(50, main.GxFirst);
        Assert.Equal(900, main.GxLast);
        Assert.False(main.BuildAvailable);
        Assert.True(main.ShowBossNotice);
        Assert.Contains("\"unionId\":7", Body("base"));
    }

    [Fact]
    public void NavigationButtonsOpenTheirPanels()
    {
        InUnionMainVC main = Open(Admin).inUnion;

        main.OnClick_Boss();
        main.OnClick_Build();
        main.OnClick_Manage();
        main.OnClick_Page1();
        main.manage.OnClick_Info();
        main.modUnionInfo.OnClick_ChangeUnionName();
        main.OnClick_Rank();
        Root.noUnion.OnClick_CreateUnion();
        Root.noUnion.OnClick_Search();
        Assert.All(new Component[] { main.boss, main.buildUnion, main.manage, main.modUnionInfo, main.changeUnionName, Root.rank,
            Root.noUnion.createUnion, Root.noUnion.searchUnion }, c => Assert.True(c.gameObject.activeSelf));
        // The Page1 click shows page2 and hides page1.
        Assert.True(main.page2.activeSelf);
        Assert.False(main.page1.activeSelf);
    }

    [Fact]
    public void TheBuildPanelOffersTheTableBuildsAndBuildsTheChosenOne()
    {
        InUnionMainVC main = Open(Admin).inUnion;
        Assert.True(main.BuildAvailable);
        main.OnClick_Build();
        UnionBuildItemVC[] rows = Rows<UnionBuildItemVC>(main.buildUnion.alloter);
        // Each row pairs a build name with its score, in table order.
        Assert.Equal(new[] { "初级建设 10", "中级建设 30", "高级建设 100" }, rows.Select(r => r.Name + " " + r.Score));
        game.Reply("union.build", 1000, "{\"LMMap\": {\"id\": 7, \"group\": 1, \"gx\": 410, \"build\": \"ub02\"}}");

        // rows[1] is the middle build, so its id ub02 is sent. The returned LMMap then sets gx to
        // 410 and marks the build as done.
        rows[1].OnClick_Build();
        GameFixture.RunUntil(() => Message == "建设成功");
        Assert.False(main.BuildAvailable);
        Assert.Equal(410, main.GxFirst);
        Assert.Contains("\"build_id\":\"ub02\"", Body("build"));
    }

    [Fact]
    public void MemberListShowsMembersAndLetsTheAdminMoveOthers()
    {
        Open(Admin);
        UnionMemberListItemVC[] rows = MemberRows();

        UnionMemberDetailVM bo = rows[1].UnionMember;
        // guanzhiLevel 3 is shown as a title, group 4 as the plain-member group name, and ub02 as
        // the middle build.
        Assert.Equal(new[] { "Bo", "七品知县", "成员", "中级建设" }, new[] { bo.Name, bo.Level, bo.GroupName, bo.BuildName });
        Assert.Equal("无", rows[0].UnionMember.BuildName);
        Assert.True(rows[1].ShowChangeGroup);
        // The admin gets the change-group button on another member's row but not on its own row.
        Assert.False(rows[0].ShowChangeGroup);
        Assert.Contains("\"unionId\":7", Body("detailed"));
    }

    [Fact]
    public void QuittingLeadsToTheNoAlliancePanel()
    {
        Open(Admin);
        game.Reply("union.exit", 1000);

        Root.inUnion.memberList.OnClick_Quit();
        // Quitting goes through the shared confirm dialog first.
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        GameFixture.RunUntil(() => Message == "已经退出联盟");
        // A successful exit resets the local LMMap id to 0 before the panel switches.
        Assert.Equal(0, RecordManager.rec.LMMap.id);
        GameFixture.RunUntil(() => Root.noUnion.gameObject.activeSelf && !Root.inUnion.gameObject.activeSelf);
    }

    [Fact]
    public void AdminAppointsAMemberWithEnoughContribution()
    {
        Open(Admin);
        MemberRows()[1].OnClick_ChangeGroup();
        ChangeGroupBtnVC[] buttons = Rows<ChangeGroupBtnVC>(Root.inUnion.changeGroup.alloter);
        Assert.Equal(new[] { "副盟主", "精英", "成员" }, buttons.Select(b => b.GroupName));
        // u2 is in group 4, which is the last button, so that button is marked as the current
        // group.
        Assert.True(buttons[2].IsCurGroup);

        buttons[0].OnClick();
        // The first group is refused at once, because u2's gxSn of 1500 is below the 5000 it
        // needs; no request is sent.
        Assert.Equal("需要5000贡献", Message);
        game.Reply("union.group", 1000);
        buttons[1].OnClick();
        GameFixture.RunUntil(() => Message == "精英 指派成功");
        // The second button sends auth 3 and updates the locally held member detail to match.
        Assert.Equal(3, RecordManager.Inst.func_FindUnionMemberDetailData_hx("u2").group);
        Assert.Contains("\"user_id\":\"u2\",\"auth\":3", Body("group"));
    }

    [Fact]
    public void AnEliteCanBeMovedBackWhilePlainMembersAreThere()
    {
        Open(Admin);
        // The Replace calls turn u2 into group 3 and append u3 in group 4, so the plain-member
        // button stays usable for u2.
        game.Reply("union.detailed", 1000, Members.Replace("\"group\": 4", "\"group\": 3").Replace("}]", "}, {\"uid\": \"u3\", \"recordName\": \"Cy\", \"group\": 4}]"));
        Root.inUnion.OnClick_Member();
        GameFixture.RunUntil(() => Rows<UnionMemberListItemVC>(Root.inUnion.memberList.alloter).Length == 3);

        Rows<UnionMemberListItemVC>(Root.inUnion.memberList.alloter).Single(r => r.UnionMember.Name == "Bo").OnClick_ChangeGroup();
        ChangeGroupBtnVC member = Rows<ChangeGroupBtnVC>(Root.inUnion.changeGroup.alloter)[2];
        Assert.Equal("成员", member.GroupName);
        Assert.True(member.GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheAdminKicksAMember()
    {
        Open(Admin);
        MemberRows()[1].OnClick_ChangeGroup();
        game.Reply("union.kicked", 1000);

        Root.inUnion.changeGroup.OnClick_Kick();
        GameFixture.RunUntil(() => Message == "已经逐出");
        Assert.False(Root.inUnion.changeGroup.gameObject.activeSelf);
        // After the kick, the local member lookup no longer finds u2.
        Assert.Null(RecordManager.Inst.func_FindUnionMemberDetailData_hx("u2"));
        Assert.Contains("\"user_id\":\"u2\"", Body("kicked"));
    }

    [Fact]
    public void DissolvingAsksThePasswordAndLeaves()
    {
        Open(Admin);
        game.Reply("union.delete", 1000);

        Root.inUnion.manage.OnClick_Dissolve();
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        // The prompt only appears after the confirm dialog, and the typed password is sent in the
        // delete body.
        Root.verifyPW.input.text = "secret1";
        Root.verifyPW.OnClick_Yes();
        GameFixture.RunUntil(() => Message == "联盟已经解散");
        Assert.Equal(0, RecordManager.rec.LMMap.id);
        Assert.Contains("\"pw\":\"secret1\"", Body("delete"));
        GameFixture.RunUntil(() => Root.noUnion.gameObject.activeSelf);
    }

    [Fact]
    public void PasswordPromptRefusesEmptyAndCanBeDeclined()
    {
        Open(Admin);
        Root.inUnion.manage.OnClick_Dissolve();
        CommonObjects.Inst.confirm.Component.OnClick_Yes();

        // An empty password is refused locally and the prompt stays open.
        Root.verifyPW.OnClick_Yes();
        Assert.Equal("密码不能为空", Message);
        Assert.True(Root.verifyPW.gameObject.activeSelf);
        Root.verifyPW.OnClick_No();
        Assert.False(Root.verifyPW.gameObject.activeSelf);
    }

    [Fact]
    public void ChangeAdminListsTheCandidates()
    {
        Open(Admin);
        game.Reply("union.detailed", 1000, Members);
        // Candidates are keyed by uid, and each row takes its display data from the detailed
        // member list queued just before.
        game.Reply("union.CAdminList", 1000, "{\"u2\": {}}");

        Root.inUnion.manage.OnClick_ChangeAdmin();
        GameFixture.RunUntil(() => Rows<ChangeAdminItemVC>(Root.inUnion.changeAdmin.alloter).Length == 1);
        Assert.Equal("Bo", Rows<ChangeAdminItemVC>(Root.inUnion.changeAdmin.alloter)[0].UnionMember.Name);
        Assert.Contains("\"unionId\":7", Body("CAdminList"));
    }

    [Fact]
    public void EditingInfoSendsTheTextsWithTheKeptPassword()
    {
        InUnionMainVC main = Open(Admin).inUnion;
        main.manage.OnClick_Info();
        // The edit fields are filled from Base's wx, qq, notify and xuanyan values.
        Assert.Equal(new[] { "w", "q", "n", "x" }, new[] { main.modUnionInfo.wechat.text, main.modUnionInfo.qq.text, main.modUnionInfo.notice.text, main.modUnionInfo.msg.text });

        main.modUnionInfo.qq.text = "123";
        game.Reply("union.update", 1000);
        main.modUnionInfo.OnClick_Save();
        GameFixture.RunUntil(() => Message == "修改成功");
        Assert.False(main.modUnionInfo.gameObject.activeSelf);
        Assert.Equal("123", RecordManager.Inst.unionBaseData.qq);
        // The password from the base data goes out unchanged, and xuanyan is sent as dec.
        Assert.Contains("\"qq\":\"123\",\"pw\":\"secret1\",\"dec\":\"x\",\"notify\":\"n\",\"show\":1", Body("update"));
    }

    [Fact]
    public void RenamingShowsTheNewName()
    {
        InUnionMainVC main = Open(Admin).inUnion;
        main.manage.OnClick_Info();
        main.modUnionInfo.OnClick_ChangeUnionName();
        main.changeUnionName.input.text = "Song";
        game.Reply("union.name", 1000);

        main.changeUnionName.OnClick_Yes();
        GameFixture.RunUntil(() => Message == "修改成功");
        Assert.Equal("Song", main.modUnionInfo.Union.Name);
        Assert.Contains("\"name\":\"Song\"", Body("name"));
    }

    [Fact]
    public void ChangingThePasswordChecksBothEntries()
    {
        ChangeUnionPWVC change = Open(Admin).changePW;
        change.Show();
        // Invalid pairs are tried in order: a mismatch, both empty, and three characters where six
        // are needed. Each one is refused locally.
        foreach (var (first, second, message) in new[] { ("abcdef", "abcdeg", "两次输入的密码不一致"), ("", "", "密码不能为空"), ("abc", "abc", "密码至少需要6个字符") })
        {
            change.input1.text = first;
            change.input2.text = second;
            change.OnClick_Yes();
            Assert.Equal(message, Message);
        }

        change.input1.text = change.input2.text = "abcdef";
        game.Reply("union.pw", 1000);
        change.OnClick_Yes();
        GameFixture.RunUntil(() => Message == "修改成功");
        Assert.False(change.gameObject.activeSelf);
        // An ordinary change sends check false.
        Assert.Contains("\"pw\":\"abcdef\",\"check\":false", Body("pw"));
    }

    [Fact]
    public void AcceptingAnApplicationReloadsTheAlliance()
    {
        InUnionMainVC main = Open(Admin).inUnion;
        main.manage.OnClick_Apply();
        GameFixture.RunUntil(() => Rows<UnionApplyItemVC>(main.apply.alloter).Length == 1);
        UnionApplyItemVC row = Rows<UnionApplyItemVC>(main.apply.alloter)[0];
        Assert.Equal("Ann", row.Name);
        // u9's guanzhiLevel 3 from Base's apply map maps to the same title as a member at that
        // level.
        Assert.Equal("七品知县", row.Level);

        game.Reply("union.dealApply", 1000);
        // The reloaded base swaps the applicant key to u8, so the wait below can tell that the
        // reload happened.
        game.Reply("union.base", 1000, Base.Replace("\"u9\"", "\"u8\""));
        row.OnClick_Yes();
        GameFixture.RunUntil(() => RecordManager.Inst.unionBaseData.apply.ContainsKey("u8"));
        // exc_mode 1 marks the application as accepted.
        Assert.Contains("\"user_id\":\"u9\",\"exc_mode\":1", Body("dealApply"));
    }

    [Fact]
    public void AfterLeavingTheRejoinCooldownCountsDown()
    {
        NoUnionViewVC none = Open("{\"id\": 0, \"time\": " + (Now - 3600) + "}").noUnion;

        Assert.False(Root.inUnion.gameObject.activeSelf);
        Assert.True(none.ShowCountdown);
        // Leaving 3600 seconds ago leaves roughly 23:00:00 to wait. The pattern also allows 22 in
        // the hour field, so a countdown that has ticked just under the hour still matches.
        Assert.Matches("^2[23]:[0-5][0-9]:[0-5][0-9]$", none.Countdown);
    }

    [Fact]
    public void RandomJoinPutsThePlayerInAnAlliance()
    {
        Open("{\"id\": 0}");
        game.Reply("union.random", 1000, "{\"LMMap\": " + Admin + "}");

        Root.noUnion.OnClick_RandomJoin();
        // Joining an alliance also turns on alliance chat, which is announced before the panel
        // switches.
        GameFixture.RunUntil(() => Message == "联盟聊天已开启！");
        Assert.Equal(7, RecordManager.rec.LMMap.id);
        GameFixture.RunUntil(() => Root.inUnion.GxLast == 900 && !Root.noUnion.gameObject.activeSelf);
    }

    [Fact]
    public void CreatingAnAllianceOpensIt()
    {
        CreateUnionVC create = Open("{\"id\": 0}").noUnion.createUnion;
        Root.noUnion.OnClick_CreateUnion();
        create.nameIF.text = "Tang";
        create.pwIF.text = "secret1";
        create.randomJoinToggle.isOn = true;
        game.Reply("union.create", 1000, "{\"LMMap\": " + Admin + "}");

        create.OnClick_Create();
        GameFixture.RunUntil(() => Message == "成功创建联盟");
        // Untouched text fields go out as empty strings.
        Assert.Contains("\"name\":\"Tang\",\"wx\":\"\",\"qq\":\"\",\"pw\":\"secret1\",\"dec\":\"\",\"notify\":\"\",\"show\":1", Body("create"));
        GameFixture.RunUntil(() => Message == "联盟聊天已开启！" && Root.inUnion.GxLast == 900);
    }

    [Fact]
    public void OutsideWrongInputAndTheCooldownAreRefused()
    {
        // Leaving 60 seconds ago keeps the cooldown running, and 100 gold is too little to create
        // an alliance.
        NoUnionViewVC none = Open("{\"id\": 0, \"time\": " + (Now - 60) + "}", gold: 100).noUnion;
        none.OnClick_RandomJoin();
        Assert.Equal("暂时无法加入新的联盟", Message);

        // Create is checked in order: the name, then gold, then the password. Each refusal stops
        // before the next check.
        none.OnClick_CreateUnion();
        none.createUnion.OnClick_Create();
        Assert.Equal("联盟名称不能为空", Message);
        none.createUnion.nameIF.text = "Tang";
        none.createUnion.OnClick_Create();
        // Short gold opens the confirm dialog rather than a message; raising rec.gold to 2000 gets
        // past this check.
        Assert.Equal("仙玉不足，是否前往充值", CommonObjects.Inst.confirm.Component.Text);
        RecordManager.rec.gold = 2000;
        none.createUnion.OnClick_Create();
        Assert.Equal("密码至少需要6个字符", Message);

        none.OnClick_Search();
        // A non-numeric id is refused before any request is sent.
        none.searchUnion.idInput.text = "seven";
        none.searchUnion.OnClick_Search();
        Assert.Equal("请输入正确的联盟编号", Message);
    }

    [Fact]
    public void SearchByIdShowsTheAllianceOrHidesAnUnknownOne()
    {
        SearchUnionVC search = Search();

        Assert.Equal("Tang", search.Union.Name);
        Assert.Contains("\"unionId\":7", Body("base"));
        // A second search fills the view model the panel was showing.
        UnionBaseVM shown = search.Union;
        game.Reply("union.base", 1000, Base.Replace("Tang", "Song"));
        search.OnClick_Search();
        GameFixture.RunUntil(() => search.Union.Name == "Song");
        // The view model captured before the second search shows the new name as well, so the
        // search fills the same instance.
        Assert.Equal("Song", shown.Name);
        game.Reply("union.base", 1461);
        search.OnClick_Search();
        // An error reply hides the found alliance's info.
        GameFixture.RunUntil(() => !search.unionInfo.activeSelf);
    }

    [Fact]
    public void JoiningAFoundAllianceWaitsForApproval()
    {
        SearchUnionVC search = Search();
        // The reply keeps id 0 and lists alliance 7 under pending requests.
        game.Reply("union.join", 1000, "{\"LMMap\": {\"id\": 0, \"joinInfo\": {\"req\": [\"7\"]}}}");

        search.OnClick_Join();
        GameFixture.RunUntil(() => Message == "正在等待审批");
        Assert.Contains("\"unionId\":7", Body("join"));
    }

    [Fact]
    public void RankingShowsAlliancesAndOwnPlace()
    {
        Open(Admin);
        // The ranking on the rank panel, as the layout ships it.
        UnionRankMainVC ranking = Root.rank.GetComponentsInChildren<UnionRankMainVC>(true).Single();
        game.Reply("union.rank", 1000, "{\"rank\": [{\"id\": \"3\", \"rank\": 0, \"name\": \"Han\", \"up\": 20}, {\"id\": \"7\", \"rank\": 1, \"name\": \"Tang\"}]}");

        Root.inUnion.OnClick_Rank();
        // rank is zero-based in the reply: own rank 1 is shown as "2", and the rows number from 1.
        GameFixture.RunUntil(() => ranking.Rank == "2");
        Assert.Equal("Tang", ranking.Name);
        UnionRankItemVC[] rows = Rows<UnionRankItemVC>(ranking.alloter);
        Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.Rank));
        Assert.False(rows[0].CanJoin);
        rows[0].OnClick();
        Assert.True(Root.unionInfo.gameObject.activeSelf);
        GameFixture.RunUntil(() => Root.unionInfo.Union.Name == "Tang");
        // Clicking a row opens the info panel and loads the base data for that row's id, 3.
        Assert.Contains("\"unionId\":3", Body("base"));
    }

    [Fact]
    public void StoreListsItemsUpToTheNextLevelWithBuysLeft()
    {
        UnionStoreItemVC[] rows = Store("{\"id\": 7, \"store\": {\"us01\": 1}}", "{\"us01\": 3, \"us02\": 2, \"us04\": 1}");

        // us01 allows 3 buys and 1 is already used, leaving 2; us02 allows 2 and none are used,
        // leaving 2. The third row has none left and fails the level check.
        Assert.Equal(new[] { 2, 2, 0 }, rows.Select(r => r.Times));
        Assert.Equal(new[] { true, true, false }, rows.Select(r => r.LevelEnough));
    }

    [Fact]
    public void BuyingInTheStoreCountsTheBuy()
    {
        UnionStoreItemVC first = Store("{\"id\": 7, \"gx\": 400}", "{\"us01\": 3}")[0];
        game.Reply("union.store", 1000, "{\"LMMap\": {\"id\": 7, \"gx\": 300, \"store\": {\"us01\": 1}}}");

        first.OnClick_Buy();
        GameFixture.RunUntil(() => Message == "购买成功");
        // The store counts in the reply replace the local ones: 3 allowed minus 1 bought leaves 2.
        Assert.Equal(2, first.Times);
        Assert.Equal(300, RecordManager.rec.LMMap.gx);
        Assert.Contains("\"store_id\":\"us01\"", Body("store"));
    }

    [Fact]
    public void ShortGoldContributionLevelOrWealthAreRefused()
    {
        UnionStoreItemVC[] rows = Store("{\"id\": 7, \"gx\": 120, \"store\": {\"us02\": 1}}", "{\"us01\": 3, \"us02\": 1, \"us03\": 1}", 100);
        InUnionMainVC main = Root.inUnion;
        // us02 allows 1 buy and the record already used it, so this row is exhausted.
        rows[1].OnClick_Buy();
        Assert.Equal("兑换次数已经用完", Message);
        RecordManager.rec.LMMap.gx = 50;
        rows[0].OnClick_Buy();
        // With gx set to 50, the first item's cost of 100 contribution is not met.
        Assert.Equal("贡献不足，需要100贡献", Message);
        RecordManager.rec.LMMap.gx = 1000;
        // With gx raised to 1000, contribution passes, and the third item is refused by alliance
        // level instead.
        rows[2].OnClick_Buy();
        Assert.Equal("联盟等级不足", Message);

        main.modUnionInfo.OnClick_ChangeUnionName();
        main.changeUnionName.OnClick_Yes();
        Assert.Equal("仙玉不足", Message);
        main.OnClick_Boss();
        main.boss.OnClick_Open("uboss03");
        main.boss.openBoss.OpenWithMoney();
        // Opening uboss03 with alliance wealth is refused, even though Base holds 5000 wealth.
        Assert.Equal("联盟财富不足", Message);
    }

    [Fact]
    public void OpeningABossWithWealthStartsTheFight()
    {
        UnionBossVC boss = Open(Admin).inUnion.boss;
        Root.inUnion.OnClick_Boss();
        boss.OnClick_Open("uboss01");
        Assert.Equal("黄巾贼", boss.openBoss.BossName);
        // Opening costs 1000 alliance wealth, compared against Base's 5000, or 100 gold.
        Assert.Equal(new[] { 1000, 5000, 100 }, new[] { boss.openBoss.NeedMoney, boss.openBoss.HaveMoney, boss.openBoss.NeedGold });
        game.Reply("union.open", 1000, "{\"bossMap\": {\"uboss01\": {\"mode\": 1}}}");

        boss.openBoss.OpenWithMoney();
        GameFixture.RunUntil(() => boss.IsFighting);
        Assert.False(boss.openBoss.gameObject.activeSelf);
        Assert.Equal("黄巾贼", boss.BossName);
        // exc exp selects payment with alliance wealth, and the bossMap in the reply starts the
        // fight.
        Assert.Contains("\"bossId\":\"uboss01\",\"exc\":\"exp\"", Body("open"));
    }

    [Fact]
    public void TheLogDescribesEachKindOfEntry()
    {
        // The log comes inside the enter reply's extension; tp 1 to 4 are known kinds, and tp 9 is
        // not.
        string log = "{\"extension\": {\"Log\": [{\"tp\": 1, \"extra\": \"ub01\"}, {\"tp\": 2, \"extra\": \"uboss01\"},"
            + " {\"tp\": 3, \"extra\": \"uboss02\"}, {\"tp\": 4, \"extra\": \"elite\"}, {\"tp\": 9, \"extra\": \"z\"}]}}";
        UnionLogBarVC bar = Open(Admin, log).inUnion.logBar;

        // Log rows are M4u context roots, so each row's text is read from its context cast to the
        // entry view model.
        UnionLogEntryVM[] rows = Rows<M4uContextRoot>(bar.alloter).Select(r => (UnionLogEntryVM)r.Context).ToArray();
        // An unknown tp falls back to text that shows both tp and extra as received.
        Assert.Equal(new[] { "进行了初级建设, 获得联盟经验+10、联盟财富+10、个人贡献+10", "击杀了 黄巾贼", "开启了2级副本", "成为了精英", "未知日志 tp=9, extra=z" },
            rows.Select(r => r.LogText));
    }
}
