using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Holds the player record sent by the server, the data of the current session that is not part
/// of it, and the change events the screens listen to.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class RecordManager
{
    public delegate void RecordObserver();

    private static RecordManager _sInst = null;
    public static RecordManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new RecordManager();
            }
            return _sInst;
        }
    }

    /// <summary>
    /// The same object as Inst.playerRecord; it follows a replaced record.
    /// </summary>
    public static class_PlayerRecord_Main_hx rec
    {
        get { return Inst.playerRecord; }
    }

    private class_PlayerRecord_Main_hx _playerRecord = null;
    public class_PlayerRecord_Main_hx playerRecord
    {
        get { return _playerRecord; }
        set { _playerRecord = value; }
    }

    // Change events: screens add and remove their handlers, the writers below fire them.
    public RecordObserver onRecordChange;
    public RecordObserver onTaskRecordChange;
    public RecordObserver onUnionRecardChange;

    #region Session data (not part of the player record)
    public bool newChild = false;
    public List<string> newUnlockHero = new List<string>();
    private class_Record_UnionBase_hx _unionBaseData = null;
    public class_Record_UnionBase_hx unionBaseData
    {
        get { return _unionBaseData; }
        set { _unionBaseData = value; }
    }
    public List<class_Record_UnionMember_Detail_hx> unionMemberDetailData = new List<class_Record_UnionMember_Detail_hx>();
    public Dictionary<string, class_Record_UnionBossMapEntry_hx> unionBossMap = null;
    public Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx> yamenDefenseMsgs = new Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx>();
    public class_Record_ActivityRunLog_hx activityRunLog = new class_Record_ActivityRunLog_hx();
    public string currentLoopDailyChargeReward = string.Empty;
    /// <summary>
    /// The rank reward of the last gourdin (围剿) round; PlotVC shows its report while it is set.
    /// </summary>
    public Ret_Reward gourdinRankReward = null;

    /// <summary>
    /// XGSR events by event_id, as the server lists them.
    /// </summary>
    public Dictionary<string, class_Record_XgsrEvent_hx> xgsrEventMap = new Dictionary<string, class_Record_XgsrEvent_hx>();
    private string _currentEventId = string.Empty;
    public string currentEventId
    {
        get { return _currentEventId; }
        set { _currentEventId = value; }
    }
    /// <summary>
    /// The event chosen by currentEventId, or null when it is not listed.
    /// </summary>
    public class_Record_XgsrEvent_hx currentXGSREvent
    {
        get
        {
            class_Record_XgsrEvent_hx ev = null;
            if (_currentEventId != null)
            {
                xgsrEventMap.TryGetValue(_currentEventId, out ev);
            }
            return ev;
        }
    }
    /// <summary>
    /// The player's own data for the current event: the same object as rec.XgsrPersonalData[currentEventId].
    /// </summary>
    public class_Record_XgsrPersonal_hx currentXGSRPersonalData
    {
        get
        {
            class_Record_XgsrPersonal_hx data = null;
            if (_playerRecord != null && _playerRecord.XgsrPersonalData != null && _currentEventId != null)
            {
                _playerRecord.XgsrPersonalData.TryGetValue(_currentEventId, out data);
            }
            return data;
        }
    }
    public CheckBananaHandler.XGSRRankInfo currentXGSRRankData = null;
    #endregion

    /// <summary>
    /// Forgets the player record and everything kept for the session, so a new login starts clean.
    /// The observers stay subscribed, except the alliance and task ones: they belong to the alliance,
    /// feast and achievement screens, which are gone by now, and would read the cleared data.
    /// </summary>
    public void ClearRecord()
    {
        onUnionRecardChange = null;
        onTaskRecordChange = null;
        _playerRecord = null;
        newChild = false;
        newUnlockHero = new List<string>();
        _unionBaseData = null;
        unionMemberDetailData = new List<class_Record_UnionMember_Detail_hx>();
        unionBossMap = null;
        yamenDefenseMsgs = new Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx>();
        activityRunLog = new class_Record_ActivityRunLog_hx();
        currentLoopDailyChargeReward = string.Empty;
        gourdinRankReward = null;
        xgsrEventMap = new Dictionary<string, class_Record_XgsrEvent_hx>();
        _currentEventId = string.Empty;
        currentXGSRRankData = null;
    }

    public void func_UpdateRecord_hx()
    {
        if (onRecordChange != null)
        {
            onRecordChange();
        }
    }

    public void func_UpdateUnionRecord_hx()
    {
        if (onUnionRecardChange != null)
        {
            onUnionRecardChange();
        }
    }

    public void func_UpdateTaskRecord_hx()
    {
        if (onTaskRecordChange != null)
        {
            onTaskRecordChange();
        }
    }

    #region Lookups
    public class_Record_Hero_hx func_FindHeroRecord_hx(string heroId)
    {
        class_Record_Hero_hx hero = null;
        if (_playerRecord != null && _playerRecord.heroMap != null && heroId != null)
        {
            _playerRecord.heroMap.TryGetValue(heroId, out hero);
        }
        return hero;
    }

    public class_Record_Wife_hx func_FindWife_hx(string wifeId)
    {
        class_Record_Wife_hx wife = null;
        if (_playerRecord != null && _playerRecord.wifeMap != null && wifeId != null)
        {
            _playerRecord.wifeMap.TryGetValue(wifeId, out wife);
        }
        return wife;
    }

    public class_Record_Child_hx func_FindChild_hx(string childId)
    {
        class_Record_Child_hx child = null;
        if (_playerRecord != null && _playerRecord.chidrenMap != null && childId != null)
        {
            _playerRecord.chidrenMap.TryGetValue(childId, out child);
        }
        return child;
    }

    /// <summary>
    /// The count of an item the player holds; 0 for an item not in propsMap.
    /// </summary>
    public int func_GetPropsNumber_hx(string propsId)
    {
        int number = 0;
        if (_playerRecord != null && _playerRecord.propsMap != null && propsId != null)
        {
            _playerRecord.propsMap.TryGetValue(propsId, out number);
        }
        return number;
    }

    public class_Record_UnionMember_Detail_hx func_FindUnionMemberDetailData_hx(string uid)
    {
        if (unionMemberDetailData == null)
        {
            return null;
        }
        for (int i = 0; i < unionMemberDetailData.Count; i++)
        {
            if (unionMemberDetailData[i] != null && unionMemberDetailData[i].uid == uid)
            {
                return unionMemberDetailData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The first-charge reward: Complete once the player has paid and not yet taken it.
    /// </summary>
    public TaskStatus func_CheckFirstPayFuliAvailable_hx()
    {
        if (_playerRecord == null || _playerRecord.VipMap == null)
        {
            return TaskStatus.InProgress;
        }
        return (TaskStatus)_playerRecord.VipMap.firstPay;
    }

    /// <summary>
    /// True while some VIP level up to the player's own has a welfare reward not yet taken.
    /// </summary>
    public bool func_CheckAnyVipFuliAvailable_hx()
    {
        if (_playerRecord == null || _playerRecord.VipMap == null)
        {
            return false;
        }
        for (int level = 1; level <= _playerRecord.vipLevel; level++)
        {
            if (_playerRecord.VipMap.reward == null || !_playerRecord.VipMap.reward.Contains(level))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Writers
    /// <summary>
    /// Takes the server's item counts (totals, not gains) into propsMap.
    /// </summary>
    public void func_SetProps_hx(Dictionary<string, int> props)
    {
        if (props == null || _playerRecord == null)
        {
            return;
        }
        foreach (var kv in props)
        {
            func_SetProps_hx(kv.Key, kv.Value);
        }
    }

    public void func_SetProps_hx(string propsId, int number)
    {
        if (_playerRecord == null)
        {
            return;
        }
        if (_playerRecord.propsMap == null)
        {
            _playerRecord.propsMap = new Dictionary<string, int>();
        }
        _playerRecord.propsMap[propsId] = number;
    }

    /// <summary>
    /// Takes the server's resource totals (gold, copper, food, soldier, guanzhiExp ...) into the
    /// player record fields of the same names.
    /// </summary>
    public void func_SetRes_hx(Dictionary<string, long> resource)
    {
        func_SetPlayerRec_hx(resource);
    }

    /// <summary>
    /// Sets player record fields by name, e.g. {"gold": 100} sets rec.gold to 100.
    /// </summary>
    public void func_SetPlayerRec_hx(Dictionary<string, long> values)
    {
        if (_playerRecord == null)
        {
            return;
        }
        SetRecFeild(_playerRecord, values);
    }

    /// <summary>
    /// Sets the fields of a record by their JSON names from the server's values (a child's "mode"
    /// is its childMode); names the record has no field for are left out.
    /// </summary>
    public void SetRecFeild(object record, Dictionary<string, long> values)
    {
        if (record == null || values == null)
        {
            return;
        }
        Type type = record.GetType();
        foreach (var kv in values)
        {
            FieldInfo field = FindJsonField(type, kv.Key);
            if (field == null)
            {
                continue;
            }
            Type fieldType = field.FieldType;
            if (fieldType.IsEnum)
            {
                field.SetValue(record, Enum.ToObject(fieldType, kv.Value));
            }
            else if (fieldType == typeof(string))
            {
                field.SetValue(record, kv.Value.ToString());
            }
            else
            {
                field.SetValue(record, Convert.ChangeType(kv.Value, fieldType));
            }
        }
    }

    private static FieldInfo FindJsonField(Type type, string jsonName)
    {
        FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; i < fields.Length; i++)
        {
            JsonPropertyAttribute attr = (JsonPropertyAttribute)Attribute.GetCustomAttribute(fields[i], typeof(JsonPropertyAttribute));
            string name = (attr != null && attr.PropertyName != null) ? attr.PropertyName : fields[i].Name;
            if (name == jsonName)
            {
                return fields[i];
            }
        }
        return null;
    }
    #endregion
}
