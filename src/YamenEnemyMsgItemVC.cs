/*
 * One row in the enemy message list. SetData fills the bound name, score, time text, power and
 * office text from an enemy message. The list owner sets Id separately. The revenge button opens
 * the shared hero list in FuChou mode with this enemy's name. The hero picked there is passed to
 * DoRevenge, which sends a fuchou request and on success swaps the panels to the battle view.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenEnemyMsgItemVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Filled by the list owner, not by SetData.
    /// </summary>
    public M4uProperty<int> id = new M4uProperty<int>();

    public M4uProperty<string> playerName = new M4uProperty<string>();

    public M4uProperty<long> score = new M4uProperty<long>();

    public M4uProperty<string> timeText = new M4uProperty<string>();

    public M4uProperty<string> idcText = new M4uProperty<string>();

    public M4uProperty<long> power = new M4uProperty<long>();

    /// <summary>
    /// Kept so DoRevenge can read the enemy uid later, which means SetData must run before the
    /// revenge button is used.
    /// </summary>
    YamenHandler.class_RetBody_EnemyMsg_hx msg;

    public int Id
    {
        get { return id.Value; }
        set
        {
            id.Value = value;
        }
    }

    public string PlayerName
    {
        get { return playerName.Value; }
        set
        {
            playerName.Value = value;
        }
    }

    public long Score
    {
        get { return score.Value; }
        set
        {
            score.Value = value;
        }
    }

    public string TimeText
    {
        get { return timeText.Value; }
        set
        {
            timeText.Value = value;
        }
    }

    public string IdcText
    {
        get { return idcText.Value; }
        set
        {
            idcText.Value = value;
        }
    }

    public long Power
    {
        get { return power.Value; }
        set
        {
            power.Value = value;
        }
    }

    public void SetData(YamenHandler.class_RetBody_EnemyMsg_hx _msg)
    {
        this.msg = _msg;
        this.PlayerName = this.msg.name;
        this.Score = this.msg.score;
        // The raw time is shown as interval text built by CommonFunctions.
        this.TimeText = CommonFunctions.MakeTimeIntervalText(this.msg.time);
        this.Power = this.msg.power;
        this.IdcText = CommonFunctions.GetIdcName(this.msg.guanzhiLevel, string.Empty);
    }

    public void OnClick_Revenge()
    {
        // The callback runs only after the hero list confirms a hero and uses up the consumable.
        CommonObjects.Inst.yamen.Component.heroList.SetData(YamenMode.FuChou, this.PlayerName, _heroId =>
        {
            this.DoRevenge(_heroId);
        }
        );
        // SetData comes before activation because the hero list's OnEnable builds rows using the
        // mode name that SetData sets.
        CommonObjects.Inst.yamen.Component.heroList.gameObject.SetActive(true);
    }

    void DoRevenge(string heroId)
    {
        new YamenHandler(YamenHandler.Module.fuchou, heroId, this.msg.uid, string.Empty, string.Empty, (bool success, object retBody) =>
        {
            if (success)
            {
                // On success the message and main panels are hidden before the battle panel is
                // shown; on failure nothing changes.
                CommonObjects.Inst.yamen.Component.message.gameObject.SetActive(false);
                CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(false);
                CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(true);
            }
        }).func_Send_hx();
    }
}
