using System;
using XLua;

/// <summary>
/// Daily tasks: statistics type and condition of each.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_DailyList_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int id;
        public int type;
        public string condition;

        private Task _task = null;
        /// <summary>
        /// The task of this row, made on first use (it reads the task index table).
        /// </summary>
        public Task task
        {
            get
            {
                if (_task == null)
                {
                    _task = new Task();
                    _task.SetData(TaskType.Daily, type, condition);
                }
                return _task;
            }
        }

        /// <summary>
        /// RewardReceived once taken today (rec.taskMap.DayCountMap.reward), Complete when the
        /// task is done, InProgress otherwise.
        /// </summary>
        public TaskStatus GetTaskStatus()
        {
            if (RecordManager.rec.taskMap.DayCountMap.reward.Contains(id))
            {
                return TaskStatus.RewardReceived;
            }
            return task.IsDone() ? TaskStatus.Complete : TaskStatus.InProgress;
        }
    }

    public class_Entry_hx[] array;
}
