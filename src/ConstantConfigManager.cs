using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using XLua;

/// <summary>
/// Constant game settings (refresh intervals, item ids, counts, time windows), read once from the
/// config bundle (table "ConstantConfig", {"array": [{"key": ..., "value": ...}]}; values are text).
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ConstantConfigManager
{
    [Serializable]
    public class Entry
    {
        public string key;
        public string value;
    }

    [Serializable]
    public class Table
    {
        public Entry[] array;
    }

    private static ConstantConfigManager _sInst = null;

    public static ConstantConfigManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new ConstantConfigManager();
                _sInst.Load();
            }
            return _sInst;
        }
    }

    private Dictionary<string, string> values = new Dictionary<string, string>();

    /// <summary>
    /// Seconds a feast lasts after it opens.
    /// </summary>
    public long partyDuration
    {
        get { return GetValue<long>("DF_PARTY_DURATION"); }
    }

    /// <summary>
    /// Seconds between two automatic refreshes of the feast store.
    /// </summary>
    public long partyStoreAutoRefreshInterval
    {
        get { return GetValue<long>("DF_PARTY_STORE_REFRESH"); }
    }

    /// <summary>
    /// T is int, long, string or List&lt;string&gt; (a comma-separated value). An unknown key is logged
    /// and gives default(T).
    /// </summary>
    public T GetValue<T>(string key)
    {
        string text;
        if (!values.TryGetValue(key, out text))
        {
            Debug.LogError("ConstantConfigManager: no value for " + key);
            return default(T);
        }
        if (typeof(T) == typeof(List<string>))
        {
            return (T)(object)new List<string>(text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads a daily time window written "HH:mm-HH:mm" as seconds since midnight, e.g. "12:00-14:00"
    /// gives 43200 and 50400.
    /// </summary>
    public void Load2TimeStamps(string key, out long start, out long end)
    {
        string[] parts = GetValue<string>(key).Split('-');
        start = (long)TimeSpan.Parse(parts[0].Trim(), CultureInfo.InvariantCulture).TotalSeconds;
        end = (long)TimeSpan.Parse(parts[1].Trim(), CultureInfo.InvariantCulture).TotalSeconds;
    }

    private void Load()
    {
        TextAsset asset = AssetBundles.AssetBundleManager.LoadAssetSync(ConfigManager.CONFIG_BUNDLE, "ConstantConfig") as TextAsset;
        if (asset == null)
        {
            Debug.LogError("ConstantConfigManager: the constant table is missing from the config bundle");
            return;
        }
        Table table = JsonUtility.FromJson<Table>(asset.text);
        for (int i = 0; table != null && table.array != null && i < table.array.Length; i++)
        {
            values[table.array[i].key] = table.array[i].value;
        }
    }
}
