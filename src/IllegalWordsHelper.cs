/*
 * Loads the illegal-word list from the config bundle, then reports whether text contains any
 * listed word or returns the text with matches masked by '*'. Init must run first to fill the
 * search.
 */
using ToolGood.Words;
using UnityEngine;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class IllegalWordsHelper : MonoSingleton<IllegalWordsHelper>
{
    private IllegalWordsQuickSearch iWords = new IllegalWordsQuickSearch(1);
    public string[] keyWords;

    public void Init()
    {
        TextAsset textAsset = AssetBundles.AssetBundleManager.LoadAssetSync(ConfigManager.CONFIG_BUNDLE, "illegalWords") as TextAsset;
        // Splitting on both line endings and dropping empty entries keeps blank lines out of the
        // keyword set.
        keyWords = textAsset.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        iWords.SetKeywords(keyWords);

        Debug.LogFormat("IllegalWordsHelper init {0} words", keyWords.Length);
    }

    public bool CheckIllegalWords(string _text)
    {
        // FindFirst leaves Keyword empty when nothing matches, which is what the check below
        // tests.
        IllegalWordsSearchResult iwResult = iWords.FindFirst(_text);
        if(string.IsNullOrEmpty(iwResult.Keyword))
        {
            return false;
        }
        return true;
    }

    public string ReplaceIllegalWords(string _text)
    {
        return iWords.Replace(_text, '*');
    }
}
