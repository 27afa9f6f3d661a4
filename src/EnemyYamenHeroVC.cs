using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// One enemy hero slot of the yamen battle screen; the slot's button calls
/// YamenBattleVC.OnClick_EanemyHero with its index.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class EnemyYamenHeroVC : M4uContextMonoBehaviour
{
	// 受击特效
	public GameObject hitVFX;

	public YamenHeroVM YamenHero { get; set; }

	bool inited;

	private void TryInit()
	{
		if (!inited)
		{
			inited = true;
			YamenHero = new YamenHeroVM();
		}
	}

	private void Awake()
	{
		this.TryInit();
	}

	private void OnEnable()
	{
		hitVFX.SetActive(false);
	}

	public void SetData(string _heroId, class_Record_YamenMap_hx.class_YamenHero_hx _rec)
	{
		this.TryInit();
		this.YamenHero.SetData(_heroId, _rec);
	}

	public void SetData(string _heroId, class_Record_gvgYamenMap_hx.class_YamenHero_hx _rec)
	{
		this.TryInit();
		this.YamenHero.SetData(_heroId, _rec);
	}

	/// <summary>
	/// Restarts the hit effect, so a second hit replays it from the start.
	/// </summary>
	public void ShowHitVFX()
	{
		hitVFX.SetActive(false);
		hitVFX.SetActive(true);
	}
}
