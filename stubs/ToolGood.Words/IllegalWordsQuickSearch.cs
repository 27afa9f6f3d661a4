// Stand-in for ToolGood.Words' IllegalWordsQuickSearch: finds and masks banned keywords in a text (trie, case-insensitive).
using System.Collections.Generic;

namespace ToolGood.Words
{
    public class IllegalWordsQuickSearch
    {
        private sealed class Node
        {
            public readonly Dictionary<char, Node> next = new Dictionary<char, Node>();
            public string keyword;
        }

        private readonly int jumpLength;
        private Node root = new Node();

        /// <param name="jumpLength">How many spaces or punctuation marks may stand between two
        /// characters of a keyword and still let it match ("b a d" for "bad" with 1).</param>
        public IllegalWordsQuickSearch(int jumpLength)
        {
            this.jumpLength = jumpLength;
        }

        /// <summary>Replaces the keyword list.</summary>
        public void SetKeywords(ICollection<string> keywords)
        {
            Node newRoot = new Node();
            foreach (string word in keywords)
            {
                Node node = newRoot;
                foreach (char c in word)
                {
                    char key = char.ToLowerInvariant(c);
                    if (!node.next.TryGetValue(key, out Node child))
                    {
                        child = new Node();
                        node.next.Add(key, child);
                    }
                    node = child;
                }
                if (node != newRoot)
                    node.keyword = word;
            }
            root = newRoot;
        }

        /// <summary>The first keyword in the text (earliest start, longest there); Keyword null when none.</summary>
        public IllegalWordsSearchResult FindFirst(string text)
        {
            for (int start = 0; start < text.Length; start++)
            {
                if (MatchAt(text, start, out _, out string keyword))
                    return new IllegalWordsSearchResult(keyword);
            }
            return new IllegalWordsSearchResult(null);
        }

        /// <summary>The text with every character of each keyword found (and anything jumped inside it) replaced.</summary>
        public string Replace(string text, char replaceChar = '*')
        {
            char[] chars = text.ToCharArray();
            int start = 0;
            while (start < chars.Length)
            {
                if (MatchAt(text, start, out int end, out _))
                {
                    for (int i = start; i <= end; i++)
                        chars[i] = replaceChar;
                    start = end + 1;
                }
                else
                {
                    start++;
                }
            }
            return new string(chars);
        }

        // The longest keyword that starts at text[start]; end is the index of its last character.
        private bool MatchAt(string text, int start, out int end, out string keyword)
        {
            end = -1;
            keyword = null;
            Node node = root;
            int jumped = 0;
            for (int i = start; i < text.Length; i++)
            {
                if (node.next.TryGetValue(char.ToLowerInvariant(text[i]), out Node child))
                {
                    node = child;
                    jumped = 0;
                    if (node.keyword != null)
                    {
                        end = i;
                        keyword = node.keyword;
                    }
                }
                else if (node != root && jumped < jumpLength && !char.IsLetterOrDigit(text[i]))
                {
                    jumped++;
                }
                else
                {
                    break;
                }
            }
            return keyword != null;
        }
    }
}
