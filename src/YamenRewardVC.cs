/*
 * Fills one reward tier row from a config entry. SetData sets the rank title when a rank is
 * present, lists the rewards as item views, and picks a colour from the rank string.
 */
using UnityEngine;
using M4u;

public class YamenRewardVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloters;

    private M4uProperty<string> rankTitle = new M4uProperty<string>();
    public string RankTitle
    {
        get { return rankTitle.Value; }
        set { rankTitle.Value = value; }
    }

    private M4uProperty<bool> multipleJob = new M4uProperty<bool>();
    public bool MultipleJob
    {
        get { return multipleJob.Value; }
        set { multipleJob.Value = value; }
    }

    private M4uProperty<Color> rankColor = new M4uProperty<Color>();
    public Color RankColor
    {
        get { return rankColor.Value; }
        set { rankColor.Value = value; }
    }

    /// <summary>
    /// Inspector-editable colours, chosen by exact match on the rank string in SetColor.
    /// </summary>
    public Color rank1Color = Color.red;
    public Color rank2Color = Color.yellow;
    public Color rank3Color = Color.green;
    public Color otherRankColor = Color.white;

    public void SetData(class_Config_Yamen_hx.class_Entry_hx _data)
    {
        // With a null rank the title is not touched and keeps any earlier value, though the colour
        // still falls to otherRankColor.
        if(_data.rank != null)
        {
            // For example, start 1 and end 1 gives the single-rank title with 1, and start 4 and
            // end 10 gives the range title with 4 and 10.
            if (_data.startRank == _data.endRank)
            {
                RankTitle = string.Format("第{0}名", _data.startRank);
            }
            else
            {
                RankTitle = string.Format("第{0}~{1}名", _data.startRank, _data.endRank);
            }
        }

        for (int i = 0; i < _data.rewards.Count; i++)
        {
            MakeRewardList(_data, alloters);

        }
        SetColor(_data.rank);
    }

    /// <summary>
    /// Only the exact strings "1", "2" and "3" get a medal colour. Null, "10" or any other value
    /// gets otherRankColor.
    /// </summary>
    void SetColor(string _rank)
    {
        if (_rank == "1")
        {
            RankColor = rank1Color;
        }
        else if (_rank == "2")
        {
            RankColor = rank2Color;
        }
        else if (_rank == "3")
        {
            RankColor = rank3Color;
        }
        else
        {
            RankColor = otherRankColor;
        }
    }

    /// <summary>
    /// Clears the alloter and then adds one ItemVC per reward. Each call replaces the items from
    /// the previous call.
    /// </summary>
    void MakeRewardList(class_Config_Yamen_hx.class_Entry_hx _data, UIItemAlloter _alloter)
    {
        _alloter.ResetAllItems();
        for (int i = 0; i< _data.rewards.Count;i++)
        {
            GameObject entryRootGameObject = _alloter.MakeNewItem();
            ItemVC vc = entryRootGameObject.GetComponent<ItemVC>();
            vc.SetData(_data.rewards[i]);
        }
    }
}
