using XLua;

/// <summary>
/// Holds the lock states stored in wife records (islock): 1 = unlocked, as WifeListVC and
/// WifeSkillVC read it.
/// </summary>
[Hotfix]
public class Wife
{
    public enum IsLock
    {
        Lock = 0,
        unLock = 1,
    }
}
