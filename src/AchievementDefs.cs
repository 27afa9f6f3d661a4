using System; using System.Collections.Generic;public enum AchievementStatus {     InProgress = 0,     Complete = 1,     RewardReceived = 2,     Disable = 3,     WaitProgress = 4,  }
