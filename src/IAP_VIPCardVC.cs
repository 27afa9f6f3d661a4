/*
 * View for one VIP level card. SetData looks up that level's VipList entry, copies its cost and
 * bonus values into bound M4u properties, and fills the miracle list with one row per GodSign
 * entry. IAP_VIPInfoVC creates one such card for each visible level.
 */
using M4u;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
[XLua.Hotfix]
public class IAP_VIPCardVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Each field backs the public property with the matching name, which reads and writes the
    /// field's Value.
    /// </summary>
    M4uProperty<int> vipLevel = new M4uProperty<int>();
    M4uProperty<int> money = new M4uProperty<int>();
    M4uProperty<int> getChild = new M4uProperty<int>();
    M4uProperty<int> visit = new M4uProperty<int>();
    M4uProperty<int> randomLove = new M4uProperty<int>();
    M4uProperty<int> visitLuck = new M4uProperty<int>();
    M4uProperty<int> child = new M4uProperty<int>();
    M4uProperty<string> vipName = new M4uProperty<string>();

    public int VipLevel { get { return vipLevel.Value; } set { vipLevel.Value = value; } }

    public int Money { get { return money.Value; } set { money.Value = value; } }

    public int GetChild { get { return getChild.Value; } set { getChild.Value = value; } }

    public int Visit { get { return visit.Value; } set { visit.Value = value; } }

    public int RandomLove { get { return randomLove.Value; } set { randomLove.Value = value; } }

    public int VisitLuck { get { return visitLuck.Value; } set { visitLuck.Value = value; } }

    public int Child { get { return child.Value; } set { child.Value = value; } }

    public string VipName { get { return vipName.Value; } set { vipName.Value = value; } }

    /// <summary>
    /// Pool that SetData uses to make one miracle row for each GodSign entry.
    /// </summary>
    public UIItemAlloter miracleAlloter;

    /// <summary>
    /// The VipList entry for the level last passed to SetData; all of the values below are read
    /// from it.
    /// </summary>
    class_Config_VipList_hx.class_Entry_hx cfg;
    public void SetData(int _vipLevel)
    {
        this.cfg = ConfigManager.Inst.config_VipList.Find(_vipLevel);
        this.VipLevel = _vipLevel;
        this.VipName = ConfigManager.Inst.config_VipList.GetNameByLevel(_vipLevel);
        this.Money = this.cfg.cost;
        this.GetChild = this.cfg.getchild;
        this.Visit = this.cfg.tl_up;
        this.RandomLove = this.cfg.jl_up;
        this.VisitLuck = this.cfg.luck;
        this.Child = this.cfg.hl_up;

        // Old rows are reset first so that a repeated SetData does not add to them. Each row then
        // shows its own GodSign type next to the same cfg.sign count.
        this.miracleAlloter.ResetAllItems();
        class_Config_GodSign_hx.class_Entry_hx[] miracleEntry = ConfigManager.Inst.config_GodSign.array;
        for (int i = 0; i < miracleEntry.Length; i++)
        {
            var ui = this.miracleAlloter.MakeNewItem();
            var item = ui.GetComponent<IAP_VIPMiracleItemVC>();
            item.SetData(miracleEntry[i].type, this.cfg.sign);
        }
    }
}
