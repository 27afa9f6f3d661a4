/*
 * Tracks one task's progress against a target parsed from a condition string. SetData stores the
 * task and statistic types, parses the condition and, except for Active tasks, looks up an index
 * into the record's counters. progress reads live record data, checking statistic types 40, 54, 55
 * and 57 before the task type. complete and IsDone compare progress with the target.
 */
using System;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class Task
{
    private int stasticsIdx = -1;
    private TaskType taskType;
    private int stasticsType;
    private string conditionKey;
    private bool isConditionKeyNumeric;
    private string conditionKey_String;
    private int conditionKey_Int;
    private long conditionValue;

    public float complete
    {
        // Uses double division, so a target of 0 yields infinity or NaN instead of an exception.
        get { return (float)(progress / (double)conditionValue); }
    }
    public long progress
    {
        get
        {
            //武将统计在这里
            if (stasticsType == 40)
            {
                // A numeric key counts heroes at or above that level. A text key returns that
                // hero's level, or 0 if no record is found.
                if (isConditionKeyNumeric)
                {
                    return CountHeroByLevel(conditionKey_Int);
                }
                return RecordManager.Inst.func_FindHeroRecord_hx(conditionKey_String)?.level ?? 0;
            }
            else if (stasticsType == 54)
            {
                return CountHeroByLevelLimit(conditionKey_Int);
            }
            else if (stasticsType == 55)
            {
                return RecordManager.rec.LMMap.id > 0 ? 1 : 0;
            }
            else if (stasticsType == 57)
            {
                if (RecordManager.Inst.unionBaseData != null)
                {
                    return RecordManager.Inst.unionBaseData.level;
                }
                return 0;
            }
            else if (taskType == TaskType.Main)
            {
                // Main, Daily and Achievement read by stasticsIdx, so SetData must have run first.
                return RecordManager.rec.taskMap.ManTaskData[stasticsIdx];
            }
            else if (taskType == TaskType.Daily)
            {
                return RecordManager.rec.taskMap.DayCountMap.data[stasticsIdx];
            }
            else if (taskType == TaskType.Achievement)
            {
                return RecordManager.rec.taskMap.SnCountData[stasticsIdx];
            }
            else if (taskType == TaskType.Active)
            {
                long value = 0;
                // TryGetValue leaves value at 0 when the statistic type has no entry.
                RecordManager.rec.activityMap.tasksn.TryGetValue(stasticsType.ToString(), out value);
                return value;
            }

            return 0;
        }
    }

    private int CountHeroByLevel(int level)
    {
        int count = 0;
        foreach (var kv in RecordManager.rec.heroMap)
        {
            if (kv.Value.level >= level)
            {
                ++count;
            }
        }
        return count;
    }

    private int CountHeroByLevelLimit(int jw)
    {
        int count = 0;
        foreach (var kv in RecordManager.rec.heroMap)
        {
            if (kv.Value.levelLimit >= jw)
            {
                ++count;
            }
        }
        return count;
    }


    private int CountUnionStoreUseTime()
    {
        int count = 0;
        foreach (var kv in RecordManager.rec.LMMap.store)
        {
            count += kv.Value;
        }
        return count;
    }

    public long ConditionValue
    {
        get
        {
            return conditionValue;
        }
    }

    public void SetData(TaskType _taskType, int _stasticsType, string _condition)
    {
        taskType = _taskType;
        stasticsType = _stasticsType;
        ParseCondition(_condition);
        // Active tasks skip the lookup and keep the previous stasticsIdx, which is -1 on a new
        // object.
        if (taskType != TaskType.Active)
            stasticsIdx = ConfigManager.Inst.config_TaskIdxTable.FindIndex(taskType, stasticsType);
    }

    public bool IsDone()
    {
        return progress >= ConditionValue;
    }

    private void ParseCondition(string _condition)
    {
        // Only the first two parts of the ':' split are used, and Convert.ToInt64 throws on a
        // non-numeric value.
        string[] tmp = _condition.Split(':');
        if (tmp.Length == 1)
        {
            conditionKey_String = string.Empty;
            conditionKey_Int = 0;
            conditionValue = Convert.ToInt64(tmp[0]);
        }
        else
        {
            conditionValue = Convert.ToInt64(tmp[1]);
            isConditionKeyNumeric = true;
            conditionKey_String = tmp[0];
            long value2 = 0;
            try
            {
                value2 = Convert.ToInt32(conditionKey_String);
            }
            catch
            {
                isConditionKeyNumeric = false;
            }
            // With a numeric key the two parts swap roles: "30:5" gives conditionKey_Int 5 and
            // conditionValue 30. A key such as "abc:20" stays text, with conditionValue 20.
            if (isConditionKeyNumeric)
            {
                conditionKey_Int = (int)conditionValue;
                conditionValue = value2;
            }
        }
    }

}
