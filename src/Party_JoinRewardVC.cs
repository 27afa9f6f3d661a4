/*
 * Reward popup shown after joining a party. SetData fills in the host's name and bust and queues
 * two rising items: the returned reward group and the points gained. Clicks advance a two-step
 * sequence, each step accepted only one second after the last. The first step plays the rise, and
 * the second closes the window.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class Party_JoinRewardVC: M4uContextMonoBehaviour {
    public RewardRiser riser;
    public BustVC bust;
    float showTime;

    public M4uProperty<string> idc = new M4uProperty<string>();
    public string Idc {
        get { return idc.Value; }
        set { idc.Value = value; }
    }
    public M4uProperty<string> name = new M4uProperty<string>();
    public string Name {
        get { return name.Value; }
        set { name.Value = value; }
    }

    public M4uProperty<long> goldNumber = new M4uProperty<long>();
    public long GoldNumber
    {
        get { return goldNumber.Value; }
        set { goldNumber.Value = value; }
    }

    int step = 1;

    public void SetData(PartyHandler.RetBody_Join retBody)
    {
        Name = retBody.record.open.name;
        bust.SetData(retBody.record.host_info.iconId, retBody.record.host_info.guanzhiLevel, retBody.record.host_info.Clothes);

        // Clearing first keeps items from an earlier join out of this rise.
        riser.items.Clear();
        riser.items.Add(new RiseItemDef(new ThingGroup(retBody.reward, 1)));
        riser.items.Add(new RiseItemDef(TextRes.Get("PARTY_INTERGRAL", "雷霆之力"), retBody.add));
    }

    private void OnEnable()
    {
        // Enabling resets the sequence, so each opening starts at step 1 with a fresh one-second
        // wait.
        step = 1;
        showTime = Time.time;
    }

    /// <summary>
    /// For example, if the popup is enabled at time 5.0, a click at 5.4 is ignored. A click at 6.1
    /// plays the rise and moves to step 2, and the next click from 7.1 on hides the window.
    /// </summary>
    public void OnClick()
    {
        // 循环step，第一步弹出东西，第二步关闭窗口
        if (step == 1 && (Time.time - showTime) >= 1)
        {
            riser.Rise();
            step = 2;
            showTime = Time.time;
        }
        else if (step == 2 && (Time.time - showTime) >= 1)
        {
            gameObject.SetActive(false);
        }
    }
}
