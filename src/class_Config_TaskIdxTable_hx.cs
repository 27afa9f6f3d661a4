using System;
using XLua;

/// <summary>
/// Where each task statistic is kept: rows of (task type, statistics type) → index into the
/// matching list of rec.taskMap (ManTaskData, DayCountMap.data, SnCountData / SnCountReward).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_TaskIdxTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public TaskType taskType;
        public int statType;
        public int index;
    }

    public class_Entry_hx[] array;

    /// <summary>
    /// -1 when the statistic is not kept for that task type.
    /// </summary>
    public int FindIndex(TaskType taskType, int statType)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].taskType == taskType && array[i].statType == statType)
                return array[i].index;
        }
        return -1;
    }
}
