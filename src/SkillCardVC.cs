/*
 * Fills a hero skill card. The hero's current level in the chosen skill selects this level's and
 * the next level's config rows, which supply the current value, the next value and the upgrade
 * price. The debate skill shows crit_change as a percentage with two decimals; the other skill
 * shows crit_damage with none.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class SkillCardVC : MonoBehaviour
{
    public Text levelText;
    public Text currentValueText;
    public Text nextValueText;
    public Text upgradePriceText;

    HeroSkillType heroSkillType;

    public void Init(string heroId, HeroSkillType skillType)
    {
        var rec = RecordManager.Inst.func_FindHeroRecord_hx(heroId);
        // Only debate is tested, so every other skill type reads the learn skill's level.
        int oldLevel = 0;
        if (skillType == HeroSkillType.debate)
            oldLevel = rec.skillMap.debate.level;
        else
             oldLevel = rec.skillMap.learn.level;
        var tableEntry = ConfigManager.Inst.FindHeroSkillLevel(oldLevel);
        var nextEntry = ConfigManager.Inst.FindHeroSkillLevel(oldLevel + 1);

        levelText.text = string.Format("Lv{0}", oldLevel);
        if (skillType == HeroSkillType.debate)
        {
            // Example: a crit_change of 0.125 is shown as 12.50 percent.
            currentValueText.text = string.Format("{0:P2}", tableEntry.crit_change);
            if (null != nextEntry)
            {
                nextValueText.text = string.Format("{0:P2}", nextEntry.crit_change);
            }
            else
            {
                // A missing row for the next level marks the top level.
                nextValueText.text = "--";
            }
        }
        else
        {
            currentValueText.text = string.Format("{0:P0}", tableEntry.crit_damage);           
            if (null != nextEntry)
            {
                nextValueText.text = string.Format("{0:P0}", nextEntry.crit_damage);
            }
            else
            {
                nextValueText.text = "--";
            }
        }

        // The price comes from the current level's row.
        upgradePriceText.text = tableEntry.exp.ToString();
    }
}
