using System.Linq;
using Xunit;

[Collection("game")]
public class ChildTests
{
    readonly GameFixture game;

    public ChildTests(GameFixture fixture)
    {
        game = fixture;
    }

    const string Record = "{\"uid\": \"u1\", \"gold\": 100, \"propsMap\": {\"dj023\": 5}, " +
        "\"chidrenMap\": {\"c1\": {\"name\": \"A\"}, \"c2\": {\"name\": \"B\"}}, " +
        "\"chidrenSeatMap\": {\"sn\": 2, \"map\": {\"s1\": {\"lastUpdateTime\": 1}, \"s2\": {\"lastUpdateTime\": 1}}}}";

    // Sends a child module as the children screen would; returns what the callback got (null for false).
    static object Send(ChildHandler.Module module, string childId = "", string name = "")
    {
        bool? ok = null;
        object body = null;
        new ChildHandler(module, (success, retBody) => { ok = success; body = retBody; }, childId, name).func_Send_hx();
        GameFixture.RunUntil(() => ok != null);
        Assert.Equal(ok.Value, body != null);
        return body;
    }

    [Fact]
    public void TheChildrenScreenOpensWithTheChildrenAndSeatsOfTheServer()
    {
        game.LogIn(Record);
        game.Reply("child.refresh", 1000, "{\"record\": {\"chidrenMap\": {\"c9\": {\"name\": \"N\"}}, \"chidrenSeatMap\": {\"sn\": 3, \"map\": {\"s7\": {}}}}}");

        Assert.True(GameFixture.Enter(GameStateEnum.Child));

        Assert.Equal("N", RecordManager.rec.chidrenMap.Single().Value.name);
        Assert.Equal(3, RecordManager.rec.chidrenSeatMap.sn);
        Assert.Equal("s7", RecordManager.rec.chidrenSeatMap.map.Single().Key);
        Assert.True(RecordManager.rec.chidrenSeatMap.lastUpdateTime > 0);
        Assert.True(CommonObjects.Inst.child.Inst.activeInHierarchy);
        Assert.Contains("\"module\":\"refresh\"", game.Server.Received.Last(r => r.Route == "child").Body);
    }

    [Fact]
    public void RenamingAChildGivesItTheNewName()
    {
        game.LogIn(Record);
        game.Reply("child.renamed", 1000, "{\"name\": \"Bao\"}");

        Assert.NotNull(Send(ChildHandler.Module.renamed, "c2", "Bao"));

        Assert.Equal("Bao", RecordManager.Inst.func_FindChild_hx("c2").name);
        Assert.Equal("A", RecordManager.Inst.func_FindChild_hx("c1").name);
        Assert.Contains("\"extension\":{\"child_id\":\"c2\",\"name\":\"Bao\"}", game.Server.Received.Last(r => r.Route == "child").Body);
    }

    [Fact]
    public void TrainingAChildMergesItsSeatAndSetsTheChildAndPlayerFields()
    {
        game.LogIn(Record);
        game.Reply("child.bringup", 1000, "{\"record\": {\"map\": {\"s1\": {}}, \"property\": {\"c1\": {\"mode\": 1}}}, \"property\": {\"gold\": 60}}");

        Assert.NotNull(Send(ChildHandler.Module.bringup, "c1"));

        Assert.True(RecordManager.rec.chidrenSeatMap.map["s1"].lastUpdateTime > 1);
        Assert.Equal(1, RecordManager.rec.chidrenSeatMap.map["s2"].lastUpdateTime);
        Assert.Equal(ChildMode.Single, RecordManager.Inst.func_FindChild_hx("c1").childMode);
        Assert.Equal(60, RecordManager.rec.gold);
    }

    [Fact]
    public void RestoringOneSeatMergesItAndSetsTheItemCounts()
    {
        game.LogIn(Record);
        game.Reply("child.restore", 1000, "{\"map\": {\"s2\": {}}, \"props\": {\"dj023\": 4}}");

        Assert.NotNull(Send(ChildHandler.Module.restore, "c1"));

        Assert.True(RecordManager.rec.chidrenSeatMap.map["s2"].lastUpdateTime > 1);
        Assert.Equal(1, RecordManager.rec.chidrenSeatMap.map["s1"].lastUpdateTime);
        Assert.Equal(4, RecordManager.Inst.func_GetPropsNumber_hx("dj023"));
    }

