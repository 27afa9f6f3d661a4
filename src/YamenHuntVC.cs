/*
 * Hunt panel. A uid is typed in, expanded by MakeFullUID and sent as a search request. Success
 * stores the uid and shows the found player; failure clears the uid and hides the player. Hunting
 * refuses the player's own uid, opens the shared hero list in ZhuiSha mode, and passes the chosen
 * hero to StartHunt. StartHunt sends a zhuisha request and on success swaps the panels to the
 * battle view.
 */
using UnityEngine;
using M4u;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenHuntVC : M4uContextMonoBehaviour
{
    public BustVC bust;
    public InputField uidIF;
    /// <summary>
    /// Holds the full uid of the last successful search, or an empty string after a failed one.
    /// </summary>
    public string uid;

    /// <summary>
    /// Null when nothing has been found; OnClick_Hunt then does nothing.
    /// </summary>
    YamenHandler.class_RetBody_HuntSearch_hx searchResult;

    M4uProperty<bool> showPlayer = new M4uProperty<bool>();

    M4uProperty<string> playerName = new M4uProperty<string>();

    M4uProperty<string> playerGuanzhi = new M4uProperty<string>();

    M4uProperty<long> power = new M4uProperty<long>();

    M4uProperty<int> heroSn = new M4uProperty<int>();

    M4uProperty<long> score = new M4uProperty<long>();

    M4uProperty<int> rank = new M4uProperty<int>();

    public bool ShowPlayer
    {
        get { return showPlayer.Value; }
        set { showPlayer.Value = value; }
    }

    public string PlayerName
    {
        get { return playerName.Value; }
        set { playerName.Value = value; }
    }

    public string PlayerGuanzhi
    {
        get { return playerGuanzhi.Value; }
        set { playerGuanzhi.Value = value; }
    }

    public long Power
    {
        get { return power.Value; }
        set { power.Value = value; }
    }

    public int HeroSn
    {
        get { return heroSn.Value; }
        set { heroSn.Value = value; }
    }

    public long Score
    {
        get { return score.Value; }
        set
        {
            score.Value = value;
        }
    }

    public int Rank
    {
        get { return rank.Value; }
        set { rank.Value = value; }
    }

    void OnEnable()
    {
        // Only the display is hidden on enable; searchResult and uid keep their last values.
        this.ShowPlayer = false;
    }

    void DoSearch(string _uid)
    {
        new YamenHandler(YamenHandler.Module.search, string.Empty, _uid, string.Empty, string.Empty, (bool success, object retBody) =>
        {
            if (success)
            {
                // The uid is stored only after the reply arrives, so it always matches the result
                // shown.
                this.uid = _uid;
                this.SetPlayerData((YamenHandler.class_RetBody_HuntSearch_hx)retBody);
            }
            else
            {
                this.uid = string.Empty;
                this.SetPlayerData(null);
            }
        }).func_Send_hx();
    }

    /// <summary>
    /// Passing null hides the player panel and clears searchResult, which also disables hunting.
    /// </summary>
    public void SetPlayerData(YamenHandler.class_RetBody_HuntSearch_hx data)
    {
        this.searchResult = data;
        if (data == null)
        {
            this.ShowPlayer = false;
        }
        else
        {
            this.ShowPlayer = true;

            this.PlayerName = data.recordName;
            // Unlike the enemy list row, the king idc from the search reply is passed to the
            // office name lookup.
            this.PlayerGuanzhi = CommonFunctions.GetIdcName(data.guanzhiLevel, data.kingIdc);
            this.Power = data.power;
            this.HeroSn = data.heroSn;
            this.Score = data.score;
            this.Rank = data.rank;
            // The bust portrait is drawn from the icon id and the same office data.
            this.bust.SetData(data.iconId, data.guanzhiLevel, data.kingIdc);
        }
    }
    
    public void OnClick_Search()
    {
        // An empty input sends nothing. Any other text, including spaces, is expanded and
        // searched.
        if (this.uidIF.text != string.Empty)
        {
            string _uid = CommonFunctions.MakeFullUID(this.uidIF.text);
            this.DoSearch(_uid);
        }
    }

    public void OnClick_Hunt()
    {
        // Compares the found player's uid with the player's own record uid before the hero list
        // opens.
        if (this.searchResult != null && this.searchResult.uid == RecordManager.rec.uid)
        {
            MessageVC.Show("不能追杀自己");
            return;
        }

        if (this.searchResult != null)
        {
            // SetData comes before activation so the list's OnEnable builds rows with the hunt
            // mode name.
            CommonObjects.Inst.yamen.Component.heroList.SetData(YamenMode.ZhuiSha, this.searchResult.recordName, _heroId =>
            {
                // The lambda reads searchResult when it runs, not when the button was clicked, so
                // a new search done in between changes the target.
                this.StartHunt(this.searchResult.uid, _heroId);
            }
            );
            CommonObjects.Inst.yamen.Component.heroList.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The uid parameter hides the field of the same name; the request uses the value passed in.
    /// </summary>
    void StartHunt(string uid, string heroId)
    {
        new YamenHandler(YamenHandler.Module.zhuisha, heroId, uid, string.Empty, string.Empty, (bool success, object retBody) =>
        {
            if (success)
            {
                CommonObjects.Inst.yamen.Component.message.gameObject.SetActive(false);
                CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(false);
                CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(true);
            }
        }).func_Send_hx();
    }
}
