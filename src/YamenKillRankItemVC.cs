/*
 * Shows one entry of the defense log and lets the player challenge the entry's player. SetData
 * copies a defense message into the bound properties and keeps the message for the click handler.
 * The hero name comes from a config lookup, and the time comes as a formatted string.
 * OnClick_Challenge works only after SetData: it opens the shared hero picker, and the picked hero
 * id flows into DoChallenge, which sends a tiaozhan request and swaps to the battle panel on
 * success.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class YamenKillRankItemVC : M4uContextMonoBehaviour
{
	// M4U property
	public M4uProperty<int> id = new M4uProperty<int>();
	public int Id
	{
		get { return id.Value; }
		set { id.Value = value; }
	}
	public M4uProperty<string> playerName = new M4uProperty<string>();
	public string PlayerName
	{
		get { return playerName.Value; }
		set { playerName.Value = value; }
	}
	public M4uProperty<string> defenderName = new M4uProperty<string>();
	public string DefenderName
	{
		get { return defenderName.Value; }
		set { defenderName.Value = value; }
	}
	public M4uProperty<long> score = new M4uProperty<long>();
	public long Score
	{
		get { return score.Value; }
		set { score.Value = value; }
	}
	public M4uProperty<string> heroName = new M4uProperty<string>();
	public string HeroName
	{
		get { return heroName.Value; }
		set { heroName.Value = value; }
	}
	public M4uProperty<int> heroSn = new M4uProperty<int>();
	public int HeroSn
	{
		get { return heroSn.Value; }
		set { heroSn.Value = value; }
	}
	public M4uProperty<string> timeText = new M4uProperty<string>();
	public string TimeText
	{
		get { return timeText.Value; }
		set { timeText.Value = value; }
	}
	public M4uProperty<string> killVerb = new M4uProperty<string>();
	public string KillVerb
	{
		get { return killVerb.Value; }
		set { killVerb.Value = value; }
	}

	public M4uProperty<bool> showButton = new M4uProperty<bool>();
	public bool ShowButton
	{
		get { return showButton.Value; }
		set { showButton.Value = value; }
	}

	/// <summary>
	/// Stays null until SetData runs, and OnClick_Challenge does nothing while it is null.
	/// </summary>
	YamenHandler.class_RetBody_DefenseMsg_hx defenseMsg = null;
	public void SetData(YamenHandler.class_RetBody_DefenseMsg_hx _defenseMsg)
	{
		defenseMsg = _defenseMsg;

		PlayerName = defenseMsg.name;
		Score = defenseMsg.score;
		// The message's hero field is a config key; only the looked-up entry's member_name is
		// shown.
		Config_HeroEntry hero = ConfigManager.Inst.FindHero(defenseMsg.hero);
		HeroName = hero.member_name;
		HeroSn = defenseMsg.kill;
		DefenderName = defenseMsg.result;
        TimeText = CommonFunctions.MakeDataTimeString(defenseMsg.time);

        // Only an all value of exactly 1 picks the first verb string; 0 or any other value picks
        // the second.
        KillVerb = defenseMsg.all == 1 ? "全歼" : "击败了";
		// Hides the challenge button on entries whose uid matches the current player's record, so
		// a player cannot target their own entry.
		ShowButton = (defenseMsg.uid != RecordManager.rec.uid);
	}

	private string MakeModeName(int mode)
	{
		string name = string.Empty;
		YamenMode mode2 = (YamenMode)mode;
		if(mode2 == YamenMode.ChuShi)
		{
			name = "挑衅";
		}
		else if(mode2 == YamenMode.FuChou)
		{
			name = "复仇";
		}
		else if (mode2 == YamenMode.ZhuiSha)
		{
			name = "追杀";
		}
		else if (mode2 == YamenMode.TiaoZhan)
		{
			name = "挑战";
		}
		return name;
	}

	// UI
	public void OnClick_Challenge()
	{
		if (defenseMsg != null)
		{
			// Opens the hero picker in challenge mode against the player of this entry; the picked
			// hero id is sent with that player's uid.
			CommonObjects.Inst.yamen.Component.heroList.SetData(YamenMode.TiaoZhan, defenseMsg.name, (string heroId) =>
			{
                DoChallenge(defenseMsg.uid, heroId);
			});
			CommonObjects.Inst.yamen.Component.heroList.gameObject.SetActive(true);
		}
	}

	public void DoChallenge(string uid, string heroId)
	{
		// Sends a tiaozhan request with the chosen hero id and the target uid, and empty strings
		// for the two remaining arguments. On success it hides the message and main panels and
		// shows the battle panel. On failure the UI is left as it was.
		YamenHandler h = new YamenHandler(YamenHandler.Module.tiaozhan, heroId, uid, string.Empty, string.Empty, (bool success, System.Object retBody) =>
		{
			if (success)
			{
				CommonObjects.Inst.yamen.Component.message.gameObject.SetActive(false);
				CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(false);
                CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(true);
			}
		});
		h.func_Send_hx();
	}
}
