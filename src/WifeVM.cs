/*
 * View model for one wife, built from her static config entry and her saved record. The
 * constructor subscribes OnChange to the record manager's change event. SetData stores the id and
 * calls OnChange, which reloads both the config and the record and copies their fields into the
 * bound properties. Config fields and record fields are filled in separate blocks. A wife with a
 * config but no record still gets her name, art, sound, text and unlock hint, while children,
 * attraction, experience and intimacy keep their old values. MakeUnlockDesc turns the config's
 * unlock method into a short text.
 */
using System;
using UnityEngine;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class WifeVM : M4uContext
{
	/// <summary>
	/// Both are replaced on every OnChange and are null when their lookups find nothing.
	/// </summary>
	public class_Config_WifeTable_hx.class_Entry_hx cfg;
	public class_Record_Wife_hx rec;

	public M4uProperty<string> name = new M4uProperty<string>();
	public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }
	public M4uProperty<int> childrenNumber = new M4uProperty<int>();
	public int ChildrenNumber
    {
        get { return childrenNumber.Value; }
        set { childrenNumber.Value = value; }
    }
	public M4uProperty<int> attraction = new M4uProperty<int>();
	public int Attraction
    {
        get { return attraction.Value; }
        set { attraction.Value = value; }
    }
	public M4uProperty<int> exp = new M4uProperty<int>();
	public int Exp
    {
        get { return exp.Value; }
        set { exp.Value = value; }
    }
	public M4uProperty<int> intymacy = new M4uProperty<int>();
	public int Intymacy
    {
        get { return intymacy.Value; }
        set { intymacy.Value = value; }
    }

	public M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    public Sprite IconTexture
    {
        get { return iconTexture.Value; }
        set { iconTexture.Value = value; }
    }

	public M4uProperty<Sprite> sexDrawTexture = new M4uProperty<Sprite>();
    public Sprite SexDrawTexture
    {
        get { return sexDrawTexture.Value; }
        set { sexDrawTexture.Value = value; }
    }

	public M4uProperty<Sprite> bgTexture = new M4uProperty<Sprite>();
    public Sprite BgTexture
    {
        get { return bgTexture.Value; }
        set { bgTexture.Value = value; }
    }

	public M4uProperty<AudioClip> sound = new M4uProperty<AudioClip>();
    public AudioClip Sound
    {
        get { return sound.Value; }
        set { sound.Value = value; }
    }

	public M4uProperty<string> unlockDesc = new M4uProperty<string>();
    public string UnlockDesc
    {
        get { return unlockDesc.Value; }
        set { unlockDesc.Value = value; }
    }

	public M4uProperty<string> introduce = new M4uProperty<string>();
    public string Introduce
    {
        get { return introduce.Value; }
        set { introduce.Value = value; }
    }

	public M4uProperty<string> speak = new M4uProperty<string>();
	public string Speak
    {
        get { return speak.Value; }
        set { speak.Value = value; }
    }

	/// <summary>
	/// Holds the config's charm value, kept apart from Attraction, which comes from the record.
	/// </summary>
	M4uProperty<int> originAtrraction = new M4uProperty<int>();
    public int OriginAtrraction
    {
        get { return originAtrraction.Value; }
        set { originAtrraction.Value = value; }
    }

    M4uProperty<string> relatedHeroName = new M4uProperty<string>();
    public string RelatedHeroName
    {
        get { return relatedHeroName.Value; }
        set { relatedHeroName.Value = value; }
    }

	public string wifeId = string.Empty;

	/// <summary>
	/// Subscribes at construction, so every instance listens to record changes from the moment it
	/// exists.
	/// </summary>
	public WifeVM()
	{
		RecordManager.Inst.onRecordChange += OnChange;
	}

	void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= OnChange;
	}

	public void SetData( string _wifeId )
	{
		wifeId = _wifeId;
		OnChange();
	}

	public void OnChange()
	{
		rec = RecordManager.Inst.func_FindWife_hx( wifeId );
		cfg = ConfigManager.Inst.FindWife( wifeId );

		if( cfg != null )
		{
			Name = cfg.name;
			IconTexture = cfg.iconTexture;
			SexDrawTexture = cfg.sexDrawTexture;
			Sound = cfg.soundAC;

			UnlockDesc = MakeUnlockDesc( cfg );

			Introduce = cfg.introduce;
			// Picks a random line each time OnChange runs, so the quote can change on any record
			// change. The integer overload of Range excludes its upper bound, so every index is
			// valid as long as the array is not empty.
			Speak = cfg.wifeSpeakArray[UnityEngine.Random.Range( 0, cfg.wifeSpeakArray.Length )];

			OriginAtrraction = cfg.charm;

			RelatedHeroName = cfg.relatedHeroName;
		}

		if( rec != null )
		{
			ChildrenNumber = rec.chidrenSn;
			Attraction = rec.attraction;
			Exp = rec.exp;
			Intymacy = rec.intimacy;
		}
	}

	/// <summary>
	/// Returns an empty string for any unlock method not handled below.
	/// </summary>
	string MakeUnlockDesc( class_Config_WifeTable_hx.class_Entry_hx cfg )
	{
		string re = string.Empty;

		if( cfg.luck_tp == class_Config_WifeTable_hx.UnlockMethod.GuanzhiLevel )
		{
			// For level unlocks, the first unlock value is parsed as an integer id and mapped to
			// that level's display name.
			Config_PlayerLevelEntry level = ConfigManager.Inst.FindPlayerLevel( Convert.ToInt32( cfg.unlockArray[0] ) );
			re = string.Format( "官职达到{0}解锁", level.level_name );
		}
		else if( cfg.luck_tp == class_Config_WifeTable_hx.UnlockMethod.Travel )
		{
			re = "寻访解锁";
		}
		else if( cfg.luck_tp == class_Config_WifeTable_hx.UnlockMethod.Power )
		{
			// For power and VIP unlocks, the first unlock value is shown as it stands.
			re = string.Format( "势力达到{0}解锁", cfg.unlockArray[0] );
		}
		else if( cfg.luck_tp == class_Config_WifeTable_hx.UnlockMethod.Vip )
		{
			re = string.Format( "VIP{0}福利", cfg.unlockArray[0] );
		}

		return re;
	}
}
