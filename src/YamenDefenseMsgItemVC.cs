/*
 * One row of the defense message list. SetData copies a defense message into bound properties.
 * Along the way it looks up the hero's name in config, formats the time as an interval, and maps
 * the mode and the all flag to display words. Id is not set by SetData.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenDefenseMsgItemVC : M4u.M4uContextMonoBehaviour
{
	// VM
	public M4u.M4uProperty<int> id = new M4u.M4uProperty<int>();
	public int Id { get { return id.Value; } set { id.Value = value; } }

	public M4u.M4uProperty<string> playerName = new M4u.M4uProperty<string>();
	public string PlayerName { get { return playerName.Value; } set { playerName.Value = value; } }

	public M4u.M4uProperty<long> score = new M4u.M4uProperty<long>();
	public long Score { get { return score.Value; } set { score.Value = value; } }

	public M4u.M4uProperty<string> heroName = new M4u.M4uProperty<string>();
	public string HeroName { get { return heroName.Value; } set { heroName.Value = value; } }

	public M4u.M4uProperty<int> heroSn = new M4u.M4uProperty<int>();
	public int HeroSn { get { return heroSn.Value; } set { heroSn.Value = value; } }

	public M4u.M4uProperty<long> scoreChange = new M4u.M4uProperty<long>();
	public long ScoreChange { get { return scoreChange.Value; } set { scoreChange.Value = value; } }

	public M4u.M4uProperty<string> timeText = new M4u.M4uProperty<string>();
	public string TimeText { get { return timeText.Value; } set { timeText.Value = value; } }

	public M4u.M4uProperty<string> modeName = new M4u.M4uProperty<string>();
	public string ModeName { get { return modeName.Value; } set { modeName.Value = value; } }

	public M4u.M4uProperty<string> killVerb = new M4u.M4uProperty<string>();
	public string KillVerb { get { return killVerb.Value; } set { killVerb.Value = value; } }

	public void SetData(YamenHandler.class_RetBody_DefenseMsg_hx defenseMsg)
	{
		this.PlayerName = defenseMsg.name;
		this.Score = defenseMsg.score;

		var hero = ConfigManager.Inst.FindHero(defenseMsg.hero);
		this.HeroName = hero.member_name;
		this.HeroSn = defenseMsg.kill;
		// Convert.ToInt32 throws if result cannot be converted or does not fit in an int.
		this.ScoreChange = System.Convert.ToInt32(defenseMsg.result);

		this.TimeText = CommonFunctions.MakeTimeIntervalText(defenseMsg.time);
		this.ModeName = MakeModeName(defenseMsg.mode);

		// all equal to 1 picks the first verb; any other value picks the second.
		this.KillVerb = defenseMsg.all == 1 ? "全歼" : "击败了";
	}

	/// <summary>
	/// Mode values outside the four listed cases give an empty string.
	/// </summary>
	private string MakeModeName(int mode)
	{
		var ret = string.Empty;
		switch ((YamenMode)mode)
		{
			case YamenMode.ChuShi:
				ret = "挑衅";
				break;
			case YamenMode.FuChou:
				ret = "复仇";
				break;
			case YamenMode.ZhuiSha:
				ret = "追杀";
				break;
			case YamenMode.TiaoZhan:
				ret = "挑战";
				break;
		}
		return ret;
	}
}
