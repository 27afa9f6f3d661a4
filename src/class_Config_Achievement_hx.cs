using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Achievements: rows of one statistics type are the steps of one group, numbered by num from 0;
/// condition is the task condition ("value" or "key:value").
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_Achievement_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int type;
        public int num;
        public string name;
        public string condition;
        public List<ThingGroup> rewards = new List<ThingGroup>();

        private Task _task = null;
        /// <summary>
        /// The task of this step, made on first use (it reads the task index table).
        /// </summary>
        public Task task
        {
            get
            {
                if (_task == null)
                {
                    _task = new Task();
                    _task.SetData(TaskType.Achievement, type, condition);
                }
                return _task;
            }
        }

        /// <summary>
        /// RewardReceived for the steps before the group's claimed count; for the current step
        /// Complete once its task is done; InProgress otherwise.
        /// </summary>
        public TaskStatus GetStatus()
        {
            int idx = ConfigManager.Inst.config_TaskIdxTable.FindIndex(TaskType.Achievement, type);
            int claimed = RecordManager.rec.taskMap.SnCountReward[idx];
            if (num < claimed)
            {
                return TaskStatus.RewardReceived;
            }
            if (num == claimed && task.IsDone())
            {
                return TaskStatus.Complete;
            }
            return TaskStatus.InProgress;
        }
    }

    public class_Entry_hx[] array;

    public class_Entry_hx Find(int type, int num)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].type == type && array[i].num == num)
                return array[i];
        }
        return null;
    }

    /// <summary>
    /// The steps of one group, in table order.
    /// </summary>
    public List<class_Entry_hx> FindAcvByType(int type)
    {
        List<class_Entry_hx> list = new List<class_Entry_hx>();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].type == type)
                list.Add(array[i]);
        }
        return list;
    }
}
