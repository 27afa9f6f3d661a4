using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// The game's text table: key to display text, read once from the config bundle (table "TextRes",
/// {"array": [{"key": ..., "value": ...}]}).
/// </summary>
[Hotfix]
public static class TextRes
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

    private static Dictionary<string, string> texts = null;

    /// <summary>
    /// An unknown key gives an empty string.
    /// </summary>
    public static string Get(string key)
    {
        return Get(key, string.Empty);
    }

    /// <summary>
    /// An unknown key gives the fallback.
    /// </summary>
    public static string Get(string key, string fallback)
    {
        if (texts == null)
        {
            Load();
        }
        string text;
        if (key != null && texts.TryGetValue(key, out text))
        {
            return text;
        }
        return fallback;
    }

    private static void Load()
    {
        texts = new Dictionary<string, string>();
        TextAsset asset = AssetBundles.AssetBundleManager.LoadAssetSync(ConfigManager.CONFIG_BUNDLE, "TextRes") as TextAsset;
        if (asset == null)
        {
            Debug.LogError("TextRes: the text table is missing from the config bundle");
            return;
        }
        Table table = JsonUtility.FromJson<Table>(asset.text);
        for (int i = 0; table != null && table.array != null && i < table.array.Length; i++)
        {
            texts[table.array[i].key] = table.array[i].value;
        }
    }
}
