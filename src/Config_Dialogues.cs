/*
 * Keeps the raw dialogue string as loaded and builds dialogueList from it only when func_Parse
 * runs.
 */
using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Base of config rows that carry a dialogue: "speakerId:text|speakerId:text", split by
/// func_Parse into dialogueList in speaking order.
/// </summary>
[Hotfix]
[Serializable]
public class Config_Dialogues
{
    [Serializable]
    public class DialogueLine
    {
        public string speakerId;
        public string text;
    }

    public string dialogue;

    /// <summary>
    /// JSON never fills this; it stays empty until func_Parse runs.
    /// </summary>
    [NonSerialized]
    public List<DialogueLine> dialogueList = new List<DialogueLine>();

    public virtual void func_Parse()
    {
        // A fresh list is made on each call, so parsing twice does not double the lines.
        dialogueList = new List<DialogueLine>();
        if (string.IsNullOrEmpty(dialogue))
        {
            return;
        }
        string[] lines = dialogue.Split('|');
        for (int i = 0; i < lines.Length; i++)
        {
            DialogueLine line = new DialogueLine();
            // Only the first colon splits a part, so "b:x:y" gives speaker "b" and text "x:y". A
            // part with no colon gets an empty speaker and the whole part as text. A trailing "|"
            // adds one line with both fields empty.
            int colon = lines[i].IndexOf(':');
            if (colon >= 0)
            {
                line.speakerId = lines[i].Substring(0, colon);
                line.text = lines[i].Substring(colon + 1);
            }
            else
            {
                line.speakerId = string.Empty;
                line.text = lines[i];
            }
            dialogueList.Add(line);
        }
    }
}
