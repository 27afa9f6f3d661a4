using System;
using System.Collections;
using System.Globalization;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// Shared helpers: showing and hiding objects, time and count-down texts, and the names, icons and
/// amounts of resources and items. Times are Unix seconds and are shown in Beijing time (UTC+8),
/// the game's day.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CommonFunctions
{
    private static CommonFunctions _sInst = null;

    public static CommonFunctions Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new CommonFunctions();
            }
            return _sInst;
        }
    }

    private static readonly TimeSpan GameTimeZone = TimeSpan.FromHours(8);

    /// <summary>
    /// Sets the object's own active state; a missing or destroyed object is skipped.
    /// </summary>
    public static void SetActive(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void Show(GameObject go)
    {
        SetActive(go, true);
    }

    public static void Show(Component c)
    {
        if (c != null)
        {
            SetActive(c.gameObject, true);
        }
    }

    public static void Hide(GameObject go)
    {
        SetActive(go, false);
    }

    public static void Hide(Component c)
    {
        if (c != null)
        {
            SetActive(c.gameObject, false);
        }
    }

    /// <summary>
    /// For a prefab instantiated in code: binding holders that the prefab saved disabled, also
    /// under inactive children, are enabled, so they bind whenever their objects are shown.
    /// </summary>
    public static void CheckActivateBinding(GameObject root)
    {
        M4uContextRoot[] bindings = root.GetComponentsInChildren<M4uContextRoot>(true);
        for (int i = 0; i < bindings.Length; i++)
        {
            if (!bindings[i].enabled)
            {
                bindings[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// Moves the slider's value from "from" to "to" over the given seconds, one step per frame.
    /// </summary>
    public IEnumerator DecHPSlider(TextSlider slider, long from, long to, float seconds)
    {
        float elapsed = 0f;
        while (elapsed < seconds)
        {
            slider.Value = (long)Mathf.Lerp(from, to, elapsed / seconds);
            yield return null;
            elapsed += Time.deltaTime;
        }
        slider.Value = to;
    }

    /// <summary>
    /// "yyyy-mm-dd hh:nn".
    /// </summary>
    public static string MakeDataTimeString(long time)
    {
        return MakeDataTimeString(time, "yyyy-mm-dd hh:nn");
    }

    /// <summary>
    /// The game's own tokens: yyyy year, mm month, dd day, hh hour, nn minute, ss second (all
    /// zero-padded), e.g. "mm月dd日hh点" gives "03月05日20点".
    /// </summary>
    public static string MakeDataTimeString(long time, string format)
    {
        DateTimeOffset t = DateTimeOffset.FromUnixTimeSeconds(time).ToOffset(GameTimeZone);
        return format
            .Replace("yyyy", t.Year.ToString("D4"))
            .Replace("mm", t.Month.ToString("D2"))
            .Replace("dd", t.Day.ToString("D2"))
            .Replace("hh", t.Hour.ToString("D2"))
            .Replace("nn", t.Minute.ToString("D2"))
            .Replace("ss", t.Second.ToString("D2"));
    }

    /// <summary>
    /// "yyyy-mm-dd".
    /// </summary>
    public static string MakeDateString(long time)
    {
        return MakeDataTimeString(time, "yyyy-mm-dd");
    }

    /// <summary>
    /// Seconds left as "hh:mm:ss" (hours may pass 24); nothing left or less shows "00:00:00".
    /// </summary>
    public static string MakeCountDownString(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>
    /// Count-down from the server clock to the given time.
    /// </summary>
    public static string MakeCountDownStringTo(long time)
    {
        return MakeCountDownString(time - NetConfigManager.Inst.SimServerTime);
    }

    /// <summary>
    /// How long ago the given time was, by the server clock: "刚刚", "n分钟前", "n小时前", "n天前".
    /// </summary>
    public static string MakeTimeIntervalText(long time)
    {
        long ago = NetConfigManager.Inst.SimServerTime - time;
        if (ago < 60)
        {
            return "刚刚";
        }
        if (ago < 3600)
        {
            return string.Format("{0}分钟前", ago / 60);
        }
        if (ago < 24 * 3600)
        {
            return string.Format("{0}小时前", ago / 3600);
        }
        return string.Format("{0}天前", ago / (24 * 3600));
    }

    /// <summary>
    /// Now in Unix seconds: by the simulated server clock when serverTime is set, else by the
    /// device clock.
    /// </summary>
    public static long GetTimeStamp(bool serverTime)
    {
        if (serverTime)
        {
            return NetConfigManager.Inst.SimServerTime;
        }
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Icon of an item (its config icon), or of a resource by its name ("copper", "gold",
    /// "skillExp", ...), both in the item icon folder.
    /// </summary>
    public static Sprite GetItemIcon(string id)
    {
        class_Config_ItemEntry_hx item = ConfigManager.Inst.FindItem(id);
        if (item != null)
        {
            return item.iconTexture;
        }
        return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.itemIconPath, id));
    }

    /// <summary>
    /// Display name of a resource, from the text table ("ResName_Copper", "ResName_GuanzhiExp", ...).
    /// </summary>
    public static string GetResName(ResourceType resType)
    {
        string name = resType.ToString();
        return TextRes.Get("ResName_" + char.ToUpperInvariant(name[0]) + name.Substring(1), name);
    }

    /// <summary>
    /// Display name of a resource named by its id, or else of the item with that id.
    /// </summary>
    public static string GetResName(string id)
    {
        ResourceType resType = new ThingGroup(id, 0).resourceType;
        if (resType != ResourceType.none)
        {
            return GetResName(resType);
        }
        class_Config_ItemEntry_hx item = ConfigManager.Inst.FindItem(id);
        return item != null ? item.name : id;
    }

    /// <summary>
    /// The player's amount of a resource.
    /// </summary>
    public static long GetResNumber(ResourceType resType)
    {
        class_PlayerRecord_Main_hx rec = RecordManager.rec;
        switch (resType)
        {
            case ResourceType.copper:
                return rec.copper;
            case ResourceType.food:
                return rec.food;
            case ResourceType.soldier:
                return rec.soldier;
            case ResourceType.gold:
                return rec.gold;
            case ResourceType.guanzhiExp:
                return rec.guanzhiExp;
            default:
                return 0;
        }
    }

    /// <summary>
    /// A player's title: the king title when kingIdc names one, else the name of the official level.
    /// </summary>
    public static string GetIdcName(int guanzhiLevel, string kingIdc)
    {
        if (string.IsNullOrEmpty(kingIdc))
        {
            Config_PlayerLevelEntry level = ConfigManager.Inst.FindPlayerLevel(guanzhiLevel);
            return level != null ? level.level_name : string.Empty;
        }
        class_Config_KingTable_hx.class_Entry_hx king = ConfigManager.Inst.config_KingTable.FindEntry(kingIdc);
        return king != null ? king.name : string.Empty;
    }

    /// <summary>
    /// Players type the short form of a uid: uids of one server share the leading part of the own
    /// uid, so the typed digits replace its tail ("37" with own uid "100200015" gives "100200037").
    /// A text as long as the own uid or longer is taken as a full uid.
    /// </summary>
    public static string MakeFullUID(string typed)
    {
        string shortUid = typed.Trim();
        string ownUid = RecordManager.rec.uid;
        if (string.IsNullOrEmpty(ownUid) || shortUid.Length >= ownUid.Length)
        {
            return shortUid;
        }
        return ownUid.Substring(0, ownUid.Length - shortUid.Length) + shortUid;
    }
}
