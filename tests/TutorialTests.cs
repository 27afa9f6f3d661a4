/*
 * Drives the tutorial through the shared game fixture. Each test logs in and forces a step with
 * DuanTi, then fires clicks or raycasts and checks which hint objects under the UI root's Tutorial
 * node are active. Step names and hint names differ: for example, step T101 shows the hint T1.
 * Tests in the "game" collection share one fixture, so each test queues its own replies and logs
 * in again before acting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class TutorialTests
{
    readonly GameFixture game;

    public TutorialTests(GameFixture fixture) => game = fixture;

    static CommonObjects UI => CommonObjects.Inst;

    /// <summary>
    /// Transform.Find also reaches inactive children, so hidden hints can be asserted false. A
    /// missing path makes Find return null, so the .gameObject access throws and the test fails
    /// there.
    /// </summary>
    static GameObject Find(string path) => UI.uiroot.transform.Find(path).gameObject;
    static bool Focus => UI.tutorialFocus.Inst.activeSelf;

    // Jumps to a step at Home (DuanTi runs it at once).
    void StartAt(string step)
    {
        // An empty record object is enough to reach Home, where the forced step can run.
        game.LogIn("{}");
        TutorialMgr.instance.DuanTi(step);
    }

    [Fact]
    public void ANewRoleStartsTheTutorialAtHomeWithOldHintsHidden()
    {
        // Replies left over from earlier tests in the shared fixture would otherwise answer this
        // login.
        game.ClearReplies();
        game.Reply("loginQuickSdk", 1000, GameFixture.Servers);
        // A missing record sends the flow to CreatePlayer instead of Home.
        game.Reply("home_info", (int)SERVER_RET.RET_RECORD_NOT_EXIST);
        GameFixture.ToState(GameStateEnum.Login);
        // T6 is shown before login so the last assertion can prove that entering the tutorial
        // hides it.
        UI.tutorial.Inst.transform.Find("T6").gameObject.SetActive(true);
        UI.loginVC.Component.OnClick_Login();
        GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.CreatePlayer);

        game.Reply("creat_role", 1000);
        game.Reply("home_info", 1000, "{\"record\": {}}");
        UI.createPlayer.Component.nameInput.text = "Wang";
        UI.createPlayer.Component.OnClick_Yes();
        GameFixture.RunUntil(() => GameStateManager.Inst.curGameStateType == GameStateEnum.Home);

        // Comparing one tuple reports all four flags together when any of them differs.
        Assert.Equal((true, true, true, false), (TutorialMgr.instance.doTutorial, Find("Tutorial").activeSelf, Find("Tutorial/T1").activeSelf, Find("Tutorial/T6").activeSelf));
        Assert.False(UI.cityVC.instance.activeSelf); // the city panel the tutorial resets stays hidden at Home
    }

    [Fact]
    public void StepsRunUntilOneWaitsOrTheStateDiffers()
    {
        StartAt("T101");
        // From T101, the chain of steps continues until T31's hint is up.
        TutorialMgr.instance.GoToNextStep();
        Assert.True(Find("Tutorial/T31").activeSelf);

        TutorialMgr.instance.DuanTi("T203");
        Assert.False(Find("Tutorial/T3").activeSelf);

        TutorialMgr.instance.DuanTi("T509");
        Assert.False(TutorialMgr.instance.doTutorial);
    }

    [Fact]
    public void MissingTargetIsLoggedAndTheStepWaits()
    {
        StartAt("T101");
        // Logs collects what was logged as errors while the action ran.
        List<string> errors = GameFixture.Logs(() => TutorialMgr.instance.DuanTi("T301"));

        Assert.Contains("invalid target object at ManageUI/Bottom/Manage1/Jade1", errors);
        Assert.True(Find("Tutorial/T3").activeSelf);
    }

    [Fact]
    public void FocusedButtonClickAdvancesOneStep()
    {
        StartAt("T201");
        GameObject avatar = Find("HomeUI/Scroll View/HomeStage_1114/HuaAn/Shadow/Avatar (1)");
        ScrollRect scroll = Find("HomeUI/Scroll View").GetComponent<ScrollRect>();
        // While T201 focuses the avatar, the scroll view is frozen and the avatar sits on layer 8,
        // the same layer as the T1 hint.
        Assert.Equal((false, true, 8), (scroll.enabled, Focus, avatar.layer));
        // The component is taken before the click because the click removes it.
        FocusTutorialButton focus = avatar.GetComponent<FocusTutorialButton>();

        avatar.GetComponent<Button>().onClick.Invoke();
        // One engine frame lets the removal finish, after which Unity's overloaded equality makes
        // the destroyed component compare equal to null.
        EngineLoop.Step();

        Assert.Equal((true, false, false, true), (focus == null, Focus, Find("Tutorial/T2").activeSelf, scroll.enabled));
    }

    [Fact]
    public void TutorialButtonHidesItselfAndGoesOn()
    {
        StartAt("T101");
        GameObject hint = Find("Tutorial/T1");
        Assert.Equal(8, hint.layer);
        hint.GetComponent<Button>().onClick.Invoke();
        Assert.Equal((false, true), (hint.activeSelf, Find("Tutorial/T31").activeSelf));
    }

    [Fact]
    public void MaskLetsOnlyTutorialUiBeHit()
    {
        StartAt("T101");
        MyGraphicRaycaster caster = UI.uiroot.GetComponent<MyGraphicRaycaster>();
        List<RaycastResult> hits = new List<RaycastResult>();

        TutorialMgr.instance.SetUIRootRaycasterMask(true);
        caster.Raycast(new PointerEventData(null), hits);
        Assert.Equal(new[] { "T1" }, hits.Select(h => h.gameObject.name));

        hits.Clear();
        TutorialMgr.instance.SetUIRootRaycasterMask(false);
        caster.Raycast(new PointerEventData(null), hits);
        // The order of hits is not fixed, so names are sorted before they are compared.
        Assert.Equal(new[] { "CloseButton", "T1" }, hits.Select(h => h.gameObject.name).OrderBy(n => n));
    }

    [Fact]
    public void TutorSpeaksItsRowThenCloses()
    {
        game.LogIn("{}");
        UnlockNewHeroVC unlock = UI.unlockNewHero.Component;

        // Row 1 opens the dialogue; each Next click moves to the following line, and a click after
        // the last line closes the panel.
        unlock.TutorDoShow(1);
        Assert.Equal("大人，末将赵云前来报到。", unlock.dialogue.Content);
        unlock.dialogue.OnClick_Next();
        Assert.Equal("关某在此。", unlock.dialogue.Content);
        unlock.dialogue.OnClick_Next();

        Assert.False(unlock.gameObject.activeSelf);
    }
}
