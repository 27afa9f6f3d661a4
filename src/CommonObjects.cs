/*
 * Builds one ObjectLoader per screen prefab, each parented under uiroot or stageroot, and exposes
 * them through the Inst singleton. Inst finds the scene's component or creates one. Both Inst and
 * Awake call InitObjects, whose inited flag lets only the first call build the loaders.
 * DeactiveAllObjects walks the shared static allObjects list and turns off every object except the
 * message screen's instance. Callers reach screens as CommonObjects.Inst.<field>, which works even
 * before Awake has run, because Inst initializes on demand.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XLua;

[Hotfix]
public class CommonObjects : MonoBehaviour
{
	/// <summary>
	/// Parent for every loader except fightStage. It must be assigned before InitObjects runs,
	/// because InitObjects activates it and passes its transform to each loader.
	/// </summary>
	public GameObject uiroot;
    /// <summary>
    /// Parent only for the fight stage loader. InitObjects also activates it, so it must be
    /// assigned as well.
    /// </summary>
    public GameObject stageroot;

    /// <summary>
    /// The loaders below are filled in by InitObjects rather than in the Inspector, which is why
    /// they are hidden there.
    /// </summary>
    [HideInInspector]
    public ObjectLoader<LoginVC> loginVC;
    [HideInInspector]
    public ObjectLoader<TopPlayerInfoVC> topPlayerInfoVC;
    [HideInInspector]
    public ObjectLoader<BottomNavBarVC> bottomNavBarVC;
    [HideInInspector]
    public ObjectLoader<PlayerInfoVC> playerInfoVC;
    [HideInInspector]
    public ObjectLoader<Transform> cityStage;
    [HideInInspector]
    public ObjectLoader<Transform> homeStage;
    [HideInInspector]
    public ObjectLoader<HomeVC> homeUI;
    [HideInInspector]
    public ObjectLoader<Transform> leaveHomeButton;
    [HideInInspector]
    public ObjectLoader<Transform> GoHomeButton;
    [HideInInspector]
    public ObjectLoader<CityVC> cityVC;
    [HideInInspector]
    public ObjectLoader<ManageVC> manageVC;
    [HideInInspector]
    public ObjectLoader<CampaignVC> campaignVC;
    [HideInInspector]
    public ObjectLoader<FightVC> fightVC;
    [HideInInspector]
    public ObjectLoader<Transform> loadingUI;
	[HideInInspector]
    public ObjectLoader<Transform> iapLoading;
	[HideInInspector]
	public ObjectLoader<AlertVC> alert;
	[HideInInspector]
	public ObjectLoader<MasterVC> affair;
	[HideInInspector]
	public ObjectLoader<InventoryVC> inventory;
	[HideInInspector]
	public ObjectLoader<WivesVC> wives;
	[HideInInspector]
	public ObjectLoader<PromotionVC> promotion;
	[HideInInspector]
	public ObjectLoader<HeroVC> heroes;
	[HideInInspector]
	public ObjectLoader<BossVC> boss;
	[HideInInspector]
    public AudioSource mainAudioSource;
    [HideInInspector]
    public ObjectLoader<UseItemSingleVC> useItemSingle;
    [HideInInspector]
    public ObjectLoader<UseItemMultipleVC> useItemMultiple;
    [HideInInspector]
    public ObjectLoader<UnlockNewHeroVC> unlockNewHero;
    [HideInInspector]
    public ObjectLoader<JailVC> jail;
    [HideInInspector]
    public ObjectLoader<CollegeVC> college;
    [HideInInspector]
    public ObjectLoader<MultiRoleRewardVC> multiRoleReward;
    [HideInInspector]
    public ObjectLoader<MessageVC> message;
    [HideInInspector]
    public ObjectLoader<VisitVC> visit;
    [HideInInspector]
    public ObjectLoader<StoryVC> story;
    [HideInInspector]
    public ObjectLoader<ChildVC> child;
    [HideInInspector]
    public ObjectLoader<NameWindowVC> nameWindow;
    [HideInInspector]
    public ObjectLoader<MarryVC> marry;
    [HideInInspector]
    public ObjectLoader<IAPVC> iap;
    [HideInInspector]
    public ObjectLoader<PlotVC> plot;
    [HideInInspector]
    public ObjectLoader<BattleHeroListVC> battleHerolist;
    [HideInInspector]
    public ObjectLoader<RankVC> rank;
    [HideInInspector]
    public ObjectLoader<PalaceVC> palace;
    [HideInInspector]    
    public ObjectLoader<YamenVC> yamen;
    [HideInInspector]
    public ObjectLoader<YamenActivityVC> yamenActivity;
    [HideInInspector]
    public ObjectLoader<UnionRootVC> union;
    [HideInInspector]
    public ObjectLoader<ItemVC> itemDetail;
    [HideInInspector]
    public ObjectLoader<ConfirmWindowVC> confirm;
    [HideInInspector]
	public ObjectLoader<DailyTaskVC> dailyTaskVC;
	[HideInInspector]
    public ObjectLoader<AcvMainVC> achievement;
    [HideInInspector]
    public ObjectLoader<ActivityVC> activity;
    [HideInInspector]
    public ObjectLoader<ActivityTaskVC> activityTask;
    [HideInInspector]
    public ObjectLoader<ActivityExchangeVC> activityExchange;
    [HideInInspector]
    public ObjectLoader<ChargeRewardVC> chargeReward;
    [HideInInspector]
    public ObjectLoader<ShopVC> shop;
    [HideInInspector]
    public ObjectLoader<FuliVC> fuli;
    [HideInInspector]
    public ObjectLoader<SettingVC> setting;
    [HideInInspector]
    public ObjectLoader<MailMainVC> mailbox;
	[HideInInspector]
    public ObjectLoader<CreatePlayerVC> createPlayer;
    [HideInInspector]
    public ObjectLoader<Transform> fightStage;
    [HideInInspector]
    public ObjectLoader<RuleVC> rule;
    [HideInInspector]
    public ObjectLoader<ChatWindowVC> chat;
    [HideInInspector]
    public ObjectLoader<MiracleNoticeVC> miracleNotice;
    [HideInInspector]
    public ObjectLoader<NotifyVC> notify;
    [HideInInspector]
    public ObjectLoader<Transform> tutorialFocus;
    [HideInInspector]
    public ObjectLoader<Transform> tutorial;
    [HideInInspector]
    public ObjectLoader<OtherPlayerInfoVC> otherPlayer;
    [HideInInspector]
    public ObjectLoader<PartyRootVC> partyRoot;
    [HideInInspector]
    public ObjectLoader<PredictVC> predict;

    /// <summary>
    /// Static and shared by every CommonObjects. Nothing in this class adds to it;
    /// DeactiveAllObjects only reads it.
    /// </summary>
    public static List<GameObject> allObjects = new List<GameObject>();
	
	/// <summary>
	/// Cached instance, null until Inst first finds or creates one.
	/// </summary>
	private static CommonObjects _sInst = null;
	public static CommonObjects Inst {
		get {
			// FindObjectOfType returns only active objects, so a CommonObjects on an inactive
			// GameObject is not found and a new one is generated instead.
			if (_sInst == null) {
				_sInst = UnityEngine.Object.FindObjectOfType (typeof(CommonObjects)) as CommonObjects;
			}
			if (_sInst == null) {
				// A generated holder gets its own uiroot and stageroot before it wakes, so its
				// InitObjects can parent the screens.
				GameObject go = new GameObject ("CommonObjects");
				go.SetActive (false);
				_sInst = go.AddComponent<CommonObjects> ();
				_sInst.uiroot = new GameObject ("UIRoot");
				_sInst.stageroot = new GameObject ("StageRoot");
				// Activation triggers Awake, which runs InitObjects with the roots just created.
				go.SetActive (true);
				Debug.Log ("Could not locate an CommonObjects object. It was Generated Automaticly.");
			}
			if (_sInst != null) {
				// Runs on every access. After the first run the inited flag returns at once. When
				// Inst is read before the scene object's Awake, the loaders are built here first.
				_sInst.InitObjects ();
			}
			return _sInst;
		}
	}
    /// <summary>
    /// Guards InitObjects so loaders are built once per instance, whichever of Awake or Inst comes
    /// first.
    /// </summary>
    bool inited = false;
	void Awake()
	{
		InitObjects ();
	}
	void InitObjects()
	{
		if (inited) {
			return;
		}

		// Set before the loads, so a call that reaches InitObjects again while they run returns
		// instead of building the loaders a second time.
		inited = true;

        // Both roots are switched on before the loaders take their transforms. An unassigned root
        // fails here, before any loader exists.
        this.uiroot.SetActive(true);
        this.stageroot.SetActive(true);
    
        // Each call stores a loader holding a parent transform and a prefab path. All go under
        // uiroot except fightStage, which goes under stageroot.
        this.LoadComponent<LoginVC>(out this.loginVC, this.uiroot.transform, "_Prefabs/_UIRoot/Login");
        this.LoadComponent<TopPlayerInfoVC>(out this.topPlayerInfoVC, this.uiroot.transform, "_Prefabs/_UIRoot/TopPlayerInfo");
        this.LoadComponent<BottomNavBarVC>(out this.bottomNavBarVC, this.uiroot.transform, "_Prefabs/_UIRoot/BottomNavBar");
        this.LoadComponent<PlayerInfoVC>(out this.playerInfoVC, this.uiroot.transform, "_Prefabs/_UIRoot/PlayerInfo");
        this.LoadComponent<HomeVC>(out this.homeUI, this.uiroot.transform, "_Prefabs/_UIRoot/HomeUI");
        // LoadGameObject is used for prefabs referenced only through their Transform.
        this.LoadGameObject(out this.leaveHomeButton, this.uiroot.transform, "_Prefabs/_UIRoot/LeaveHomeButton");
        this.LoadGameObject(out this.GoHomeButton, this.uiroot.transform, "_Prefabs/_UIRoot/GoHomeButton");
        this.LoadComponent<CityVC>(out this.cityVC, this.uiroot.transform, "_Prefabs/_UIRoot/CityUI");
        this.LoadComponent<YamenVC>(out this.yamen, this.uiroot.transform, "_Prefabs/_UIRoot/Yamen");
        this.LoadComponent<UnionRootVC>(out this.union, this.uiroot.transform, "_Prefabs/_UIRoot/Union");
        this.LoadComponent<ManageVC>(out this.manageVC, this.uiroot.transform, "_Prefabs/_UIRoot/ManageUI");
        this.LoadComponent<CampaignVC>(out this.campaignVC, this.uiroot.transform, "_Prefabs/_UIRoot/CampaignUI");
        this.LoadComponent<CollegeVC>(out this.college, this.uiroot.transform, "_Prefabs/_UIRoot/College");
        this.LoadComponent<FightVC>(out this.fightVC, this.uiroot.transform, "_Prefabs/_UIRoot/FightUI");
        this.LoadGameObject(out this.loadingUI, this.uiroot.transform, "_Prefabs/_UIRoot/Loading");
		this.LoadGameObject(out this.iapLoading, this.uiroot.transform, "_Prefabs/_UIRoot/IAPLoading");
        this.LoadComponent<AlertVC> (out this.alert, this.uiroot.transform, "_Prefabs/_UIRoot/Alert");
        this.LoadComponent<MessageVC>(out this.message, this.uiroot.transform, "_Prefabs/_UIRoot/Message");
        this.LoadComponent<MasterVC> (out this.affair, this.uiroot.transform, "_Prefabs/_UIRoot/Affair");
        this.LoadComponent<InventoryVC> (out this.inventory, this.uiroot.transform, "_Prefabs/_UIRoot/Inventory");
        this.LoadComponent<WivesVC> (out this.wives, this.uiroot.transform, "_Prefabs/_UIRoot/Wives");
        this.LoadComponent<PromotionVC> (out this.promotion, this.uiroot.transform, "_Prefabs/_UIRoot/Promotion");
        this.LoadComponent<HeroVC> (out this.heroes, this.uiroot.transform, "_Prefabs/_UIRoot/Heroes");
        this.LoadComponent<BossVC>(out this.boss, this.uiroot.transform, "_Prefabs/_UIRoot/BossUI");
        this.LoadComponent<UseItemSingleVC> (out this.useItemSingle, this.uiroot.transform, "_Prefabs/_UIRoot/UseItemSingle");
        this.LoadComponent<UseItemMultipleVC> (out this.useItemMultiple, this.uiroot.transform, "_Prefabs/_UIRoot/UseItemMultiple");
        this.LoadComponent<UnlockNewHeroVC> (out this.unlockNewHero, this.uiroot.transform, "_Prefabs/_UIRoot/UnlockNewHero");
        this.LoadComponent<JailVC> (out this.jail, this.uiroot.transform, "_Prefabs/_UIRoot/Jail");
        this.LoadComponent<MultiRoleRewardVC> (out this.multiRoleReward, this.uiroot.transform, "_Prefabs/_UIRoot/MultiRoleReward");
        this.LoadComponent<VisitVC> (out this.visit, this.uiroot.transform, "_Prefabs/_UIRoot/Visit");
        this.LoadComponent<StoryVC>(out this.story, this.uiroot.transform, "_Prefabs/_UIRoot/Story");
        this.LoadComponent<ChildVC>(out this.child, this.uiroot.transform, "_Prefabs/_UIRoot/Child");
        this.LoadComponent<MarryVC>(out this.marry, this.uiroot.transform, "_Prefabs/_UIRoot/Marry");
        this.LoadComponent<NameWindowVC> (out this.nameWindow, this.uiroot.transform, "_Prefabs/_UIRoot/NameWindow");
        this.LoadComponent<IAPVC> (out this.iap, this.uiroot.transform, "_Prefabs/_UIRoot/IAP");
        this.LoadComponent<PlotVC> (out this.plot, this.uiroot.transform, "_Prefabs/_UIRoot/Plot");
        this.LoadComponent<BattleHeroListVC> (out this.battleHerolist, this.uiroot.transform, "_Prefabs/_UIRoot/BattleHeroList");
        this.LoadComponent<RankVC>(out this.rank, this.uiroot.transform, "_Prefabs/_UIRoot/Rank");
        this.LoadComponent<PalaceVC> (out this.palace, this.uiroot.transform, "_Prefabs/_UIRoot/Palace");
        this.LoadComponent<YamenActivityVC>(out this.yamenActivity, this.uiroot.transform, "_Prefabs/_UIRoot/YamenActivity");
        this.LoadComponent<ItemVC> (out this.itemDetail, this.uiroot.transform, "_Prefabs/_UIRoot/ItemDetail");
        this.LoadComponent<ConfirmWindowVC> (out this.confirm, this.uiroot.transform, "_Prefabs/_UIRoot/ConfirmWindow");
        this.LoadComponent<DailyTaskVC>(out this.dailyTaskVC, this.uiroot.transform, "_Prefabs/_UIRoot/DailyTask");
        this.LoadComponent<AcvMainVC> (out this.achievement, this.uiroot.transform, "_Prefabs/_UIRoot/Achievement");
        this.LoadComponent<ActivityVC> (out this.activity, this.uiroot.transform, "_Prefabs/_UIRoot/Activity");
        this.LoadComponent<ActivityTaskVC> (out this.activityTask, this.uiroot.transform, "_Prefabs/_UIRoot/ActivityTask");
        this.LoadComponent<ActivityExchangeVC> (out this.activityExchange, this.uiroot.transform, "_Prefabs/_UIRoot/ActivityExchange");
        this.LoadComponent<ChargeRewardVC>(out this.chargeReward, this.uiroot.transform, "_Prefabs/_UIRoot/ChargeReward");
        this.LoadComponent<ShopVC> (out this.shop, this.uiroot.transform, "_Prefabs/_UIRoot/Shop");
        this.LoadComponent<FuliVC> (out this.fuli, this.uiroot.transform, "_Prefabs/_UIRoot/Fuli");
        this.LoadComponent<SettingVC> (out this.setting, this.uiroot.transform, "_Prefabs/_UIRoot/Setting");
        this.LoadComponent<MailMainVC>(out this.mailbox, this.uiroot.transform, "_Prefabs/_UIRoot/Mail");
        this.LoadComponent<CreatePlayerVC> (out this.createPlayer, this.uiroot.transform, "_Prefabs/_UIRoot/CreatePlayer");
        // The only loader parented under stageroot instead of uiroot.
        this.LoadComponent<Transform>(out this.fightStage, this.stageroot.transform, "_Prefabs/_Stages/Fight");
        this.LoadComponent<RuleVC> (out this.rule, this.uiroot.transform, "_Prefabs/_UIRoot/Rule");
        this.LoadComponent<ChatWindowVC> (out this.chat, this.uiroot.transform, "_Prefabs/_UIRoot/ChatWindow");
        this.LoadComponent<MiracleNoticeVC> (out this.miracleNotice, this.uiroot.transform, "_Prefabs/_UIRoot/MiracleNotice");
        this.LoadComponent<NotifyVC> (out this.notify, this.uiroot.transform, "_Prefabs/_UIRoot/Notify");
        this.LoadComponent<Transform> (out this.tutorialFocus, this.uiroot.transform, "_Prefabs/_UIRoot/TutorialFocus");
        this.LoadComponent<Transform> (out this.tutorial, this.uiroot.transform, "_Prefabs/_UIRoot/Tutorial");
        this.LoadComponent<OtherPlayerInfoVC>(out this.otherPlayer, this.uiroot.transform, "_Prefabs/_UIRoot/OtherPlayerInfo");
        this.LoadComponent<PartyRootVC>(out this.partyRoot, this.uiroot.transform, "_Prefabs/_UIRoot/Party");
        this.LoadComponent<PredictVC>(out this.predict, this.uiroot.transform, "_Prefabs/_UIRoot/Predict");

        // Camera.main needs a camera tagged MainCamera to exist when InitObjects runs; without one
        // this line fails after all loaders are already built.
        mainAudioSource = Camera.main.GetComponent<AudioSource>();
    }

	/// <summary>
	/// Turns off every object in allObjects except the one equal to message.instance, logging each
	/// name first. An empty list does nothing.
	/// </summary>
	public void DeactiveAllObjects()
	{  
        Debug.Log("CommonObjects.DeactiveAllObjects");
		for (int i = 0; i < CommonObjects.allObjects.Count; i++) {
            // The message screen keeps its current state while everything else is switched off.
            if (CommonObjects.allObjects[i] == message.instance)
            {
                continue;
            }
			Debug.LogFormat ("{0}...", CommonObjects.allObjects [i].name);
			CommonFunctions.SetActive (CommonObjects.allObjects [i], false);
		}
	}
    /// <summary>
    /// Only constructs the loader; whatever loading happens is up to ObjectLoader's constructor.
    /// The Component constraint lets Transform and every view class share this one helper.
    /// </summary>
    void LoadComponent <T> (out ObjectLoader <T> ret, Transform parent, string path) where T : UnityEngine.Component
    {
        ret = new ObjectLoader<T>(parent, path);
    }
    /// <summary>
    /// Fixes T to Transform for prefabs that need no specific component.
    /// </summary>
    void LoadGameObject (out ObjectLoader <Transform> ret, Transform parent, string path)
    {
        this.LoadComponent(out ret, parent, path);
    }
    void Start ()
    {
    }
}