    [Fact]
    public void RestoringAllSeatsReplacesThemAndUsesOneResetItemPerChild()
    {
        game.LogIn(Record);
        game.Reply("child.restoreAll", 1000, "{\"record\": {\"chidrenSeatMap\": {\"sn\": 2, \"map\": {\"s5\": {}}}}, \"child\": [\"c1\", \"c2\"]}");

        Assert.NotNull(Send(ChildHandler.Module.restoreAll));

        Assert.Equal("s5", RecordManager.rec.chidrenSeatMap.map.Single().Key);
        Assert.Equal(3, RecordManager.Inst.func_GetPropsNumber_hx("dj023"));
    }

    [Fact]
    public void TheExamGivesTheChildItsTitleAndStage()
    {
        game.LogIn(Record);
        game.Reply("child.exam", 1000, "{\"record\": {\"extension\": {\"IDC\": \"jinshi\", \"mode\": 1}}}");

        Assert.NotNull(Send(ChildHandler.Module.exam, "c2"));

        class_Record_Child_hx child = RecordManager.Inst.func_FindChild_hx("c2");
        Assert.Equal("jinshi", child.IDC);
        Assert.Equal(ChildMode.Single, child.childMode);
        Assert.Null(RecordManager.Inst.func_FindChild_hx("c1").IDC);
        Assert.Equal(2, RecordManager.rec.chidrenSeatMap.map.Count);
    }

    [Fact]
    public void TrainingAllChildrenReplacesChildrenAndSeatsAndSetsThePlayerFields()
    {
        game.LogIn(Record);
        game.Reply("child.onekey", 1000, "{\"record\": {\"chidrenSeatMap\": {\"sn\": 2, \"map\": {}}, \"chidrenMap\": {\"c1\": {\"name\": \"A\", \"mode\": 2}}}, \"property\": {\"gold\": 70}}");
        int changes = 0;
        RecordManager.RecordObserver count = () => changes++;
        RecordManager.Inst.onRecordChange += count;

        Assert.NotNull(Send(ChildHandler.Module.onekey));
        RecordManager.Inst.onRecordChange -= count;

        Assert.Equal(ChildMode.Married, RecordManager.rec.chidrenMap.Single().Value.childMode);
        Assert.Empty(RecordManager.rec.chidrenSeatMap.map);
        Assert.Equal(70, RecordManager.rec.gold);
        Assert.Equal(1, changes);
    }

    [Fact]
    public void ANewSeatSetsTheSeatCountAndGold()
    {
        game.LogIn(Record);
        game.Reply("child.create", 1000, "{\"record\": {\"sn\": 3, \"gold\": 40}}");

        Assert.NotNull(Send(ChildHandler.Module.create));

        Assert.Equal(3, RecordManager.rec.chidrenSeatMap.sn);
        Assert.Equal(40, RecordManager.rec.gold);
    }

    [Fact]
    public void AFailedChildRequestReportsFalseAndLeavesTheRecord()
    {
        game.LogIn(Record);
        game.Reply("child.bringup", 1001);
        game.Reply("child.refresh", 1001);

        Assert.Null(Send(ChildHandler.Module.bringup, "c1"));
        Assert.False(GameFixture.Enter(GameStateEnum.Child));

        Assert.Equal(2, RecordManager.rec.chidrenMap.Count);
        Assert.Equal(100, RecordManager.rec.gold);
        Assert.Null(CommonObjects.Inst.child.instance);
    }

    [Fact]
    public void TheMarriageScreenCelebratesEachSettledMarriageOnce()
    {
        game.LogIn(Record);
        game.Reply("child.refresh", 1000, "{\"record\": {\"chidrenMap\": {}, \"chidrenSeatMap\": {}}}");
        game.Reply("marry.enter", 1000, "{\"marryMap\": {\"marrySuc\": {\"c1\": {}}}}");
        game.Reply("marry.dealsuc", 1000, "{\"add\": {\"props\": {\"dj001\": 2}}}");

        Assert.True(GameFixture.Enter(GameStateEnum.Marry));

        MarryCelebrateVC.CelebrateInfo info = CommonObjects.Inst.marry.Component.needCelebrateChildren.Single();
        Assert.Equal("c1", info.childKey);
        Assert.Equal(2, info.props["dj001"]);
        Assert.Empty(RecordManager.rec.marryMap.marrySuc);
        Assert.Contains("\"key\":\"c1\"", game.Server.Received.Last(r => r.Route == "marry").Body);
    }

    [Fact]
    public void AFailedMarriageRecordKeepsTheMarriageScreenClosed()
    {
        game.LogIn(Record);
        game.Reply("child.refresh", 1000, "{\"record\": {\"chidrenMap\": {}, \"chidrenSeatMap\": {}}}");
        game.Reply("marry.enter", 1001);

        Assert.False(GameFixture.Enter(GameStateEnum.Marry));
        Assert.Null(CommonObjects.Inst.marry.instance);
    }
}
