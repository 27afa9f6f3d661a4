/*
 * Exercises the game's shared utility layer against a running GameFixture. It covers file helpers
 * working in a temporary directory, asset bundle loading, the sound helper and the widgets that
 * call it, pooled item lists, tabs, layout mirroring, small activation helpers and parsed config
 * tables. Tests that need real screen parts log in and enter the visit state through Visit. Every
 * class in the "game" collection shares one fixture and runs one at a time. So tests that set
 * fields on singletons such as UISoundHelper.Inst set them back to null before they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Puts this class in one xUnit collection with the other game tests, so they run one after another
/// and receive the same GameFixture instance.
/// </summary>
[Collection("game")]
public class UtilTests
{
    /// <summary>
    /// Shared fixture injected by xUnit; LogIn, Reply and the fake server used below all go through
    /// it.
    /// </summary>
    readonly GameFixture game;

    public UtilTests(GameFixture fixture) => game = fixture;

    // The visit screen, whose parts carry the pooled list and the reward riser.
    VisitVC Visit()
    {
        // Entering the visit state sends meet.refresh, so a reply with code 1000 is queued before
        // Enter; it gives only a visit limit of 5.
        game.LogIn("{\"guanzhiLevel\": 3}");
        game.Reply("meet.refresh", 1000, "{\"resource\": {\"visitMap\": {\"limit\": 5}}}");
        Assert.True(GameFixture.Enter(GameStateEnum.Visit));
        return CommonObjects.Inst.visit.Component;
    }

    /// <summary>
    /// Unity does not enable components on an inactive object, so anything added here first acts
    /// when the test calls SetActive(true).
    /// </summary>
    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void FileHelperReadsWritesWalksAndCopies()
    {
        // A fresh folder under the system temp path, named with a 32-digit hex Guid, keeps runs
        // apart; the file sits in a sub folder, and the later File.WriteAllText into that folder
        // only works because CreateFile made it.
        string dir = Path.Combine(Path.GetTempPath(), "fileutil-" + Guid.NewGuid().ToString("N")), file = dir + "/sub/app.txt";
        class_FileUtil_hx.func_CreateFile_hx(file);
        class_FileUtil_hx.WritePorperty(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }, file);
        // SetProperty rewrites the existing b entry, so the file reads a=1 then b=3 rather than
        // gaining a third line.
        class_FileUtil_hx.SetProperty("b", "3", file);
        // x.meta holds a comment line and a line with no equals sign; it is the file the walk and
        // the copy must leave out, and the malformed input for ReadProperty.
        File.WriteAllText(dir + "/sub/x.meta", "// c\nbad");
        List<string> all = new List<string>();
        class_FileUtil_hx.RecursiveDir(dir, ref all);
        class_FileUtil_hx.CopyDir(dir, dir + "-copy", new List<string> { ".meta" });

        // The walk lists only app.txt, so the .meta file in the same folder is left out.
        Assert.Equal(new[] { file }, all);
        Assert.Equal(new[] { "a=1", "b=3" }, class_FileUtil_hx.ReadLines(dir + "-copy/sub/app.txt"));
        Assert.False(class_FileUtil_hx.func_Exist_hx(dir + "-copy/sub/x.meta"));
        // A missing file reads as null rather than throwing.
        Assert.Null(class_FileUtil_hx.ReadFile(dir + "/none.txt"));
        // Parsing the malformed text yields an empty map, and Logs captures the format error
        // ReadProperty writes for the bad line.
        Assert.Contains("格式错误！正确格式为 key=value", GameFixture.Logs(() => Assert.Empty(class_FileUtil_hx.ReadProperty(class_FileUtil_hx.ReadFile(dir + "/sub/x.meta")))));
    }

    [Fact]
    public void BundleOperationsEndLoadedOrFailed()
    {
        // The manager is driven by frames, so RunUntil steps the engine until all three operations
        // report done, and their log lines are captured meanwhile.
        GameFixture.ToState(GameStateEnum.Login);
        // nosuch names no bundle; its operation still completes, with an error in place of a
        // bundle.
        AssetBundleLoadABOperation bundle = AssetBundleManager.LoadAssetBundleAsync("config"), missing = AssetBundleManager.LoadAssetBundleAsync("nosuch");
        AssetBundleLoadAssetOperation asset = AssetBundleManager.LoadAssetAsync("config", "TextRes", typeof(TextAsset));
        List<string> logs = GameFixture.Logs(() => GameFixture.RunUntil(() => bundle.IsDone() && asset.IsDone() && missing.IsDone()));

        Assert.Contains("Chat_Props", asset.GetAsset<TextAsset>().text);
        Assert.NotNull(AssetBundleManager.AssetBundleManifestObject);
        // For the failed bundle, GetLoadedAssetBundle returns null and hands back the same error
        // text that was logged during loading.
        Assert.Null(AssetBundleManager.GetLoadedAssetBundle("nosuch", out string error));
        Assert.Contains(error, logs);
    }

    [Fact]
    public void SoundServicePlaysEffectsAndMusic()
    {
        AudioSource bgm = new GameObject("bgm").AddComponent<AudioSource>();
        AudioClip music = Resources.Load<AudioClip>("sound/music");
        UISoundHelper.Inst.bgmAudioSource = bgm;
        // On an idle source, TryPlayBGM sets the clip, turns looping on and starts playback.
        UISoundHelper.Inst.TryPlayBGM(music);
        Assert.True(bgm.isPlaying && bgm.loop && bgm.clip == music);
        bgm.Stop();
        // After Stop, a second call with the same clip leaves the source silent, so TryPlayBGM
        // does not restart a clip it already holds.
        UISoundHelper.Inst.TryPlayBGM(music);
        // Cleared so later tests in the shared fixture do not play through this source.
        UISoundHelper.Inst.bgmAudioSource = null;

        Assert.False(bgm.isPlaying);
        // PlaySE logs one line for each clip it plays, naming the clip; the null call adds no
        // line.
        Assert.Equal(new[] { "PlaySE hit (UnityEngine.AudioClip)" }, GameFixture.Logs(() =>
        {
            UISoundHelper.Inst.PlaySE(Resources.Load<AudioClip>("sound/hit"));
            UISoundHelper.Inst.PlaySE(null);
        }));
    }

    [Fact]
    public void WidgetsPlayTheirSounds()
    {
        // DefaultButtonAudio plays this default click; it is set on the shared helper and cleared
        // after the logged block.
        UISoundHelper.Inst.defaultButtonClickAudio = Resources.Load<AudioClip>("sound/click");
        // shown starts inactive, so its ActiveAudio plays only when SetActive(true) runs inside
        // the logged block.
        GameObject button = new GameObject("button"), toggle = new GameObject("toggle"), shown = Inactive("shown");
        button.AddComponent<Button>();
        button.AddComponent<ButtonAudio>().audioClip = Resources.Load<AudioClip>("sound/own");
        toggle.AddComponent<Toggle>();
        toggle.AddComponent<DefaultButtonAudio>();
        shown.AddComponent<ActiveAudio>().audioClip = Resources.Load<AudioClip>("sound/show");

        List<string> logs = GameFixture.Logs(() =>
        {
            button.GetComponent<Button>().onClick.Invoke();
            toggle.GetComponent<Toggle>().isOn = true;
            shown.SetActive(true);
        });
        UISoundHelper.Inst.defaultButtonClickAudio = null;
        // Only PlaySE lines are kept, and their second word is the clip name. The expected order
        // is the button's own clip, the default click for the toggle, then the show clip on
        // activation.
        Assert.Equal(new[] { "own", "click", "show" }, logs.Where(l => l.StartsWith("PlaySE ")).Select(l => l.Split(' ')[1]));
    }

    [Fact]
    public void RewardRiserShowsOneRewardAtATime()
    {
        RewardRiser riser = Visit().luckRewardRiser;
        Func<IEnumerable<(string, string)>> shown = () => riser.itemAlloter.GetAvailableItems().Select(go => go.GetComponent<RewardRiserItem>()).Select(i => (i.ThingName, i.Number));
        riser.ClearItems();
        // Both a ThingGroup and a plain name with a count are accepted; gold appears under its
        // display name, not under its id.
        riser.AddThing(new ThingGroup("gold", 40));
        riser.AddThing("属性", 5);

        // Rise puts the first reward up at once and the rest in later frames, so right after the
        // call only the gold row is visible and the riser has not ended.
        riser.Rise();
        Assert.Equal(new[] { ("仙玉", "40") }, shown());
        Assert.False(riser.IsRiseEnded());
        GameFixture.RunUntil(() => riser.IsRiseEnded());
        Assert.Equal(new[] { ("仙玉", "40"), ("属性", "5") }, shown());
        // Deactivating the riser returns its pooled rows, leaving none available.
        riser.gameObject.SetActive(false);
        Assert.Empty(shown());
    }

    [Fact]
    public void PooledListReusesItemsInClaimOrder()
    {
        VisitVC visit = Visit();
        // Each screen part owns a UIItemAlloter; list is used as a plain pool and cells as the
        // pool padded against it.
        UIItemAlloter list = visit.onkeyReport.alloter, cells = visit.buildingInfo.alloter;
        GameObject[] first = { list.MakeNewItem(), list.MakeNewItem(), list.MakeNewItem() };
        // The three clones take sibling indices 1 to 3, and the itemPrefab they are made from
        // stays inactive.
        Assert.Equal(new[] { 1, 2, 3 }, first.Select(i => i.transform.GetSiblingIndex()));
        Assert.False(list.itemPrefab.activeSelf);

        // ResetAllItems releases every item; the next MakeNewItem hands back the first one made,
        // so reuse follows the original claim order.
        list.ResetAllItems();
        GameObject again = list.MakeNewItem();
        // With list holding one item, asking for 3 leaves cells with two empty cells.
        cells.MakeEmptyCellForAnotherAlloter(list, 3);

        Assert.Equal(new[] { first[0] }, list.GetAvailableItems());
        Assert.Same(first[0], again);
        Assert.Equal(2, cells.GetAvailableItems().Count);
    }

    [Fact]
    public void TabsFollowTheToggleTurnedOn()
    {
        Func<int, Toggle[]> toggles = n => Enumerable.Range(0, n).Select(i => new GameObject("t" + i).AddComponent<Toggle>()).ToArray();
        GameObject root = Inactive("tabs");
        UITab tab = root.AddComponent<UITab>();
        tab.toggles = toggles(2);
        tab.views = new[] { new GameObject("v0"), new GameObject("v1") };
        // toggles[0] is switched on while root is still inactive, so nothing is reported yet.
        tab.toggles[0].isOn = true;
        List<int> reported = new List<int>();
        tab.OnValueChanged = reported.Add;
        // Activation reports tab 0 for the toggle already on. Turning it off reports nothing, and
        // turning toggle 1 on reports 1 and shows only v1.
        root.SetActive(true);
        tab.toggles[0].isOn = false;
        tab.toggles[1].isOn = true;
        Assert.Equal((false, true, 1), (tab.views[0].activeSelf, tab.views[1].activeSelf, tab.currentTab));

        ToggleGroupEx group = new GameObject("group").AddComponent<ToggleGroupEx>();
        foreach (Toggle t in toggles(3))
            group.RegisterToggle(t);
        // The group reports into the same list with 10 added, so 12 and 10 mark activateToggle(2)
        // and activateFirstToggle.
        group.OnValueChanged = id => reported.Add(10 + id);
        group.activateToggle(2);
        group.activateFirstToggle();
        Assert.Equal(new[] { 0, 1, 12, 10 }, reported);
        Assert.True(group.IsInFirst());
    }

    [Fact]
    public void LayoutElementMirrorsItsText()
    {
        GameObject row = new GameObject("row");
        LayoutElement element = row.AddComponent<LayoutElement>();
        // After one engine step, the LayoutElement carries the preferred size of subText and a
        // flexibleWidth of -1.
        Text label = row.AddComponent<LayoutElementTransfer>().subText = new GameObject("label").AddComponent<Text>();
        label.text = "仙玉";
        EngineLoop.Step();
        Assert.Equal((28f, 14f, -1f), (element.preferredWidth, element.preferredHeight, element.flexibleWidth));
    }

    [Fact]
    public void SmallHelpersDoTheirOneThing()
    {
        // All three objects start inactive, so their helpers act when they are switched on below.
        GameObject owner = Inactive("owner"), name = Inactive("name"), random = Inactive("random");
        owner.AddComponent<ActiveOther>().other = Inactive("other");
        bool deactivated = false;
        // AutoDeactive switches its object off some frames after activation and calls onDeactive,
        // which RunUntil waits for.
        owner.AddComponent<AutoDeactive>().onDeactive = () => deactivated = true;
        name.AddComponent<Text>();
        // HeroName fills the Text on its object with the configured name of hero01.
        name.AddComponent<HeroName>().heroId = "hero01";
        // ActiveRandomChild gets three plain children; after activation exactly one of them is
        // active.
        random.AddComponent<ActiveRandomChild>();
        for (int i = 0; i < 3; i++)
            new GameObject("c" + i).transform.SetParent(random.transform);
        owner.SetActive(true);
        name.SetActive(true);
        random.SetActive(true);

        Assert.Equal((true, "赵云"), (owner.GetComponent<ActiveOther>().other.activeSelf, name.GetComponent<Text>().text));
        Assert.Single(Enumerable.Range(0, 3), i => random.transform.GetChild(i).gameObject.activeSelf);
        GameFixture.RunUntil(() => deactivated);
        Assert.False(owner.activeSelf);
    }

    [Fact]
    public void ConfigTablesAreParsedAfterLoading()
    {
        // These tables come from loaded config, so the values below are those of the test data
        // set.
        Config_HeroEntry zhao = ConfigManager.Inst.FindHero("hero01");
        Assert.Equal(new[] { "book01", "book02" }, zhao.member_book_list);
        Assert.Equal(3, zhao.initialTotalTalent);
        // The player level table reports 8 as its top level, and level 3 unlocks hero04 and
        // hero05.
        Assert.Equal(8, ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel);
        Assert.Equal(new[] { "hero04", "hero05" }, ConfigManager.Inst.FindPlayerLevel(3).heroList);
    }
}
