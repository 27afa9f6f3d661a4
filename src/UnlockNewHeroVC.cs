/*
 * Plays short dialogues on a shared dialogue view, which hides this object when the dialogue ends.
 * TryShow turns the list of newly unlocked heroes into alternating hero and player lines and then
 * clears the list. TutorDoShow builds the lines for one tutor table entry instead. Both clear
 * earlier lines and start the dialogue once the lines are queued.
 */
using System;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

[Hotfix (HotfixFlag.Stateless)]
public class UnlockNewHeroVC : MonoBehaviour
{
    public DialogueVC dialogue;

    [HideInInspector]
    public string playerDialogueText = "欢迎！";
    
    private void Awake()
    {
        dialogue.onDialogueEnd = delegate () {
            gameObject.SetActive(false);
        };
    }

    public void TryShow()
    {
        if (RecordManager.Inst.newUnlockHero.Count > 0)
        {
            DoShow();
            // Cleared only after DoShow, which reads the list; clearing first would show nothing.
            RecordManager.Inst.newUnlockHero.Clear();
        }
    }

    public void DoShow()
    {
        gameObject.SetActive(true);
        dialogue.ClearDialogue();
        dialogue.iskai = true;
        for (int i = 0; i < RecordManager.Inst.newUnlockHero.Count; ++i)
        {
            var hero = ConfigManager.Inst.FindHero(RecordManager.Inst.newUnlockHero[i]);
            // Overwritten for each hero, so the last hero's id remains set.
            dialogue.hreoid = hero.member_id;
            // 弟子说
            dialogue.AddDialogue(hero.member_id, hero.start_speak, string.Empty, string.Empty, string.Empty);
            // 玩家说
            dialogue.AddDialogue("ro002", playerDialogueText, string.Empty, string.Empty, string.Empty);
        }

        dialogue.StartDialogue(null, false);
    }
    //引导官员说话
    public void TutorDoShow(int tutorid)
    {
        gameObject.SetActive(true);
        dialogue.ClearDialogue();
        dialogue.iskai = false;
        foreach (var entry in ConfigManager.Inst.config_TutorTable.array)
        {
            // Each matching entry queues its lines and starts the dialogue. A second entry with
            // the same id would start it again with both entries' lines queued.
            if(tutorid == entry.id)
            {
               
                dialogue.AddDialogue(entry.heroid, entry.start_speak, string.Empty, string.Empty, string.Empty);
                dialogue.AddDialogue(entry.heroid1, entry.start_speak1, string.Empty, string.Empty, string.Empty);
                // The first two speakers are always added; heroid2 to heroid4 are added only when
                // set.
                if (entry.heroid2 != null)
                {
                    dialogue.AddDialogue(entry.heroid2, entry.start_speak2, string.Empty, string.Empty, string.Empty);
                }
                if (entry.heroid3 != null)
                {
                    dialogue.AddDialogue(entry.heroid3, entry.start_speak3, string.Empty, string.Empty, string.Empty);
                }
                if (entry.heroid4 != null)
                {
                    dialogue.AddDialogue(entry.heroid4, entry.start_speak4, string.Empty, string.Empty, string.Empty);
                }
                dialogue.StartDialogue(null, false);
            }
        }
        
    }
}
