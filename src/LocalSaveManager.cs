using UnityEngine;
using XLua;

/// <summary>
/// Settings kept on the device (PlayerPrefs). Each setter saves at once.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LocalSaveManager
{
    public static readonly string AUTO_RELIEVE_VALUE = "AutoRelieveValue";
    public static readonly string AUTO_RELIEVE_COPPER = "AutoRelieveCopper";
    public static readonly string AUTO_RELIEVE_FOOD = "AutoRelieveFood";

    private static readonly string UNLOCK_WIFE = "UnlockWife";
    private static readonly string LAST_DEFENSE_MSG_TIME = "LastDefenseMsgTime";

    private static LocalSaveManager _sInst = null;

    public static LocalSaveManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new LocalSaveManager();
            }
            return _sInst;
        }
    }

    public int GetInt(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stored as 1 or 0.
    /// </summary>
    public bool GetBool(string key, bool def)
    {
        return PlayerPrefs.GetInt(key, def ? 1 : 0) != 0;
    }

    public void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    /// <summary>
    /// Id of the wife unlocked most recently.
    /// </summary>
    public string unlockWife
    {
        get { return PlayerPrefs.GetString(UNLOCK_WIFE, string.Empty); }
        set
        {
            PlayerPrefs.SetString(UNLOCK_WIFE, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Time of the newest yamen defense message already seen. PlayerPrefs holds no long, so it is
    /// kept as text.
    /// </summary>
    public long lastDefenseMsgTime
    {
        get
        {
            long time;
            long.TryParse(PlayerPrefs.GetString(LAST_DEFENSE_MSG_TIME, "0"), out time);
            return time;
        }
        set
        {
            PlayerPrefs.SetString(LAST_DEFENSE_MSG_TIME, value.ToString());
            PlayerPrefs.Save();
        }
    }
}
