using M4u;
using XLua;

/// <summary>
/// Heroes screen (prefab Heroes), shown by GSHerores: one card per hero of the player; a card
/// opens that hero's books and skills.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class HeroVC : M4uContextMonoBehaviour
{
	// one card per hero; its M4uContextRoot holds a HeroVM
	public UIItemAlloter heroAlloter;

	public UnlockHeroVC heroDetail;

	public SkillCardVC debateCard;

	public SkillCardVC learnCard;

	void OnEnable()
	{
		heroAlloter.ResetAllItems();
		foreach (string heroId in RecordManager.rec.heroMap.Keys)
		{
			M4uContextRoot root = heroAlloter.MakeNewItemAndGetComponent<M4uContextRoot>();
			// Pooled cards keep their view model, which is only created the first time.
			if (root.Context == null)
			{
				root.Context = new HeroVM();
			}
			((HeroVM)root.Context).SetData(heroId);
		}
	}

	public void OnClick_Hero(M4uContextRoot cr)
	{
		string heroId = ((HeroVM)cr.Context).heroId;
		heroDetail.SetData(heroId);
		debateCard.Init(heroId, HeroSkillType.debate);
		learnCard.Init(heroId, HeroSkillType.learn);
	}
}
