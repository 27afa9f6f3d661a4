using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Task statistics of the player record (rec.taskMap). The lists are indexed by the statistics
/// index of config_TaskIdxTable.FindIndex.
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_TaskMap_hx
{
    [Hotfix]
    [Serializable]
    public class class_DayCountMap_hx
    {
        /// <summary>
        /// Ids of the liveness rewards already taken today.
        /// </summary>
        public List<int> active = new List<int>();
        /// <summary>
        /// Liveness points of the day.
        /// </summary>
        public long point;
        /// <summary>
        /// Daily statistics.
        /// </summary>
        public List<long> data = new List<long>();
        /// <summary>
        /// Ids of the daily tasks whose reward was taken today.
        /// </summary>
        public List<int> reward = new List<int>();
    }

    public class_DayCountMap_hx DayCountMap = new class_DayCountMap_hx();
    /// <summary>
    /// Main-task statistics.
    /// </summary>
    public List<long> ManTaskData = new List<long>();
    /// <summary>
    /// Achievement statistics.
    /// </summary>
    public List<int> SnCountData = new List<int>();
    /// <summary>
    /// Per achievement group: the number of rewards already taken.
    /// </summary>
    public List<int> SnCountReward = new List<int>();
}
