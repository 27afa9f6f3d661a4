/*
 * Row view for one GodSign entry: SetData shows the configured name for the given type and the
 * count passed in, both through bound M4u properties.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;
[XLua.Hotfix]
public class IAP_VIPMiracleItemVC : M4uContextMonoBehaviour
{
    M4uProperty<string> miracleName = new M4uProperty<string>();
    M4uProperty<int> times = new M4uProperty<int>();
    public string MiracleName { get { return miracleName.Value; } set { miracleName.Value = value; } }
    public int Times { get { return times.Value; } set { times.Value = value; } }

    public void SetData(class_Config_GodSign_hx.GodSignType _type, int _times)
    {
        var cfg = ConfigManager.Inst.config_GodSign.Find(_type);
        MiracleName = cfg.name;
        this.Times = _times;
    }
}
