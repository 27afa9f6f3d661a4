using M4u;
using XLua;

/// <summary>
/// Context of one book card of a hero (UnlockHeroVC): the book's name, quality and type from the
/// book table, and the hero it belongs to.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BookVM : M4uContext
{
	M4uProperty<string> heroId = new M4uProperty<string>();
	public string HeroId { get { return heroId.Value; } set { heroId.Value = value; } }

	M4uProperty<string> bookId = new M4uProperty<string>();
	public string BookId { get { return bookId.Value; } set { bookId.Value = value; } }

	M4uProperty<string> bookName = new M4uProperty<string>();
	public string BookName { get { return bookName.Value; } set { bookName.Value = value; } }

	M4uProperty<int> quality = new M4uProperty<int>();
	public int Quality { get { return quality.Value; } set { quality.Value = value; } }

	M4uProperty<int> bookType = new M4uProperty<int>();
	public int BookType { get { return bookType.Value; } set { bookType.Value = value; } }

	public void SetData(string _heroId, string _bookId)
	{
		HeroId = _heroId;
		BookId = _bookId;
		Config_HeroBookEntry cfg = ConfigManager.Inst.FindBook(_bookId);
		BookName = cfg.book_name;
		Quality = cfg.quality;
		BookType = cfg.book_type;
	}
}
