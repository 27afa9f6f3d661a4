/*
 * Hero row whose func_Parse splits the comma-separated book list and sums the books' quality into
 * initialTotalTalent. Its sprite properties build a PathDef path and load it on each read.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_HeroEntry
{
	public string member_id;
	public string member_name;
	/// <summary>
	/// Filled only by serialization; other code reads the split member_book_list.
	/// </summary>
	[SerializeField]
	private string member_book;
	public string member_specialty;
	public string member_draw;

    public Sprite drawTexture { get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath( PathDef.heroDrawPath, member_draw)); } }
    public string member_icon;
    public Sprite iconTexture {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroIconPath, member_icon));
        }
    }
    public string atk_speak;
	public string crit_speak;
	public string Gethit_speak;
	public string member_sound;
	public string start_speak;
	public int hero_type;
	public string speaking;
	public string introduce;
	public string halo;
    public string personal;

    public string[] member_book_list;
	public int initialTotalTalent;

	/// <summary>
	/// ConfigManager's book table must be ready first, since each listed id is looked up there;
	/// books "b1,b2" with qualities 3 and 2 give 5.
	/// </summary>
	public void func_Parse()
	{
		if (member_book != null) {
			member_book_list = member_book.Split (',');
		}
		// Reset first, so parsing the same row twice does not double the total.
		initialTotalTalent = 0;
		for (int i = 0; member_book_list != null && i < member_book_list.Length; i++)
		{
			Config_HeroBookEntry entry = ConfigManager.Inst.FindBook(member_book_list[i]);
			initialTotalTalent += entry.quality;
		}
	}
}
