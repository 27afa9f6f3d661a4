/*
 * Battle panel for the event: shows the boss's HP, the selected weapon and two rankings, and sends
 * attacks. Init caches the event's config entry, which RefreshWeapon, RefreshHP and PrepareAnim
 * all read. An attack goes from OnClick_Attack to SendRequest, then on success to DoAttack.
 * DoAttack fills the damage and the report, updates the rankings, and either fires the animator's
 * attack trigger or, without an animator, goes straight to AnimEnd. AnimEnd reloads records,
 * redraws HP and weapon, and shows the button and report again.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRBattleVC : M4uContextMonoBehaviour
{
	public ItemVC currentWeaponItem;

	public TextSlider slider;

	public GameObject attackButton;

	public Animator animator;

	public RewardRiser rewardRiser;
	public XGSRBattle_ReportVC report;

	class_Config_XGSR_Main_hx.class_Entry_hx cfg;


	public void RefreshWeapon()
	{
		// If the stored weapon slot is empty, another is chosen. If that one is also empty, the
		// bag holds no weapons and the item view is cleared.
		int idx = RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex;
		if( RecordManager.Inst.currentXGSRPersonalData.weapon_bag[idx] <= 0 )
		{
			idx = AutoChooseWeapon();
		}

		if( RecordManager.Inst.currentXGSRPersonalData.weapon_bag[idx] <= 0 )
		{
			currentWeaponItem.SetData( string.Empty, 0 );
		}
		else
		{
			currentWeaponItem.SetData( new ThingGroup( cfg.weaponIds[idx], 1L ) );
		}
	}

	/// <summary>
	/// Returns the last index with a positive count, or 0 when none has one, and saves it as the
	/// current weapon. For counts 2, 0, 3 it picks index 2.
	/// </summary>
	int AutoChooseWeapon()
	{
		int idx = 0;
		for( int i = 0; i < cfg.weaponIds.Count; ++i )
		{
			if( RecordManager.Inst.currentXGSRPersonalData.weapon_bag[i] > 0 )
			{
				idx = i;
			}
		}

		RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex = idx;
		return idx;
	}

	public void OnClick_ChooseWeapon()
	{
		CommonFunctions.Show( MonoSingleton<XGSRHelper>.instance.currentXgsrUIRoot.weapon );
	}

	public void OnClick_Attack()
	{
		if( RecordManager.Inst.currentXGSREvent.is_open == false )
		{
			MessageVC.Show( "活动已经结束了" );
			return;
		}

		int idx = RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex;
		// A negative index or an empty slot means there is nothing to send, so the click is
		// ignored.
		if( idx < 0 || RecordManager.Inst.currentXGSRPersonalData.weapon_bag[idx] <= 0 )
		{
			return;
		}

		SendRequest();

		// Hidden right after sending so the player cannot send again before the reply arrives. The
		// failure branch shows it again.
		CommonFunctions.Hide( attackButton );
	}

	void SendRequest()
	{
		XGSRHandler.PostBody.Extension extension = new XGSRHandler.PostBody.Extension();
		extension.key = RecordManager.Inst.currentEventId;
		extension.index = RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex;

		XGSRHandler handler = new XGSRHandler( XGSRHandler.Module.attack, extension, delegate ( bool success, object retBody )
		{
			if( success == true )
			{
				DoAttack( retBody as XGSRHandler.RetBody_Attack );
			}
			else
			{
				CommonFunctions.Show( attackButton );
			}
		} );
		handler.func_Send_hx();
	}


	void DoAttack( XGSRHandler.RetBody_Attack attackResult )
	{
		PrepareAnim( attackResult );

		SetRankData( attackResult.rank );

		if( animator != null )
		{
			animator.SetTrigger( "attack" );
		}
		else
		{
			if( rewardRiser != null )
			{
				rewardRiser.Rise();
			}
			AnimEnd();
		}
	}

	void PrepareAnim( XGSRHandler.RetBody_Attack attackResult )
	{
		rewardRiser.ClearItems();

		// The weapon's damage is added to the riser negated, so a weapon doing 50 shows as -50.
		int damage = cfg.weaponCfgs[RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex].damage * -1;
		rewardRiser.AddThing( string.Empty, damage );

		report.SetData( attackResult );
	}


	public void Init()
	{
		cfg = ConfigManager.Inst.config_xgsr_main.Find( RecordManager.Inst.currentXGSREvent.event_template_id );
		RefreshHP();
		RefreshWeapon();
	}

	void OnEnable()
	{
		RefreshHP();
		RefreshWeapon();

		CommonFunctions.Hide( report );

		CommonFunctions.Show( attackButton );

		// Fetched on each enable. PlayAudio and OnDisable use this cached value.
		audioSource = GetComponent<AudioSource>();
		if( audioSource != null && welcomeAudio != null )
		{
			audioSource.PlayOneShot( welcomeAudio );
		}
	}

	void OnDisable()
	{
		if( audioSource != null )
		{
			audioSource.Stop();
		}
	}

	AudioSource audioSource;
	public AudioClip welcomeAudio;
	/// <summary>
	/// Stops anything already playing before the new clip starts. A null clip just silences the
	/// source.
	/// </summary>
	public void PlayAudio( AudioClip _ac )
	{
		if( audioSource != null )
		{
			audioSource.Stop();

			if( _ac != null )
			{
				audioSource.PlayOneShot( _ac );
			}
		}
	}


	void RefreshHP()
	{
		if( slider != null )
		{
			slider.maxValue = cfg.boss_hp;
			slider.Value = RecordManager.Inst.currentXGSREvent.boss_hp;
		}
	}


	void AnimEnd()
	{
		// Records are reloaded before redrawing so that HP and weapon counts reflect the attack.
		RecordManager.Inst.func_UpdateRecord_hx();
		RefreshHP();
		RefreshWeapon();

		CommonFunctions.Show( attackButton );

		CommonFunctions.Show( report );
	}


	public UIItemAlloter pRankAlloter;
	public RankEntryVC myPRank;
	public UIItemAlloter uRankAlloter;
	public RankEntryVC myURank;

	public void SetRankData( CheckBananaHandler.XGSRRankInfo _data )
	{
		SetRankDataToUI( _data.pranking, pRankAlloter );
		SetRankDataToUI( _data.uranking, uRankAlloter );

		// The own-rank rows take element 0 and element 1 of my_prank and my_urank, so both arrays
		// need at least two items.
		myPRank.SetData( _data.my_prank[0], RecordManager.rec.recordName, RecordManager.rec.uid, _data.my_prank[1] );
		myPRank.entityType = RankEntryVC.EEntityType.Person;

		myURank.SetData( _data.my_urank[0], _data.union_name, RecordManager.rec.LMMap.id.ToString(), _data.my_urank[1] );
		myURank.entityType = RankEntryVC.EEntityType.Union;
	}

	void SetRankDataToUI( RankHandler.RetBody_Get.RankEntry[] _data, UIItemAlloter _alloter )
	{
		// Clears the old rows and makes one row per entry. An empty array leaves the list empty.
		_alloter.ResetAllItems();
		for( int i = 0; i < _data.Length; ++i )
		{
			RankEntryVC entryVC = _alloter.MakeNewItemAndGetComponent<RankEntryVC>();
			entryVC.SetData( _data[i] );
		}
	}
}
