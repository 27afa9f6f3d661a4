/*
 * Turns one union log record into display text. The player name and formatted time are copied, and
 * the sentence is chosen by the record's tp code. For tp 1 to 3, extra is read as a config id; for
 * tp 4, it is read as a UnionGroup name. Unknown codes fall back to raw text, and ids missing from
 * config leave the text empty.
 */
using System;
using UnityEngine;
using XLua;
using M4u;

[Hotfix]
public class UnionLogEntryVM : M4uContext
{
	private M4uProperty<int> id = new M4uProperty<int>();
	public int Id
	{
		set { id.Value = value; }
		get { return id.Value; }
	}

	private M4uProperty<string> playerTitle = new M4uProperty<string>();
	public string PlayerTitle
	{
		set { playerTitle.Value = value; }
		get { return playerTitle.Value; }
	}

	private M4uProperty<string> playerName = new M4uProperty<string>();
	public string PlayerName
	{
		set { playerName.Value = value; }
		get { return playerName.Value; }
	}

	private M4uProperty<string> logText = new M4uProperty<string>();
	public string LogText
	{
		set { logText.Value = value; }
		get { return logText.Value; }
	}

	private M4uProperty<string> timeText = new M4uProperty<string>();
	public string TimeText
	{
		set { timeText.Value = value; }
		get { return timeText.Value; }
	}

	public void SetData(int _id, class_Record_UnionLogEntry_hx _logEntry)
	{
		Id = _id;
		// Fields are reset first so a reused view model shows no text from its previous record
		// when a lookup fails.
		PlayerTitle = string.Empty;
		PlayerName = _logEntry.name;
		TimeText = CommonFunctions.MakeDataTimeString(_logEntry.time);
		LogText = string.Empty;
		// For tp 1, extra is a build table id; if no entry is found, LogText stays empty.
		if (_logEntry.tp == 1)
		{
			class_Config_UnionBuildTable_hx.class_Entry_hx buildEntry = ConfigManager.Inst.config_UnionBuildTable.Find(_logEntry.extra);
			if (buildEntry != null)
			{
				LogText = string.Format("进行了{0}, 获得联盟经验+{1}、联盟财富+{2}、个人贡献+{3}"
					, buildEntry.name
					, buildEntry.score
					, buildEntry.score
					, buildEntry.score);
			}
		}
		else if (_logEntry.tp == 2)
		{
			// tp 2 and tp 3 both look up the boss table; tp 2 shows the boss name and tp 3 shows
			// its level.
			class_Config_UnionBossTable_hx.class_Entry_hx entry = ConfigManager.Inst.config_UnionBossTable.Find(_logEntry.extra);
			if (entry != null)
			{
				LogText = string.Format("击杀了 {0}", entry.name);
			}
		}
		else if (_logEntry.tp == 3)
		{
			class_Config_UnionBossTable_hx.class_Entry_hx entry = ConfigManager.Inst.config_UnionBossTable.Find(_logEntry.extra);
			if (entry != null)
			{
				LogText = string.Format("开启了{0}级副本", entry.level);
			}
		}
		else if (_logEntry.tp == 4)
		{
			// Default used when extra does not parse as a UnionGroup name; Enum.Parse also accepts
			// a numeric string such as "2".
			UnionGroup group = UnionGroup.member;
			try
			{
				group = (UnionGroup)Enum.Parse(typeof(UnionGroup), _logEntry.extra);
			}
			catch (Exception)
			{
				Debug.LogErrorFormat("exceptional value : {0}", _logEntry.extra);
			}
			string groupName = ConfigManager.Inst.GetUnionGroupName(group);
			LogText = string.Format("成为了{0}", groupName);
		}
		else
		{
			// Any other tp shows the raw tp and extra, so unhandled codes stay visible.
			LogText = string.Format("未知日志 tp={0}, extra={1}", _logEntry.tp, _logEntry.extra);
		}
	}
}
