// Stand-in for ToolGood.Words' IllegalWordsSearchResult: the keyword a search found.
namespace ToolGood.Words
{
    public class IllegalWordsSearchResult
    {
        internal IllegalWordsSearchResult(string keyword)
        {
            Keyword = keyword;
        }

        /// <summary>The keyword found, as given to SetKeywords; null when the text holds none.</summary>
        public string Keyword { get; private set; }
    }
}
