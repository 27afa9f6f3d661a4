using System;
using System.Collections;
using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// Plays a queue of dialogue lines, one speaker at a time (heroes by member id, other roles by role
/// id). Lines are queued with AddDialogue and played by StartDialogue; onDialogueEnd runs after the
/// last line.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class DialogueVC : M4uContextMonoBehaviour
{
	public delegate void Delegate();

	// called once the last line has been played
	public Delegate onDialogueEnd;

	// the dialogue greets a newly unlocked hero (hreoid), so the unlock banner is shown
	public bool iskai;
	public string hreoid;

	// seconds one line stays when the dialogue plays by itself
	public float lineSeconds = 2f;

	class Line
	{
		public string speakerId;
		public string text;
		public string speakerName;
		public string soundPath;
		public string figurePath;
	}

	List<Line> lines = new List<Line>();
	int current = -1;
	bool autoPlay;
	Action onFinish;

	M4uProperty<string> speakerName = new M4uProperty<string>();
	public string SpeakerName { get { return speakerName.Value; } set { speakerName.Value = value; } }

	M4uProperty<Sprite> speakerTexture = new M4uProperty<Sprite>();
	public Sprite SpeakerTexture { get { return speakerTexture.Value; } set { speakerTexture.Value = value; } }

	M4uProperty<string> content = new M4uProperty<string>();
	public string Content { get { return content.Value; } set { content.Value = value; } }

	M4uProperty<bool> isUnlock = new M4uProperty<bool>();
	public bool IsUnlock { get { return isUnlock.Value; } set { isUnlock.Value = value; } }

	M4uProperty<string> unlockHeroName = new M4uProperty<string>();
	public string UnlockHeroName { get { return unlockHeroName.Value; } set { unlockHeroName.Value = value; } }

	/// <summary>
	/// Empties the queue and stops a dialogue being played.
	/// </summary>
	public void ClearDialogue()
	{
		StopAllCoroutines();
		lines.Clear();
		current = -1;
	}

	/// <summary>
	/// Queues one line. _speakerName, _soundPath and _figurePath may be empty: the name and figure
	/// then come from the speaker's hero or role config, and no voice is played.
	/// </summary>
	public void AddDialogue(string _speakerId, string _text, string _speakerName, string _soundPath, string _figurePath)
	{
		Line line = new Line();
		line.speakerId = _speakerId;
		line.text = _text;
		line.speakerName = _speakerName;
		line.soundPath = _soundPath;
		line.figurePath = _figurePath;
		lines.Add(line);
	}

	/// <summary>
	/// Plays the queued lines from the first. With _autoPlay each line stays lineSeconds; otherwise
	/// each waits for a tap (OnClick_Next). _onFinish (may be null) runs after onDialogueEnd.
	/// </summary>
	public void StartDialogue(Action _onFinish, bool _autoPlay)
	{
		StopAllCoroutines();
		onFinish = _onFinish;
		autoPlay = _autoPlay;

		IsUnlock = iskai;
		if (iskai)
		{
			Config_HeroEntry hero = ConfigManager.Inst.FindHero(hreoid);
			UnlockHeroName = hero != null ? hero.member_name : string.Empty;
		}

		current = -1;
		ShowNextLine();
	}

	/// <summary>
	/// The tap on the dialogue: shows the next line, or ends the dialogue after the last one.
	/// </summary>
	public void OnClick_Next()
	{
		if (current < 0)
		{
			return;
		}
		StopAllCoroutines();
		ShowNextLine();
	}

	void ShowNextLine()
	{
		current++;
		if (current >= lines.Count)
		{
			EndDialogue();
			return;
		}

		ShowLine(lines[current]);
		if (autoPlay)
		{
			StartCoroutine(WaitAndShowNext());
		}
	}

	IEnumerator WaitAndShowNext()
	{
		yield return new WaitForSeconds(lineSeconds);
		ShowNextLine();
	}

	void ShowLine(Line _line)
	{
		string name = string.Empty;
		Sprite figure = null;
		Config_HeroEntry hero = ConfigManager.Inst.FindHero(_line.speakerId);
		if (hero != null)
		{
			name = hero.member_name;
			figure = hero.drawTexture;
		}
		else
		{
			Config_RoleEntry role = ConfigManager.Inst.FindRole(_line.speakerId);
			if (role != null)
			{
				name = role.name;
				figure = role.drawTexture;
			}
		}

		if (!string.IsNullOrEmpty(_line.speakerName))
		{
			name = _line.speakerName;
		}
		if (!string.IsNullOrEmpty(_line.figurePath))
		{
			figure = ResourceManager.Inst.LoadSprite(_line.figurePath);
		}

		SpeakerName = name;
		SpeakerTexture = figure;
		Content = _line.text;

		if (!string.IsNullOrEmpty(_line.soundPath))
		{
			UISoundHelper.Inst.PlaySE(ResourceManager.Inst.Load<AudioClip>(_line.soundPath));
		}
	}

	void EndDialogue()
	{
		current = -1;
		Action finish = onFinish;
		onFinish = null;
		if (onDialogueEnd != null)
		{
			onDialogueEnd();
		}
		if (finish != null)
		{
			finish();
		}
	}
}
