/*
 * Looks up per-event state and assets for the event currently selected in RecordManager. Weapon
 * lookups map a weapon id to its position in the event template's weaponIds and read the player's
 * count at that position in the event's weapon_bag. Asset loading names a bundle from the
 * template's asset_id plus a suffix for the asset type, then reuses a loaded bundle or loads it
 * synchronously from local storage. ChangeCurrentEventAndCreateUI switches the current event,
 * hides the old UI and takes a cached or newly made UI for that event id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class XGSRHelper : MonoSingleton<XGSRHelper> {
    public enum EEventAssetType {
        Main,
        Weapon
    }

    /// <summary>
    /// The suffixes pick the bundle, so asset_id "x" gives "x_main" or "x_weapon".
    /// </summary>
    static readonly string main_ab_suffix = "_main";
    static readonly string weapon_ab_suffix = "_weapon";
    public static readonly string entry_icon_sprite = "entry_icon";

    static readonly string ui_prefab_name = "xgsr";

    //数据--------------------------------------------------
    /// <summary>
    /// 当前界面
    /// </summary>
    public GameObject currentXgsrUI;
    public XGSRRootVC currentXgsrUIRoot;
    //数据--------------------------------------------------
    //-------------------------服务器Func 
    /// <summary>
    /// 获取玩家当前武器类型的数量
    /// </summary>
    /// <returns></returns>
    public int GetWeaponNumber(string _weaponId)
    {
        class_Record_XgsrEvent_hx _event = RecordManager.Inst.currentXGSREvent;

        if (_event == null)
        {
            return 0;
        }

        // Gives 0 when there is no event or template and -1 when the weapon id is not in the list;
        // the player holds none of a weapon that is not in the list.
        int _index = GetWeaponIndex(_weaponId);

        if (_index < 0 || !RecordManager.rec.XgsrPersonalData.ContainsKey(_event.event_id))
        {
            return 0;
        }

        var xgsrPData = RecordManager.rec.XgsrPersonalData[_event.event_id];
        // The count sits at the same index in weapon_bag as the weapon does in the template's
        // weaponIds.
        return xgsrPData.weapon_bag[_index];
    }

    public int GetWeaponIndex(string _weaponId)
    {
        class_Record_XgsrEvent_hx _event = RecordManager.Inst.currentXGSREvent;

        if (_event == null)
        {
            return 0;
        }

        var xgsr_main = _event.GetEventTemplateConfig();

        if (xgsr_main == null)
        {
            return 0;
        }

        // FindIndex gives the first match, or -1 when the id is absent.
        int index = xgsr_main.weaponIds.FindIndex(s => s == _weaponId);

        return index;
    }

    Dictionary<string, AssetBundle> m_loadedAssetBundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Keyed by event id, not template id, so two events sharing a template each get their own
    /// instance.
    /// </summary>
    public Dictionary<string, GameObject> xgsrUIList = new Dictionary<string, GameObject>();

    /// <summary>
    /// Builds the same bundle name as LoadEventAsset; an unknown template returns without unloading
    /// anything.
    /// </summary>
    public void UnloadXGSRAB(string event_template_id, EEventAssetType type)
    {
        var template     = ConfigManager.Inst.config_xgsr_main.Find(event_template_id);

        if (template == null)
        {
            return;
        }

        string asset_id = template.asset_id;

        if (type == EEventAssetType.Main)
        {
            asset_id += main_ab_suffix;
        }
        else if (type == EEventAssetType.Weapon)
        {
            asset_id += weapon_ab_suffix;
        }

        AssetBundleManager.UnloadAssetBundle(asset_id);
    }

    public T LoadEventAsset<T>(string assetName,EEventAssetType type, string event_template_id = null) where T : UnityEngine.Object
    {
        // With no template id given, the current event's template is used; with no current event
        // the id stays null and Find decides.
        if (event_template_id == null && RecordManager.Inst.currentXGSREvent != null)
        {
            event_template_id = RecordManager.Inst.currentXGSREvent.event_template_id;
        }

        var template = ConfigManager.Inst.config_xgsr_main.Find(event_template_id);

        if (template == null)
        {
            return null;
        }

        string asset_id = template.asset_id;

        if (type == EEventAssetType.Main)
        {
            asset_id += main_ab_suffix;
        }
        else if (type == EEventAssetType.Weapon)
        {
            asset_id += weapon_ab_suffix;
        }

        string _Url;
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(asset_id, out _Url);

        if (bundle == null)
        {
            // When the bundle is not already loaded, it is loaded synchronously from local
            // storage; if both fail, null is returned.
            bundle = AssetBundleManager.LoadLocalAssetBundleSync(asset_id);
        }

        if (bundle == null)
        {
            return null;
        }

        // The typed result is returned, which LoadAsset gives as null when no asset of that name
        // and type exists.
        var asset = bundle.m_AssetBundle.LoadAsset<T>(assetName);
        var untypedAsset = bundle.m_AssetBundle.LoadAsset(assetName);


        return asset;
    }


    //-------------------------服务器Func 

    GameObject InstantiateXGSRUI(string _templateId)
    {
        var template   = ConfigManager.Inst.config_xgsr_main.Find(_templateId);

        if (template == null)
        {
            return null;
        }

        GameObject prefab = LoadEventAsset<GameObject>(ui_prefab_name,XGSRHelper.EEventAssetType.Main,_templateId);

        if (prefab == null)
        {
            return null;
        }

        // Instantiated under the UI root with worldPositionStays false, and the prefab's scale is
        // then copied explicitly.
        GameObject ret = GameObject.Instantiate(prefab, CommonObjects.Inst.uiroot.transform, false);
        ret.name = ui_prefab_name;
        ret.transform.localScale = prefab.transform.localScale;

        CommonFunctions.CheckActivateBinding(ret);

        // The new UI is returned inactive; nothing in this class activates it.
        ret.SetActive(false);

        // Position comes from the prefab: anchoredPosition for a RectTransform, otherwise
        // localPosition.
        RectTransform rT = ret.GetComponent<RectTransform>();
        if (rT != null)
        {
            RectTransform rT_prefab = prefab.GetComponent<RectTransform>();
			rT.anchoredPosition = rT_prefab.anchoredPosition;
        }
        else
        {
            ret.transform.localPosition = prefab.transform.localPosition;
        }

        return ret;
    }

    public void ChangeCurrentEventAndCreateUI(string _eventId)
    {
        // A null or empty id leaves the current event and UI unchanged.
        if (string.IsNullOrEmpty(_eventId))
        {
            return;
        }

        // 切换视角
        RecordManager.Inst.currentEventId = _eventId;

        // 切换界面
        if (currentXgsrUI != null)
        {
            // The old UI is hidden even when the same id is chosen again; the cached one becomes
            // current without being reactivated here.
            CommonFunctions.SetActive(currentXgsrUI, false);
        }

        if (xgsrUIList.ContainsKey(_eventId))
        {
            currentXgsrUI = xgsrUIList[_eventId];
        }
        else
        {
            currentXgsrUI = InstantiateXGSRUI(RecordManager.Inst.currentXGSREvent.event_template_id);
            // Cached only once made, so a failed load is tried again on the next switch to that
            // event; meanwhile there is no current UI.
            if (currentXgsrUI == null)
            {
                currentXgsrUIRoot = null;
                return;
            }
            xgsrUIList.Add(_eventId, currentXgsrUI);
        }

        // currentXgsrUIRoot follows currentXgsrUI and is null if the root object has no
        // XGSRRootVC.
        currentXgsrUIRoot = currentXgsrUI.GetComponent<XGSRRootVC>();
    }
}
