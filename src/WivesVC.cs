/*
 * Switches between the wife list and detail pages and opens overlay panels on top of them, each
 * held as an inspector reference. Enabling always starts on the list with every overlay hidden.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class WivesVC : MonoBehaviour
{
    public WifeListVC wifeList;
    public WifeDetailVC wifeDetail;
    public DoLoveVC doLove;
    public FanPaiZiVC fanpaizi;
    public HaveBabyVC haveBabyVC;
    public WifeOneKeyReportVC onekeyReport;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        ToWifeList();

        doLove.gameObject.SetActive(false);
        fanpaizi.gameObject.SetActive(false);
        haveBabyVC.gameObject.SetActive(false);
        onekeyReport.gameObject.SetActive(false);
    }

    /// <summary>
    /// The list and detail pages are exclusive, and both switches also hide the baby panel.
    /// </summary>
    public void ToWifeList()
    {
        wifeList.gameObject.SetActive(true);
        wifeDetail.gameObject.SetActive(false);
        haveBabyVC.gameObject.SetActive(false);
    }

    public void ToWifeDetail(string wifeId)
    {
        wifeList.gameObject.SetActive(false);
        wifeDetail.gameObject.SetActive(true);
        haveBabyVC.gameObject.SetActive(false);

        wifeDetail.SetData(wifeId);
    }

    public void ShowDoLove(string wifeId, int _intymacy, int _exp,string _babyIdc)
    {
        // The panel is activated before SetData runs on it.
        doLove.gameObject.SetActive(true);
        doLove.SetData(wifeId, _intymacy, _exp, _babyIdc);
    }

    public void ShowFanpaizi(GameObject card)
    {
        // Unlike the other panels, this one receives its data before it is activated.
        fanpaizi.Show(card);
        fanpaizi.gameObject.SetActive(true);
    }

    public void ShowHaveBaby(string idc)
    {
        haveBabyVC.gameObject.SetActive(true);
        // ChildIDC is assigned only after the panel has been activated.
        haveBabyVC.ChildIDC = idc;
    }
}
