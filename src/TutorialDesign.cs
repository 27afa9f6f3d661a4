/*
 * Builds the fixed, ordered list of tutorial steps that TutorialMgr walks by index. Each entry
 * gives an id, the game state it must run in, an action, and arguments that depend on the action:
 * paths under the UI root, a component type name, or seconds to wait. Steps run in list order, so
 * inserting or reordering entries changes the flow. It also changes the index that DuanTi resolves
 * from an id.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
public class TutorialDesign
{
    /// <summary>
    /// Returns a new list on every call, so each InitTutorial starts from an unmodified set of
    /// steps.
    /// </summary>
    public static List<TutorialItem> GetTutorialList()
    {
        // The list holds 38 steps. T101 to T106 show intro objects and open the input mask, which
        // advances at once. T201 to T203 lock the home ScrollRect around a focused button and
        // unlock it afterwards. T3xx run in Manage, with 2-second waits between focused buttons,
        // and close the mask. T4xx reopen the mask at Home and move through Heroes with short
        // waits. T5xx lead from Home through City into Campaign. Paths with no value pass empty
        // strings so the WaitSeconds steps use only their number.
        return new List<TutorialItem>()
        {
            new TutorialItem("T101", GameStateEnum.Home, TutorialActionType.ShowObject, "Tutorial/T1"),
            new TutorialItem("T102", GameStateEnum.Home, TutorialActionType.OpenMask),
            new TutorialItem("T103", GameStateEnum.Home, TutorialActionType.ShowObject, "Tutorial/T31"),
            new TutorialItem("T104", GameStateEnum.Home, TutorialActionType.ShowObject, "Tutorial/T32"),
            new TutorialItem("T105", GameStateEnum.Home, TutorialActionType.ShowObject, "Tutorial/T33"),
            new TutorialItem("T106", GameStateEnum.Home, TutorialActionType.ShowObject, "Tutorial/T34"),

            new TutorialItem("T201", GameStateEnum.Home, TutorialActionType.DisableComponent, "HomeUI/Scroll View","ScrollRect"),
            new TutorialItem("T202", GameStateEnum.Home, TutorialActionType.FocusOnButton,"HomeUI/Scroll View/HomeStage_1114/HuaAn/Shadow/Avatar (1)", "Tutorial/T2"),
            new TutorialItem("T203", GameStateEnum.Home, TutorialActionType.EnableComponent, "HomeUI/Scroll View","ScrollRect"),



            new TutorialItem("T301", GameStateEnum.Manage, TutorialActionType.FocusOnButton, "ManageUI/Bottom/Manage1/Jade1", "Tutorial/T3"),
            new TutorialItem("T302", GameStateEnum.Manage, TutorialActionType.WaitSeconds,"","", 2f),
            new TutorialItem("T303", GameStateEnum.Manage, TutorialActionType.FocusOnButton, "ManageUI/Bottom/Manage1 (3)/Jade1", "Tutorial/T4"),
            new TutorialItem("T304", GameStateEnum.Manage, TutorialActionType.WaitSeconds,"","", 2f),
            new TutorialItem("T305", GameStateEnum.Manage, TutorialActionType.FocusOnButton, "ManageUI/Bottom/Manage1 (4)/Jade1", "Tutorial/T5"),
            new TutorialItem("T306", GameStateEnum.Manage, TutorialActionType.CloseMask),

            new TutorialItem("T401", GameStateEnum.Home, TutorialActionType.ShowObject, "Tutorial/T6"),
            new TutorialItem("T402", GameStateEnum.Home, TutorialActionType.OpenMask),
            new TutorialItem("T403", GameStateEnum.Home, TutorialActionType.FocusOnButton, "BottomNavBar/NavButtonGroup/NavButton/Button", "Tutorial/T7"),

            new TutorialItem("T404", GameStateEnum.Heroes, TutorialActionType.WaitSeconds,"","",0.01f),
            new TutorialItem("T405", GameStateEnum.Heroes, TutorialActionType.FocusOnButton, "Heroes/HeroesList (1)/Top/Scroll View/Viewport/Content/HeroCard_mk001", "Tutorial/T8"),
            new TutorialItem("T406", GameStateEnum.Heroes, TutorialActionType.ShowObject,"Tutorial/T35"),
            new TutorialItem("T407", GameStateEnum.Heroes, TutorialActionType.FocusOnButton, "Heroes/HeroesDetail/Top/UITab/Views/View1/Books/Viewport/Content/BookCard(Clone)", "Tutorial/T36"),
            new TutorialItem("T408", GameStateEnum.Heroes, TutorialActionType.WaitSeconds,"","",0.1f),
            new TutorialItem("T409", GameStateEnum.Heroes, TutorialActionType.ShowObject,"Tutorial/T37"),
            new TutorialItem("T410", GameStateEnum.Heroes, TutorialActionType.WaitSeconds,"","",0.5f),
            new TutorialItem("T411", GameStateEnum.Heroes, TutorialActionType.FocusOnButton, "Heroes/HeroesDetail/BookUpgrade/BG (1)/BookCard/CloseButton", "Tutorial/T38"),
            new TutorialItem("T412", GameStateEnum.Heroes, TutorialActionType.WaitSeconds,"","",0.5f),

            new TutorialItem("T413", GameStateEnum.Heroes, TutorialActionType.FocusOnButton, "Heroes/HeroesDetail/Top/Number/Start/StartButton", "Tutorial/T9"),
             new TutorialItem("T414", GameStateEnum.Heroes, TutorialActionType.CloseMask),

            new TutorialItem("T501", GameStateEnum.Home, TutorialActionType.ShowObject, "Tutorial/T10"),
            new TutorialItem("T502", GameStateEnum.Home, TutorialActionType.OpenMask),
            new TutorialItem("T503", GameStateEnum.Home, TutorialActionType.FocusOnButton, "LeaveHomeButton", "Tutorial/T11"),
            new TutorialItem("T504", GameStateEnum.City, TutorialActionType.DisableComponent, "CityUI/Scroll View","ScrollRect"),
            new TutorialItem("T505", GameStateEnum.City, TutorialActionType.FocusOnButton,"CityUI/Scroll View/SceneRoot/Entrances/Campaign", "Tutorial/T12"),
            new TutorialItem("T506", GameStateEnum.City, TutorialActionType.EnableComponent, "CityUI/Scroll View","ScrollRect"),
            new TutorialItem("T507", GameStateEnum.Campaign, TutorialActionType.WaitSeconds,"","", 2f),
            new TutorialItem("T508", GameStateEnum.Campaign, TutorialActionType.FocusOnButton, "CampaignUI/Chapter/Center/FightPointGroup/FightPoint0", "Tutorial/T22"),
            new TutorialItem("T509", GameStateEnum.Campaign, TutorialActionType.CloseMask),
        };
    }
}
