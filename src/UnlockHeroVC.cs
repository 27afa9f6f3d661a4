/*
 * Shows one hero and one card for each entry in that hero's book list. SetData activates the panel
 * first, which runs Awake on first use, so the hero model exists before it is filled.
 */
using System;
using M4u;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

public class UnlockHeroVC : M4uContextMonoBehaviour
{
    public HeroVM Hero { get; set; }

    public UIItemAlloter bookCardAlloter;

    string heroId;

    void Awake()
    {
        Hero = new HeroVM();
    }

    public void SetData(string _heroId)
    {
        gameObject.SetActive(true);

        heroId = _heroId;
        Hero.SetData(_heroId);

        SetBooksData();
    }

    public void SetBooksData()
    {
        // Cards go back to the allotter first. Reused cards keep their book model; a new one is
        // made only when a card has none.
        bookCardAlloter.ResetAllItems();

        var hero = ConfigManager.Inst.FindHero(heroId);
        var books = hero.member_book_list;
        for (int i = 0; i < books.Length; ++i)
        {
            var obj = bookCardAlloter.MakeNewItem();
            var root = obj.GetComponent<M4uContextRoot>();
            if (root.Context == null)
            {
                root.Context = new BookVM();
            }
            var bookVM = (BookVM) root.Context;
            bookVM.SetData(heroId, books[i]);
        }
    }
}
